/*
 * Borderless, always-on-top popup for help text. ShowInfo sizes the form to the text wrapped at
 * 300 pixels and places it just right of the given screen point, vertically centred on it, then
 * activates it. Because it hides on deactivation or on a click on the text, it closes as soon as
 * focus moves elsewhere.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BraviFen
{
    /// <summary>
    /// Hilfetext neben einer Info-Schaltfläche; ein Klick oder ein anderes Fenster schließt ihn
    /// </summary>
    public class Info : Form
    {
        private Label label = new Label();

        public Info()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.StartPosition = FormStartPosition.Manual;
            this.BackColor = Color.FromArgb(255, 255, 225);
            this.Padding = new Padding(1);
            label.Dock = DockStyle.Fill;
            label.Padding = new Padding(6);
            label.BackColor = this.BackColor;
            label.Click += (s, e) => Hide();
            this.Controls.Add(label);
            this.Deactivate += (s, e) => Hide();
        }

        public void ShowInfo(string text, Point screen)
        {
            label.Text = text;
            Size size = TextRenderer.MeasureText(text, label.Font, new Size(300, 0), TextFormatFlags.WordBreak);
            // The 14 extra pixels are the label's 6-pixel padding on each side plus the form's
            // 1-pixel padding on each side.
            this.ClientSize = new Size(size.Width + 14, size.Height + 14);
            this.Location = new Point(screen.X + 4, screen.Y - this.Height / 2);
            Show();
            Activate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
        }
    }
}
