// Stand-in for the voice engine's sound device selection: the devices are "Default" plus what
// /proc/asound/pcm lists; the choices are kept in the registry and changes call the handlers.
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace VoiceConf
{
    public delegate void DeviceChangedHandler(AudioDevice device);
    public delegate void EnabledChangedHandler(bool enabled);

    public class AudioDevice
    {
        public AudioDevice(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>A stable id: the MD5 of the UTF-8 name.</summary>
        public System.Guid Guid()
        {
            using (MD5 md5 = MD5.Create())
                return new System.Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(Name)));
        }

        public override string ToString()
        {
            return Name;
        }

        public static List<AudioDevice> GetDevices()
        {
            List<AudioDevice> devices = new List<AudioDevice> { new AudioDevice("Default") };
            const string pcm = "/proc/asound/pcm";
            if (File.Exists(pcm))
            {
                // Lines look like "00-00: ALC892 Analog : ALC892 Analog : playback 1 : capture 1".
                foreach (string line in File.ReadAllLines(pcm))
                {
                    string[] parts = line.Split(':');
                    if (parts.Length > 1 && parts[1].Trim().Length > 0 && !devices.Exists(d => d.Name == parts[1].Trim()))
                        devices.Add(new AudioDevice(parts[1].Trim()));
                }
            }
            return devices;
        }
    }

    public class DevicePan
    {
        public enum Pan { Left, Right }

        /// <summary>Kept in the registry value "AudioRoutePan"; Left when never set.</summary>
        public string PanString
        {
            get { return ConfigManager.sGet().readRegistry("AudioRoutePan") ?? Pan.Left.ToString(); }
            set { ConfigManager.sGet().writeRegistry("AudioRoutePan", value); }
        }
    }

    public class DeviceConfiguration
    {
        private AudioDevice input = Load("InputDevice");
        private AudioDevice output = Load("OutputDevice");
        private AudioDevice routeOutput = Load("AudioRouteOutputDevice");
        private bool audioRoute = ConfigManager.sGet().readRegistry("EnableAudioRoute") == bool.TrueString;
        private bool virtualManikin = ConfigManager.sGet().readRegistry("IsVirtualManikin") == bool.TrueString;
        private DeviceChangedHandler inputChanged;
        private DeviceChangedHandler outputChanged;
        private DeviceChangedHandler routeOutputChanged;
        private EnabledChangedHandler audioRouteChanged;
        private EnabledChangedHandler virtualManikinChanged;

        public DevicePan audioRouteDevicePan = new DevicePan();
        public bool IsVs2Manikin { get; set; }

        private static AudioDevice Load(string name)
        {
            string device = ConfigManager.sGet().readRegistry(name);
            return new AudioDevice(string.IsNullOrEmpty(device) ? "Default" : device);
        }

        private static bool Store(ref AudioDevice field, AudioDevice value, string name)
        {
            if (field?.Name == value?.Name)
                return false;
            field = value;
            ConfigManager.sGet().writeRegistry(name, value?.Name ?? "");
            return true;
        }

        private static bool Store(ref bool field, bool value, string name)
        {
            if (field == value)
                return false;
            field = value;
            ConfigManager.sGet().writeRegistry(name, value.ToString());
            return true;
        }

        public AudioDevice inputDevice
        {
            get { return input; }
            set { if (Store(ref input, value, "InputDevice")) inputChanged?.Invoke(value); }
        }

        public AudioDevice outputDevice
        {
            get { return output; }
            set { if (Store(ref output, value, "OutputDevice")) outputChanged?.Invoke(value); }
        }

        public AudioDevice audioRouteOutputDevice
        {
            get { return routeOutput; }
            set { if (Store(ref routeOutput, value, "AudioRouteOutputDevice")) routeOutputChanged?.Invoke(value); }
        }

        public bool EnableAudioRoute
        {
            get { return audioRoute; }
            set { if (Store(ref audioRoute, value, "EnableAudioRoute")) audioRouteChanged?.Invoke(value); }
        }

        public bool IsVirtualManikin
        {
            get { return virtualManikin; }
            set { if (Store(ref virtualManikin, value, "IsVirtualManikin")) virtualManikinChanged?.Invoke(value); }
        }

        public void addInputDeviceChangeHandler(DeviceChangedHandler handler) { inputChanged += handler; }
        public void addOutputDeviceChangeHandler(DeviceChangedHandler handler) { outputChanged += handler; }
        public void addAudioRouteOutputDeviceChangeHandler(DeviceChangedHandler handler) { routeOutputChanged += handler; }
        public void addAudioRouteEnabledChangeHandler(EnabledChangedHandler handler) { audioRouteChanged += handler; }
        public void addVirtualManikinEnabledChangeHandler(EnabledChangedHandler handler) { virtualManikinChanged += handler; }
    }
}
