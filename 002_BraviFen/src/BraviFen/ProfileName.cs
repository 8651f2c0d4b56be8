/*
 * Dialog asking for a profile name when creating, copying or renaming a profile, starting with the
 * given name in the box. OK validates the trimmed name: on failure it shows an error through
 * Program.MessageBox and keeps the dialog open, otherwise it closes with DialogResult.OK so the
 * caller can read NewName. The duplicate check runs only when the caller passes unique.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BraviFen
{
    /// <summary>
    /// Name eines neuen, kopierten oder umbenannten Profils
    /// </summary>
    public class ProfileName : Form
    {
        private TextBox textBoxName = new TextBox();
        private string[] profiles;
        private bool unique;

        public ProfileName(string title, string[] profiles, string name, bool unique)
        {
            this.profiles = profiles;
            this.unique = unique;
            this.Text = title;
            this.ClientSize = new Size(340, 80);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            textBoxName.Text = name;
            textBoxName.SetBounds(12, 12, 316, 20);
            Button ok = new Button() { Text = "OK", Name = "buttonOk" };
            // Only Cancel closes the dialog by itself. OK has no DialogResult, so a refused name
            // leaves the dialog open.
            Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.SetBounds(156, 46, 80, 23);
            cancel.SetBounds(248, 46, 80, 23);
            ok.Click += buttonOk_Click;
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            this.Controls.AddRange(new Control[] { textBoxName, ok, cancel });
        }

        public string NewName
        {
            get { return textBoxName.Text.Trim(); }
        }

        /// <summary>
        /// Der Name wird Dateiname: nicht leer, ohne ungültige Zeichen, nicht schon vergeben
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            string n = NewName;
            // Refuses an empty name, one starting with "<", or one containing a character not
            // allowed in a file name. Both "a/b" and "<new>" fail.
            if (n.Length == 0 || n.StartsWith("<") || n.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || n.IndexOf('\\') >= 0)
            {
                Program.MessageBox("Please enter a valid name for the profile.", Program.messageBoxIcon.error);
                return;
            }
            // Case is ignored, so "Home" clashes with an existing "home".
            if (unique && Array.Exists(profiles, p => p.ToLower() == n.ToLower()))
            {
                Program.MessageBox("A profile with this name exists already.", Program.messageBoxIcon.error);
                return;
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
