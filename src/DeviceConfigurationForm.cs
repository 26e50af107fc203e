/*
 * Fills three device lists from one AudioDevice.GetDevices result, preselects the configured
 * devices, pan and switches, and on OK writes the choices back into the DeviceConfiguration passed
 * in, changing that object in place. The cancel button has no click handler, so cancelling writes
 * nothing back.
 */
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
            // The same device objects fill all three lists, so each box offers the same devices in
            // the same order.
            object[] devices = AudioDevice.GetDevices().ToArray();
            inputComboBox.Items.AddRange(devices);
            outputComboBox.Items.AddRange(devices);
            audioRouteComboBox.Items.AddRange(devices);
            selectDevice(inputComboBox, config.inputDevice);
            selectDevice(outputComboBox, config.outputDevice);
            selectDevice(audioRouteComboBox, config.audioRouteOutputDevice);
            panComboBox.Items.AddRange(Enum.GetNames(typeof(DevicePan.Pan)));
            // Pan items are the enum's names, so the configured PanString is selected only if it
            // equals one of them; otherwise the box stays empty, and OK then leaves the pan
            // untouched.
            panComboBox.SelectedItem = config.audioRouteDevicePan.PanString;
            audioRouteCheckBox.Checked = config.EnableAudioRoute;
            virtualManikinCheckBox.Checked = config.IsVirtualManikin;
        }

        private static void selectDevice(ComboBox box, AudioDevice device)
        {
            foreach (AudioDevice item in box.Items)
            {
                // Matched by Guid rather than by reference; a null or unlisted device leaves the
                // box unselected, and if two items share a Guid the later one wins.
                if (device != null && item.Guid().Equals(device.Guid()))
                {
                    box.SelectedItem = item;
                }
            }
        }

        // The configuration calls its change handlers only for values that really change.
        private void okButton_Click(object sender, EventArgs e)
        {
            // An empty box keeps the configured device instead of clearing it.
            if (inputComboBox.SelectedItem != null)
            {
                m_Config.inputDevice = (AudioDevice)inputComboBox.SelectedItem;
            }
            if (outputComboBox.SelectedItem != null)
            {
                m_Config.outputDevice = (AudioDevice)outputComboBox.SelectedItem;
            }
            if (audioRouteComboBox.SelectedItem != null)
            {
                m_Config.audioRouteOutputDevice = (AudioDevice)audioRouteComboBox.SelectedItem;
            }
            // Written only when changed: an unset pan lets the SimMan setup choose Right.
            string pan = panComboBox.SelectedItem as string;
            if (pan != null && pan != m_Config.audioRouteDevicePan.PanString)
            {
                m_Config.audioRouteDevicePan.PanString = pan;
            }
            // The two switches are written on every OK, even when unchanged.
            m_Config.EnableAudioRoute = audioRouteCheckBox.Checked;
            m_Config.IsVirtualManikin = virtualManikinCheckBox.Checked;
            Close();
        }
    }
}
