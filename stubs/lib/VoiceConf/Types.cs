// Stand-in for the voice engine's small types: attendees, discovery items, enums, the mixer
// devices (volume and mute kept in memory), the key message filter and little helpers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using NetDataLib;

namespace VoiceConfTypes
{
    public class Attendee
    {
        private readonly string name;
        private readonly string type;
        private readonly string ip;
        private int status;

        public Attendee(string name, int status, string type, string ip)
        {
            this.name = name;
            this.status = status;
            this.type = type;
            this.ip = ip;
        }

        public string getName() { return name; }
        public string getNetworkName() { return name; }
        public string getType() { return type; }
        public string getIP() { return ip; }
        public bool isOnline() { return status == 1; }
        public void setStatus(int status) { this.status = status; }
    }

    /// <summary>A discovered station: its name, its kind (VcaType) and its IP.</summary>
    public class ClientInfo
    {
        public ClientInfo(string name, string type, string ip)
        {
            Name = name;
            Type = type;
            IP = ip;
        }

        public string Name { get; private set; }
        public string Type { get; private set; }
        public string IP { get; private set; }
    }
}

namespace VoiceConfTypes.Delegates
{
    public delegate void GUICallback();
    public delegate void HostIpCallback(string host, string ip);
}

namespace WaveLib.MixerLib
{
    /// <summary>The sound card's master output: one shared volume (0-100) and mute state.</summary>
    public class Speaker
    {
        private static uint volume = 100;
        private static bool muted;

        public bool isSpeakerMuted { get { return muted; } }
        public void GetMasterSpeakerVolume(out uint vol) { vol = volume; }
        public void SetMasterSpeakerVolume(uint vol) { volume = Math.Min(vol, 100u); }
        public void MuteSpeaker() { muted = true; }
        public void UnMuteSpeaker() { muted = false; }
    }

    /// <summary>The sound card's microphone: one shared volume (0-100) and mute state.</summary>
    public class MicPhone
    {
        private static uint volume = 100;
        private static bool muted;

        public bool isMicMuted { get { return muted; } }
        public void GetMicVol(out uint vol) { vol = volume; }
        public void SetMicVolume(uint vol) { volume = Math.Min(vol, 100u); }
        public void MuteMic() { muted = true; }
        public void UnMuteMic() { muted = false; }
    }
}

namespace VoiceConf
{
    public enum ChannelType
    {
        LOCAL_INSTRUCTOR,
        LOCAL_MANIKIN,
        MANIKIN = LOCAL_MANIKIN,
        LINK_BOX,
        DA = LINK_BOX,
        AUDIO_ROUTING,
        MANIKIN_FIRST_GEN_LINK_BOX = AUDIO_ROUTING,
        LINKBOX_G2,
        MANIKIN_SECOND_GEN_LINK_BOX = LINKBOX_G2,
        VIRTUAL,
        MANIKIN_VIRTUAL = VIRTUAL,
        MANIKIN_VIRTUAL_SIMULATOR = VIRTUAL,
        WALKIETALKIE,
        TEAM_EVENT
    }

    public enum ConnectionStatus { ONLINE, OFFLINE }
    public enum AudioPlayerChannel { Left, Right, Both }
    public enum PlayResult { Played, OffsetOutOfBounds, Failed }
    public enum CommInfoType { VOLUME_OP }
    public enum VolumeOperations { LevelSet }

    public class VolumeOpInfo
    {
        public VolumeOperations volumeSetting;
        public uint volumeLevel;
    }

    public class ClientServerCommInfo
    {
        public CommInfoType commInfoType;
        public VolumeOpInfo volumeOpInfo;

        public ClientServerCommInfo(CommInfoType type)
        {
            commInfoType = type;
        }
    }

    /// <summary>One station's announcement as discovery reports it.</summary>
    public class VcaServiceItem
    {
        public string Sender;
        public string SenderIp;
        public string VcaType;
        public ChannelStatus[] Channels = new ChannelStatus[0];
    }

    public class ChannelStatus
    {
        public string mName;
        public int mStatus;
    }

    public class RecordingStatus
    {
        public bool IsRecording;
        public bool IsRecordingFromWav;
        public bool IsRecordingFromRemote;
    }

    /// <summary>The stand-in microphone is silent, so every level reads 0.</summary>
    public class VolumeMeter
    {
        public float GetVolume(string channel) { return 0; }
    }

    public class ClientFacade
    {
        private static readonly ClientFacade instance = new ClientFacade();
        public static ClientFacade sGet() { return instance; }
        public string LinkBoxChannelName;
    }

    public static class WavHandler
    {
        /// <summary>Deletes files older than a day from the conversion folder, in the background.</summary>
        public static void StartClearingAudioConversionFolder()
        {
            string folder = ConfigManager.AudioConversionFolder;
            Task.Run(() =>
            {
                try
                {
                    if (!Directory.Exists(folder))
                        return;
                    foreach (string file in Directory.GetFiles(folder))
                        if (File.GetLastWriteTime(file) < DateTime.Now.AddDays(-1))
                            File.Delete(file);
                }
                catch (Exception e)
                {
                    ClientWarningManager.get().reportException(e, "Clearing audio conversion folder");
                }
            });
        }
    }

    public static class AudioSetupHelper
    {
        public static void UnmuteAllDevices(bool capture)
        {
            if (capture)
                new WaveLib.MixerLib.MicPhone().UnMuteMic();
            else
                new WaveLib.MixerLib.Speaker().UnMuteSpeaker();
            ClientWarningManager.get().addDataToLocalLog("Unmuted all " + (capture ? "capture" : "playback") + " devices");
        }
    }

    /// <summary>
    /// A system-wide keyboard hook is not available: a message filter on the program's message
    /// loop raises s_KeyEventHandler for the key-down and key-up messages of its windows.
    /// </summary>
    public class KeyboardListener : IMessageFilter
    {
        private const int WM_KEYDOWN = 0x100;
        private const int WM_KEYUP = 0x101;
        private static KeyboardListener instance;

        public event EventHandler s_KeyEventHandler;

        public static KeyboardListener Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new KeyboardListener();
                    Application.AddMessageFilter(instance);
                }
                return instance;
            }
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_KEYDOWN || m.Msg == WM_KEYUP)
                s_KeyEventHandler?.Invoke(this, new UniversalKeyEventArgs(m.Msg, (ushort)m.WParam.ToInt64()));
            // Ctrl+F4 (the connection dump) stops here: Mono's MDI would close the active channel
            // window with it, which Windows does not do for a child without a control box.
            return m.Msg == WM_KEYDOWN && (Keys)m.WParam.ToInt64() == Keys.F4 && Control.ModifierKeys == Keys.Control;
        }

        public class UniversalKeyEventArgs : EventArgs
        {
            public readonly int m_Msg;
            public readonly ushort m_Key;

            public UniversalKeyEventArgs(int msg, ushort key)
            {
                m_Msg = msg;
                m_Key = key;
            }
        }
    }
}
