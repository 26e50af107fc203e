using System;
using System.Windows.Forms;

namespace MyVoiceConfTest
{
    // Asks for a link box address and connects the main form to it.
    public partial class LinkBoxConnectDialog : Form
    {
        private readonly VoiceConferenceForm m_MainForm;

        public LinkBoxConnectDialog(VoiceConferenceForm mainForm)
        {
            m_MainForm = mainForm;
            InitializeComponent();
        }

        private void connectButton_Click(object sender, EventArgs e)
        {
            string address = addressTextBox.Text.Trim();
            if (address.Length == 0)
            {
                return;
            }
            Close();
            // Queued: Mono ignores closing the main form's channel windows while this dialog is modal.
            m_MainForm.BeginInvoke(new Action(() => m_MainForm.ConnectToLinkBox(address)));
        }
    }
}
