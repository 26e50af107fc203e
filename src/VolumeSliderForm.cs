/*
 * Pops up a borderless window with one attendee's name and a 0 to 100 slider. The slider starts
 * from the engine's current volume for that attendee, writes each change back to the engine, and
 * then runs the optional callback. Popup adds the form as an application-wide message filter, so a
 * left or right click outside it closes it even when no Deactivate arrives. Closing the form by
 * any route removes the filter again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VoiceConf;

namespace MyVoiceConfTest
{
    // A small pop-up slider (0-100 %) for one attendee's volume; it closes when the program moves elsewhere.
    public class VolumeSliderForm : Form, IMessageFilter
    {
        private readonly string attendee;
        private readonly Action volumeChanged;
        private readonly TrackBar trackBar;

        public VolumeSliderForm(string attendee, string trivialName, Action volumeChanged)
        {
            this.attendee = attendee;
            this.volumeChanged = volumeChanged;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            ClientSize = new Size(160, 60);
            Label label = new Label();
            label.Text = trivialName;
            label.Location = new Point(6, 4);
            label.Size = new Size(148, 16);
            trackBar = new TrackBar();
            trackBar.Minimum = 0;
            trackBar.Maximum = 100;
            trackBar.TickFrequency = 10;
            trackBar.Location = new Point(4, 22);
            trackBar.Size = new Size(152, 34);
            // The engine volume is a fraction: 0.734 becomes round(73.4) = 73, and the clamp turns
            // 1.2 (120) into 100 so that TrackBar.Value does not throw on an out-of-range value.
            int value = (int)Math.Round(VoiceManager.sGet().GetAttendeeVolume(attendee) * 100);
            trackBar.Value = Math.Max(0, Math.Min(100, value));
            // This is subscribed only after the starting value is set, so opening the slider does
            // not write the clamped value back to the engine.
            trackBar.ValueChanged += trackBar_ValueChanged;
            Controls.Add(label);
            Controls.Add(trackBar);
            Deactivate += (sender, e) => Close();
        }

        public void Popup(Control owner)
        {
            // The filter is added before the form is shown, so the next click anywhere in the
            // program is already checked.
            Application.AddMessageFilter(this);
            Show(owner.TopLevelControl);
            Activate();
            trackBar.Focus();
        }

        // Mono without a window manager raises no Deactivate: a click elsewhere in the program closes it.
        public bool PreFilterMessage(ref Message m)
        {
            const int WM_LBUTTONDOWN = 0x201, WM_RBUTTONDOWN = 0x204;
            if ((m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN) && !IsDisposed)
            {
                // FromChildHandle maps the clicked window to its control. A click on the label or
                // slider finds this form and keeps it open; a click on another form, or on a
                // window with no control, closes it.
                Control target = FromChildHandle(m.HWnd);
                if (target == null || target.FindForm() != this)
                    Close();
            }
            // Returning false lets the click still reach its target, so the click that closes the
            // slider also acts on what was clicked.
            return false;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Application.RemoveMessageFilter(this);
            base.OnFormClosed(e);
        }

        private void trackBar_ValueChanged(object sender, EventArgs e)
        {
            // A slider value of 73 is sent as 0.73f, and every step, by mouse or keyboard, reaches
            // the engine at once.
            VoiceManager.sGet().SetAttendeeVolume(attendee, trackBar.Value / 100f);
            if (volumeChanged != null)
                volumeChanged();
        }
    }
}
