/*
 * Shows as text each channel of the voice engine with its attendees and their online state,
 * followed by the connected instructors and manikins. The text is built once in the constructor
 * and then on every timer tick. A tick stops the timer for good once the engine singleton is
 * disposed. A tick whose enumeration fails with InvalidOperationException leaves the previous text
 * in place.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using VoiceConf;
using VoiceConfTypes;

namespace MyVoiceConfTest
{
    // Shows the engine's channels, their attendees and the connected stations, refreshed each second.
    public partial class statisticsForm : Form
    {
        private readonly VoiceManager m_VoiceManager;

        public statisticsForm(VoiceManager voiceManager)
        {
            m_VoiceManager = voiceManager;
            InitializeComponent();
            // The text is filled at once so the window does not open empty until the first tick.
            refreshTimer_Tick(this, EventArgs.Empty);
        }

        public void Stop()
        {
            refreshTimer.Stop();
        }

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            // The check is made on the static singleton, not on m_VoiceManager. After disposal the
            // timer stops and the box keeps its last text.
            if (VoiceManager.isDisposed())
            {
                Stop();
                return;
            }
            StringBuilder text = new StringBuilder("Channels:\r\n");
            try
            {
                foreach (KeyValuePair<string, Dictionary<string, Attendee>> channel in m_VoiceManager.getChannels())
                {
                    text.Append("  " + channel.Key + "\r\n");
                    foreach (Attendee attendee in channel.Value.Values)
                    {
                        text.Append("    " + attendee.getName() + (attendee.isOnline() ? " (online)" : " (offline)") + "\r\n");
                    }
                }
                text.Append("Connected instructors: " + string.Join(", ", m_VoiceManager.getConnectedInstructors().ToArray()) + "\r\n");
                text.Append("Connected manikins: " + string.Join(", ", m_VoiceManager.getConnectedManikins().ToArray()) + "\r\n");
            }
            catch (InvalidOperationException)
            {
                // A list changed by the network while it was read: the next tick reads it again.
                return;
            }
            // Assigning equal text would still redraw the box and reset its caret and scroll
            // position, so the box is written only when the text differs.
            if (statisticsTextBox.Text != text.ToString())
            {
                statisticsTextBox.Text = text.ToString();
            }
        }
    }
}
