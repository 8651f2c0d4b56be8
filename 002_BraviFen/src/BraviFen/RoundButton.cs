/*
 * Owner-draws a button as a filled rounded rectangle. Mouse enter and leave switch a hover flag
 * and trigger a repaint, so the fill alternates between FaceColor and HoverColor; a disabled
 * button is silver. An optional image is drawn near the left edge, centered vertically and moved
 * by ImageOffset, and the text is drawn centered over everything.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BraviFen
{
    /// <summary>
    /// Schaltfläche mit runden Ecken in der Farbe FaceColor, unter der Maus HoverColor
    /// </summary>
    public class RoundButton : Button
    {
        private bool hover = false;

        public Color FaceColor { get; set; } = Color.FromArgb(60, 160, 81);

        public Color HoverColor { get; set; } = Color.FromArgb(80, 180, 100);

        public Point ImageOffset { get; set; } = Point.Empty;

        protected override void OnMouseEnter(EventArgs e)
        {
            // Invalidate is needed, because the fill color is chosen only inside OnPaint.
            hover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hover = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Parent != null ? Parent.BackColor : BackColor);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The corner diameter is at most 14 px and smaller on short buttons, for example
            // Height 10 gives d = 9, so the arcs still fit.
            int d = Math.Min(Height - 1, 14);
            using (GraphicsPath path = new GraphicsPath())
            using (SolidBrush brush = new SolidBrush(!Enabled ? Color.Silver : hover ? HoverColor : FaceColor))
            {
                // The arcs are added clockwise from the top-left corner; the -1 keeps the right
                // and bottom arcs inside the client area.
                path.AddArc(0, 0, d, d, 180, 90);
                path.AddArc(Width - d - 1, 0, d, d, 270, 90);
                path.AddArc(Width - d - 1, Height - d - 1, d, d, 0, 90);
                path.AddArc(0, Height - d - 1, d, d, 90, 90);
                path.CloseFigure();
                e.Graphics.FillPath(brush, path);
            }
            if (Image != null)
            {
                // The image is placed 4 px from the left and centered vertically, for example (30
                // - 16) / 2 = 7 for a 16 px image on a 30 px button.
                e.Graphics.DrawImage(Image, 4 + ImageOffset.X, (Height - Image.Height) / 2 + ImageOffset.Y);
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
    }
}
