/*
 * Owner-draws a check box: it clears the control with the parent's background, draws a 12 px white
 * square or, with Radio, a circle, and marks it in red when checked. Text is drawn to the right of
 * the mark. When the control is disabled, the mark and frame are drawn silver and the text gray.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BraviFen
{
    /// <summary>
    /// Auswahlfeld mit rotem Haken; mit Radio rund wie ein Optionsfeld
    /// </summary>
    public class RedCheckBox : CheckBox
    {
        public bool Radio { get; set; } = false;

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Parent != null ? Parent.BackColor : BackColor);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // Centers the box vertically; for Height 20, (20 - 13) / 2 = 3, so the box spans y 3
            // to 15.
            Rectangle box = new Rectangle(1, (Height - 13) / 2, 12, 12);
            Color red = Enabled ? Color.FromArgb(229, 0, 81) : Color.Silver;
            using (Pen pen = new Pen(Enabled ? Color.DimGray : Color.Silver))
            using (SolidBrush brush = new SolidBrush(red))
            {
                if (Radio)
                {
                    e.Graphics.FillEllipse(Brushes.White, box);
                    e.Graphics.DrawEllipse(pen, box);
                    if (Checked)
                    {
                        // Shrinks the 12 px circle by 3 px on each side, leaving a 6 px red dot in
                        // the middle.
                        box.Inflate(-3, -3);
                        e.Graphics.FillEllipse(brush, box);
                    }
                }
                else
                {
                    e.Graphics.FillRectangle(Brushes.White, box);
                    e.Graphics.DrawRectangle(pen, box);
                    if (Checked)
                    {
                        using (Pen tick = new Pen(red, 2))
                        {
                            // The tick is a two-segment line whose points are measured from the
                            // box top, so it moves with the vertical centering.
                            e.Graphics.DrawLines(tick, new Point[] { new Point(3, box.Top + 6), new Point(6, box.Top + 9), new Point(11, box.Top + 3) });
                        }
                    }
                }
            }
            // The text starts at x 18, to the right of the 12 px box and its margin, and wraps
            // within the remaining width.
            Rectangle text = new Rectangle(18, 0, Width - 18, Height);
            TextRenderer.DrawText(e.Graphics, Text, Font, text, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
    }
}
