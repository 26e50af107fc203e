/*
 * Keeps a ring buffer of 300 level samples filled by a timer and draws them as one line, oldest at
 * the left and newest at the right, so at 100 ms a sample it spans 30 seconds. A tick records 0
 * when the main form has no VoiceManager, the manager is disposed or no channel is active, and it
 * names the active channel in the title.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VoiceConf;

namespace MyVoiceConfTest
{
    // Draws the active channel's level (0-100) over the last samples, taken every 100 ms.
    public partial class GraphForm : Form
    {
        private readonly VoiceConferenceForm m_MainForm;
        /// <summary>
        /// Ring buffer; next is the slot the next sample goes into, which is also the oldest
        /// sample.
        /// </summary>
        private readonly float[] samples = new float[300];
        private int next;
        private string baseTitle;

        public GraphForm(VoiceConferenceForm mainForm)
        {
            m_MainForm = mainForm;
            InitializeComponent();
            baseTitle = Text;
        }

        private void sampleTimer_Tick(object sender, EventArgs e)
        {
            VoiceManager vM = m_MainForm.vM;
            string channel = null;
            float level = 0;
            if (vM != null && !VoiceManager.isDisposed())
            {
                channel = vM.getActiveChannel();
                if (!string.IsNullOrEmpty(channel))
                {
                    // A reading of 130 is stored as 100 and -5 as 0, so the line stays inside the
                    // window.
                    level = Math.Max(0, Math.Min(100, (float)vM.volumeMeter.GetVolume(channel)));
                }
            }
            string title = string.IsNullOrEmpty(channel) ? baseTitle : baseTitle + " - " + channel;
            // Compared first so the caption is set only when the channel changes, not every tick.
            if (Text != title)
            {
                Text = title;
            }
            samples[next] = level;
            next = (next + 1) % samples.Length;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Size size = ClientSize;
            // The scale factors Width-1 and Height-1 must be at least 1 for a line to be drawn.
            if (size.Width < 2 || size.Height < 2)
            {
                return;
            }
            PointF[] points = new PointF[samples.Length];
            for (int i = 0; i < samples.Length; i++)
            {
                float value = samples[(next + i) % samples.Length];
                // With Width 600, sample 299 lands at x = 299 * 599 / 299 = 599, the right edge;
                // with Height 201, a level of 25 lands at y = 200 * 0.75 = 150.
                points[i] = new PointF(i * (size.Width - 1f) / (samples.Length - 1), (size.Height - 1) * (1 - value / 100f));
            }
            e.Graphics.DrawLines(Pens.LimeGreen, points);
        }
    }
}
