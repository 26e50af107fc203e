// Stand-in for SlimDX's DirectSound device list: the stand-in playback devices of VoiceConf.
using System;
using System.Collections.Generic;

namespace SlimDX.DirectSound
{
    public class DeviceInformation
    {
        public string Description;
        public Guid DriverGuid;
    }

    public static class DirectSound
    {
        /// <summary>
        /// This stub lists VoiceConf's AudioDevice entries, unlike SlimDX, which enumerates the
        /// system's DirectSound playback devices.
        /// </summary>
        public static List<DeviceInformation> GetDevices()
        {
            List<DeviceInformation> devices = new List<DeviceInformation>();
            foreach (VoiceConf.AudioDevice device in VoiceConf.AudioDevice.GetDevices())
                devices.Add(new DeviceInformation { Description = device.Name, DriverGuid = device.Guid() });
            return devices;
        }
    }
}
