/*
 * Dialog for the address filter settings. A check box turns filtering on, and two radio buttons
 * choose between dropping the first line and removing listed texts, typed one per line.
 * EnableControls keeps the options greyed out while filtering is off, and the text box greyed out
 * unless the texts option is chosen. It runs at construction and whenever either control changes.
 * The caller sets and reads the settings through Filter, Line and Texts around ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BraviFen
{
    /// <summary>
    /// Adressfilter: erste Zeile weglassen oder Texte aus jeder Adresse entfernen
    /// </summary>
    public class Filters : Form
    {
        private CheckBox checkBoxFilter = new CheckBox();
        private RadioButton radioLine = new RadioButton();
        private RadioButton radioTexts = new RadioButton();
        private TextBox textBoxTexts = new TextBox();

        public Filters()
        {
            this.Text = "Address filter";
            this.ClientSize = new Size(380, 270);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            checkBoxFilter.Text = "Filter the addresses";
            checkBoxFilter.SetBounds(12, 12, 350, 20);
            radioLine.Text = "Leave out the first line (the sender's line)";
            radioLine.SetBounds(30, 38, 330, 20);
            radioTexts.Text = "Remove these texts (one a line):";
            radioTexts.SetBounds(30, 62, 330, 20);
            // Texts is the default choice. radioLine needs no handler of its own, because checking
            // it also unchecks radioTexts, which fires the handler below.
            radioTexts.Checked = true;
            textBoxTexts.Multiline = textBoxTexts.AcceptsReturn = true;
            textBoxTexts.ScrollBars = ScrollBars.Vertical;
            textBoxTexts.SetBounds(48, 86, 320, 140);
            checkBoxFilter.CheckedChanged += (s, e) => EnableControls();
            radioTexts.CheckedChanged += (s, e) => EnableControls();
            Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Name = "buttonOk" };
            Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.SetBounds(196, 236, 80, 23);
            cancel.SetBounds(288, 236, 80, 23);
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            this.Controls.AddRange(new Control[] { checkBoxFilter, radioLine, radioTexts, textBoxTexts, ok, cancel });
            EnableControls();
        }

        private void EnableControls()
        {
            // The radio buttons keep their checked state while disabled, so turning filtering back
            // on restores the earlier choice.
            radioLine.Enabled = radioTexts.Enabled = checkBoxFilter.Checked;
            textBoxTexts.Enabled = checkBoxFilter.Checked && radioTexts.Checked;
        }

        public bool Filter
        {
            get { return checkBoxFilter.Checked; }
            set { checkBoxFilter.Checked = value; }
        }

        public bool Line
        {
            get { return radioLine.Checked; }
            // Setting false checks radioTexts instead, so one of the two options is always the
            // chosen one.
            set { radioLine.Checked = value; radioTexts.Checked = !value; }
        }

        public string[] Texts
        {
            // Blank lines are dropped, so "Mr\r\n\r\nc/o\n" yields "Mr" and "c/o". Spaces within a
            // line are kept as typed.
            get { return textBoxTexts.Text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries); }
            // Lines are joined with the platform newline, so writing and then reading keeps the
            // non-empty lines.
            set { textBoxTexts.Text = string.Join(Environment.NewLine, value); }
        }
    }
}
