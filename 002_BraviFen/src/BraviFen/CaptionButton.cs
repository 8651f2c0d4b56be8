/*
 * Owner-drawn title-bar button. OnPaint clears to BackColor, then draws Text centred if there is
 * any. Otherwise it draws a glyph chosen by the flags: Maximize wins over Minimize, and with
 * neither set it draws a closing cross. The owner calls ReflectChanges whenever the window's state
 * changes, so the maximize glyph switches to its restore form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BraviFen
{
    /// <summary>
    /// Schaltfläche der eigenen Titelleiste: Schließen, Maximieren (Wiederherstellen) oder Minimieren,
    /// in der Farbe DrawColor; mit Text zeigt sie den Text
    /// </summary>
    public class CaptionButton : Button
    {
        private bool maximized = false;

        public Color DrawColor { get; set; } = SystemColors.WindowText;

        public bool Maximize { get; set; } = false;

        public bool Minimize { get; set; } = false;

        /// <summary>
        /// Zeigt, ob das Fenster maximiert ist
        /// </summary>
        public void ReflectChanges(bool maximized)
        {
            this.maximized = maximized;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            if (Text.Length > 0)
            {
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, DrawColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                return;
            }
            // The glyph box is a square one third of the shorter side, centred. A 45×30 button
            // gives s = 10 placed at (17, 10).
            int s = Math.Min(Width, Height) / 3;
            Rectangle r = new Rectangle((Width - s) / 2, (Height - s) / 2, s, s);
            using (Pen pen = new Pen(DrawColor, 2))
            {
                if (Maximize)
                {
                    if (maximized)
                    {
                        // Restore look: a back square shifted 2 right and 2 up is drawn first. The
                        // front square is then shrunk by 2 and moved 2 down, so the two overlap.
                        e.Graphics.DrawRectangle(pen, r.X + 2, r.Y - 2, s - 2, s - 2);
                        r.Width -= 2;
                        r.Height -= 2;
                        r.Y += 2;
                    }
                    e.Graphics.DrawRectangle(pen, r);
                }
                else if (Minimize)
                {
                    e.Graphics.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Bottom);
                }
                else
                {
                    e.Graphics.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
                    e.Graphics.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
                }
            }
        }
    }
}
