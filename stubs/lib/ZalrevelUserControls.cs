// Stand-in for the ZalrevelUserControls library: a level bar drawn with a colour gradient.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZalrevelUserControls
{
    public class customProgressBar : UserControl
    {
        public enum OrientationEnum { Horizontal, Vertical }

        private int value, minimum, maximum = 100;
        private Color lower = Color.Green, upper = Color.Lime;
        private OrientationEnum orientation;
        private bool enable = true;

        public customProgressBar()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public int Value { get { return value; } set { this.value = value; Invalidate(); } }
        public int Minimum { get { return minimum; } set { minimum = value; Invalidate(); } }
        public int Maximum { get { return maximum; } set { maximum = value; Invalidate(); } }
        public Color progressBarLowerColor { get { return lower; } set { lower = value; Invalidate(); } }
        public Color progressBarUpperColor { get { return upper; } set { upper = value; Invalidate(); } }
        public OrientationEnum Orientation { get { return orientation; } set { orientation = value; Invalidate(); } }
        public bool Enable { get { return enable; } set { enable = value; Invalidate(); } }

        /// <summary>The bar grows from the left (horizontal) or the bottom (vertical); disabled draws no bar.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle area = ClientRectangle;
            if (!enable || maximum <= minimum || area.Width <= 0 || area.Height <= 0)
                return;
            float part = Math.Max(0f, Math.Min(1f, (value - minimum) / (float)(maximum - minimum)));
            bool vertical = orientation == OrientationEnum.Vertical;
            Rectangle bar = vertical
                ? new Rectangle(area.X, area.Bottom - (int)(area.Height * part), area.Width, (int)(area.Height * part))
                : new Rectangle(area.X, area.Y, (int)(area.Width * part), area.Height);
            if (bar.Width <= 0 || bar.Height <= 0)
                return;
            // The gradient spans the whole control, so a colour marks a level.
            using (LinearGradientBrush brush = vertical
                ? new LinearGradientBrush(area, upper, lower, LinearGradientMode.Vertical)
                : new LinearGradientBrush(area, lower, upper, LinearGradientMode.Horizontal))
                e.Graphics.FillRectangle(brush, bar);
        }
    }
}
