/*
 * Forwards each slider and mute box change to the main form's handlers and writes the quality the
 * user picks straight into the shared ConfigManager setting. The main form reaches in through
 * setSoundQuality and ConnectedToLinkBoxSimulator, and it can read the track bars and mute boxes
 * because the designer part declares them public.
 */
using System;
using System.Windows.Forms;
using VoiceConf;

namespace MyVoiceConfTest
{
    // The station's volume, mute and sound quality settings; closing it only hides it.
    public partial class ConfigurationForm : Form
    {
        private readonly VoiceConferenceForm m_MainForm;

        public ConfigurationForm(VoiceConferenceForm mainForm)
        {
            m_MainForm = mainForm;
            InitializeComponent();
        }

        /// <summary>Shows the quality without writing it back to the setting.</summary>
        public void setSoundQuality(int quality)
        {
            // The designer loads three quality items, so an index such as -1 or 3 leaves the
            // current selection as it is.
            if (quality >= 0 && quality < soundQualityComboBox.Items.Count)
            {
                soundQualityComboBox.SelectedIndex = quality;
            }
        }

        public void ConnectedToLinkBoxSimulator()
        {
            linkBoxSimulatorLabel.Visible = true;
        }

        private void InstructorSpeakerVolumeTB_Scroll(object sender, EventArgs e)
        {
            m_MainForm.trkSpeakerVolume_Scroll(sender, e);
        }

        private void InstructorMicVolumeTB_Scroll(object sender, EventArgs e)
        {
            m_MainForm.trkMicVolume_Scroll(sender, e);
        }

        private void InstructorSpeakerMuteCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            m_MainForm.InstructorSpeakerMute(InstructorSpeakerMuteCheckBox.Checked);
        }

        private void InstructorMicMuteCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            m_MainForm.muteMicrophoneCheckBox_CheckedChanged();
        }

        // Raised only for the user's choice, not for setSoundQuality.
        private void soundQualityComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ConfigManager.sGet().SoundQualitySetting = soundQualityComboBox.SelectedIndex;
        }

        private void ConfigurationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user becomes a hide; a close for any other reason, such as the
            // application exiting, goes ahead.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
