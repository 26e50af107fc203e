// Stand-in for the voice engine's settings: the program's appSettings with plain defaults, and
// the user settings that change at run time kept in the registry (HKCU, RegistryPath).
using System;
using System.Configuration;
using System.IO;
using Microsoft.Win32;
using NetDataLib;

namespace VoiceConf
{
    public class ConfigManager
    {
        private static readonly ConfigManager instance = new ConfigManager();

        public static string RegistryPath = Setting("RegistryPath", @"Software\VoiceConf");
        public static string ShowStatistics = Setting("ShowStatistics", null);
        public static bool LogTrace = Flag("LogTrace", true);
        public static bool logSignalling = Flag("logSignalling", false);
        public static bool logAudioRouting = Flag("logAudioRouting", false);
        public static bool showDebugForm = Flag("showDebugForm", false);
        public static bool enableDebugToolStripMenuItem = Flag("enableDebugToolStripMenuItem", false);
        public static bool enableGraphToolStripMenuItem = Flag("enableGraphToolStripMenuItem", false);
        public static bool manualManikinConnect = Flag("manualManikinConnect", false);
        public static string audioRoutingChannelNamePrefix = Setting("audioRoutingChannelNamePrefix", "AudioRouting");
        public static string linkBoxG2ChannelNamePrefix = Setting("linkBoxG2ChannelNamePrefix", "LinkBox2");
        public static string virtualChannelNamePrefix = Setting("virtualChannelNamePrefix", "VirtualManikin");
        public static string manikinChWithFirstGenLinkboxString = Setting("manikinChWithFirstGenLinkboxString", " (1st gen link box)");
        public static string manikinChWithSecondGenLinkboxString = Setting("manikinChWithSecondGenLinkboxString", " (2nd gen link box)");
        public static string manikinChWithVirtualString = Setting("manikinChWithVirtualString", " (virtual)");
        public static string UpdateServiceHeartbeatAddress = Setting("UpdateServiceHeartbeatAddress", "udp://127.0.0.1:9999");
        public static string UpdateServiceHeartbeatInterval = Setting("UpdateServiceHeartbeatInterval", "5000");
        public static string UpdateServiceHeartbeatString = Setting("UpdateServiceHeartbeatString", "VoiceConfHeartbeat");
        public static string DiscoveryFolder = Setting("DiscoveryFolder", Path.Combine(Path.GetTempPath(), "vca-discovery"));
        public static string AudioConversionFolder = Setting("AudioConversionFolder", Path.Combine(Path.GetTempPath(), "vca-audio-conversion"));
        public static string MachineName = Setting("MachineName", Environment.MachineName);
        public static string LocalIpAddress = Setting("LocalIpAddress", "127.0.0.1");
        public static int LinkBoxPort = int.Parse(Setting("LinkBoxPort", "28015"));

        public string FilePipeName = Setting("FilePipeName", null);
        public string LivePipeName = Setting("LivePipeName", null);
        public bool startMinimized = Flag("startMinimized", false);
        public bool IsManikin = Flag("IsManikin", false);

        public delegate void SoundQualityChangedHandler();
        public event SoundQualityChangedHandler soundQualityChange;

        public static ConfigManager sGet()
        {
            return instance;
        }

        private static string Setting(string name, string defaultValue)
        {
            return ConfigurationManager.AppSettings[name] ?? defaultValue;
        }

        private static bool Flag(string name, bool defaultValue)
        {
            bool value;
            return bool.TryParse(Setting(name, null), out value) ? value : defaultValue;
        }

        public bool InstructorSpeakerMutedSetting
        {
            get { return readRegistry("InstructorSpeakerMuted") == bool.TrueString; }
            set { writeRegistry("InstructorSpeakerMuted", value.ToString()); }
        }

        /// <summary>';'-separated address history of the manual connect dialog.</summary>
        public string ManualConnectAddresses
        {
            get { return readRegistry("ManualConnectAddresses") ?? ""; }
            set { writeRegistry("ManualConnectAddresses", value); }
        }

        /// <summary>0 low, 1 medium (default), 2 high. Setting it raises soundQualityChange.</summary>
        public int SoundQualitySetting
        {
            get
            {
                int quality;
                return int.TryParse(readRegistry("SoundQuality"), out quality) ? quality : 1;
            }
            set
            {
                writeRegistry("SoundQuality", value.ToString());
                soundQualityChange?.Invoke();
            }
        }

        /// <summary>The value as text, or null when it has never been written.</summary>
        public string readRegistry(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath))
                return key?.GetValue(name)?.ToString();
        }

        public void writeRegistry(string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath))
                key.SetValue(name, value);
        }

        public string getLocalIpAddress()
        {
            return LocalIpAddress;
        }

        /// <summary>Reported to the host (MessageEvent "CAI_State") once the session is ready.</summary>
        public void manikinStateChanged(ConnectionStatus status)
        {
            ClientWarningManager.get().reportTrace("Manikin state changed: " + status);
            if (!VoiceManager.isDisposed())
                VoiceManager.sGet().reportManikinState(status);
        }

        public void handleConfigParams(ClientServerCommInfo info)
        {
            if (info.commInfoType == CommInfoType.VOLUME_OP && info.volumeOpInfo != null && info.volumeOpInfo.volumeSetting == VolumeOperations.LevelSet)
                new WaveLib.MixerLib.Speaker().SetMasterSpeakerVolume(info.volumeOpInfo.volumeLevel);
        }
    }
}
