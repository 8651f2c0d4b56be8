/*
 * Paints a button as a filled blue circle with a white bold serif "i". The corners around the
 * circle take the parent's background, so the button looks round.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BraviFen
{
    /// <summary>
    /// Runde Schaltfläche "i" für einen Hilfetext
    /// </summary>
    public class InfoButton : Button
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Parent != null ? Parent.BackColor : BackColor);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The diameter is the shorter side minus one, and the font is 55% of it. A 22-pixel
            // button gives d = 21 and an 11.55-pixel font.
            int d = Math.Min(Width, Height) - 1;
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(96, 128, 192)))
            {
                e.Graphics.FillEllipse(brush, (Width - d) / 2, (Height - d) / 2, d, d);
            }
            using (Font f = new Font(FontFamily.GenericSerif, d * 0.55f, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                TextRenderer.DrawText(e.Graphics, "i", f, ClientRectangle, Color.White,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }
}
