using System;
using System.Windows.Forms;
using NetDataLib;

namespace MyVoiceConfTest
{
    // Shows the log lines written while it is open.
    public partial class DebugForm : Form
    {
        public DebugForm(VoiceConferenceForm mainForm)
        {
            InitializeComponent();
        }

        private void DebugForm_Load(object sender, EventArgs e)
        {
            ClientWarningManager.get().LineAdded += lineAdded;
        }

        private void DebugForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ClientWarningManager.get().LineAdded -= lineAdded;
        }

        // Raised on the logging thread, which must never fail because of this window.
        private void lineAdded(string line)
        {
            try
            {
                BeginInvoke(new Action(() => logTextBox.AppendText(line + "\r\n")));
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
