using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VoiceConf;

namespace MyVoiceConfTest
{
    // Chooses the sound devices, the audio route pan and the audio routing / virtual manikin switches.
    public partial class DeviceConfigurationForm : Form
    {
        private readonly DeviceConfiguration m_Config;

        public DeviceConfigurationForm(DeviceConfiguration config, VoiceConferenceForm mainForm)
        {
            m_Config = config;
            InitializeComponent();
            object[] devices = AudioDevice.GetDevices().ToArray();
            inputComboBox.Items.AddRange(devices);
            outputComboBox.Items.AddRange(devices);
            audioRouteComboBox.Items.AddRange(devices);
            selectDevice(inputComboBox, config.inputDevice);
            selectDevice(outputComboBox, config.outputDevice);
            selectDevice(audioRouteComboBox, config.audioRouteOutputDevice);
            panComboBox.Items.AddRange(Enum.GetNames(typeof(DevicePan.Pan)));
            if (config.audioRouteDevicePan != null)
            {
                panComboBox.SelectedItem = config.audioRouteDevicePan.PanString;
            }
            audioRouteCheckBox.Checked = config.EnableAudioRoute;
            virtualManikinCheckBox.Checked = config.IsVirtualManikin;
        }

        private static void selectDevice(ComboBox box, AudioDevice device)
        {
            foreach (AudioDevice item in box.Items)
            {
                if (device != null && item.Guid().Equals(device.Guid()))
                {
                    box.SelectedItem = item;
                }
            }
        }

        // True when a device is chosen and it is not the one set now.
        private static bool changed(ComboBox box, AudioDevice current)
        {
            AudioDevice chosen = box.SelectedItem as AudioDevice;
            return chosen != null && (current == null || !chosen.Guid().Equals(current.Guid()));
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (changed(inputComboBox, m_Config.inputDevice))
            {
                m_Config.inputDevice = (AudioDevice)inputComboBox.SelectedItem;
            }
            if (changed(outputComboBox, m_Config.outputDevice))
            {
                m_Config.outputDevice = (AudioDevice)outputComboBox.SelectedItem;
            }
            if (changed(audioRouteComboBox, m_Config.audioRouteOutputDevice))
            {
                m_Config.audioRouteOutputDevice = (AudioDevice)audioRouteComboBox.SelectedItem;
            }
            string pan = panComboBox.SelectedItem as string;
            if (pan != null && m_Config.audioRouteDevicePan != null && pan != m_Config.audioRouteDevicePan.PanString)
            {
                m_Config.audioRouteDevicePan.PanString = pan;
            }
            if (audioRouteCheckBox.Checked != m_Config.EnableAudioRoute)
            {
                m_Config.EnableAudioRoute = audioRouteCheckBox.Checked;
            }
            if (virtualManikinCheckBox.Checked != m_Config.IsVirtualManikin)
            {
                m_Config.IsVirtualManikin = virtualManikinCheckBox.Checked;
            }
            Close();
        }
    }
}
