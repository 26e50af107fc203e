using System.Drawing;
using System.Windows.Forms;

namespace MyVoiceConfTest
{
    // Greys a channel window while it is off: the panel turns grey and its controls are disabled,
    // except the on/off switch (to turn it on again) and the speak button (the form sets that one).
    public class InactiveOverlay
    {
        private readonly ChannelForm form;
        private Color savedBackColor;
        private bool shown;

        public InactiveOverlay(ChannelForm form)
        {
            this.form = form;
        }

        public void Show()
        {
            if (shown || form.IsDisposed)
                return;
            shown = true;
            savedBackColor = form.channelFormBackgroundPanel.BackColor;
            form.channelFormBackgroundPanel.BackColor = Color.LightGray;
            SetEnabled(false);
        }

        public void Hide()
        {
            if (!shown || form.IsDisposed)
                return;
            shown = false;
            form.channelFormBackgroundPanel.BackColor = savedBackColor;
            SetEnabled(true);
        }

        private void SetEnabled(bool enabled)
        {
            foreach (Control control in form.channelFormBackgroundPanel.Controls)
            {
                if (control != form.channelFormOnOffButtonPictureBox && control != form.channelFormSpeakOnOffButton)
                    control.Enabled = enabled;
            }
        }
    }
}
