/*
 * Builds an About window in code, with the given icon at 64 pixels, a label with the name, the
 * running assembly's version and both URLs, and an OK button. The window is shown modal or
 * modeless as asked, and disposes itself and its bitmap when it closes.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace AutoUpdate
{
    /// <summary>
    /// Info über das Programm: Symbol, Version und Web-Adressen
    /// </summary>
    public class Updater
    {
        public void ShowAbout(bool update, Icon icon, string vendorUrl, string productUrl, bool modal)
        {
            Form f = new Form();
            f.Text = "About BraviFen";
            f.ClientSize = new Size(340, 150);
            f.FormBorderStyle = FormBorderStyle.FixedDialog;
            f.MinimizeBox = f.MaximizeBox = f.ShowInTaskbar = false;
            f.StartPosition = FormStartPosition.CenterScreen;
            Bitmap image = icon.ToBitmap();
            PictureBox picture = new PictureBox() { Image = image, SizeMode = PictureBoxSizeMode.Zoom };
            picture.SetBounds(12, 12, 64, 64);
            Label text = new Label();
            text.Text = "BraviFen\r\nVersion " + Assembly.GetExecutingAssembly().GetName().Version + "\r\n\r\n" + productUrl + "\r\n" + vendorUrl;
            text.SetBounds(90, 12, 240, 90);
            text.Name = "labelAbout";
            Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(248, 114, 80, 23);
            // Enter and Escape both act on the OK button.
            f.AcceptButton = f.CancelButton = ok;
            f.Controls.AddRange(new Control[] { picture, text, ok });
            // A form shown with ShowDialog is only hidden when it closes, so this handler disposes
            // it in both modes, and the Disposed handler then frees the bitmap made from the icon.
            f.FormClosed += (s, e) => f.Dispose();
            f.Disposed += (s, e) => image.Dispose();
            if (modal)
            {
                f.ShowDialog();
            }
            else
            {
                f.Show();
            }
        }
    }
}
