using System;
using System.Windows.Forms;

namespace MyVoiceConfTest
{
    // The MDI child strip under the channel windows with the button that opens a new channel.
    public partial class ButtonsForm : Form
    {
        private readonly VoiceConferenceForm m_MainForm;

        public ButtonsForm(VoiceConferenceForm mainForm)
        {
            m_MainForm = mainForm;
            InitializeComponent();
        }

        private void newChannelButton_Click(object sender, EventArgs e)
        {
            m_MainForm.emptyChannelButton_Click(sender, e);
        }
    }
}
