/*
 * A dialog, built in code, where the user chooses between the system proxy and a proxy of their
 * own. The two radio buttons share the form as their container, so checking one clears the other.
 * The address, port, user, password and bypass fields are enabled only while the own-proxy button
 * is checked. The public properties read and write the controls directly, so a caller fills them
 * before ShowDialog and reads them back after OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WebService.SampleClient
{
    /// <summary>
    /// Proxy für die Verbindung zu BelsaRel: der des Systems oder ein eigener
    /// </summary>
    public class ProxySettingsForm : Form
    {
        private RadioButton radioDefault = new RadioButton();
        private RadioButton radioOwn = new RadioButton();
        private TextBox textBoxAddress = new TextBox();
        private TextBox textBoxPort = new TextBox();
        private TextBox textBoxUser = new TextBox();
        private TextBox textBoxPassword = new TextBox();
        private CheckBox checkBoxBypass = new CheckBox();

        public ProxySettingsForm()
        {
            this.Text = "Proxy";
            this.ClientSize = new Size(360, 230);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            // The chained assignment sets all three to false.
            this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            radioDefault.Text = "Use the system's proxy";
            radioDefault.SetBounds(12, 12, 330, 20);
            radioOwn.Text = "Use this proxy:";
            radioOwn.SetBounds(12, 36, 330, 20);
            AddField("Address:", textBoxAddress, 62);
            AddField("Port:", textBoxPort, 88);
            AddField("User:", textBoxUser, 114);
            AddField("Password:", textBoxPassword, 140);
            // Masks the password as it is typed; ProxyPassword still returns the plain text.
            textBoxPassword.PasswordChar = '*';
            checkBoxBypass.Text = "No proxy for local addresses";
            checkBoxBypass.SetBounds(30, 166, 310, 20);
            // Only radioOwn is watched: a change to either radio button also changes radioOwn, so
            // this keeps the fields in step.
            radioOwn.CheckedChanged += (s, e) => EnableControls();
            // With DialogResult set, a click closes a modal dialog and returns that result without
            // any handler.
            Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Name = "buttonOk" };
            Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.SetBounds(176, 196, 80, 23);
            cancel.SetBounds(268, 196, 80, 23);
            this.AcceptButton = ok;
            this.CancelButton = cancel;
            // The labels and text boxes were already added inside AddField.
            this.Controls.AddRange(new Control[] { radioDefault, radioOwn, checkBoxBypass, ok, cancel });
            // radioOwn starts unchecked, so no CheckedChanged fires here, and EnableControls has
            // to be called directly to disable the fields.
            radioDefault.Checked = true;
            EnableControls();
        }

        /// <summary>
        /// Adds the label at x 30, 3 px below the box top so the texts line up; the box name comes
        /// from the label, so "Address:" gives "textBoxAddress".
        /// </summary>
        private void AddField(string label, TextBox box, int y)
        {
            this.Controls.Add(new Label() { Text = label, Left = 30, Top = y + 3, Width = 80 });
            box.SetBounds(114, y, 230, 20);
            box.Name = "textBox" + label.TrimEnd(':');
            this.Controls.Add(box);
        }

        private void EnableControls()
        {
            // A chained assignment: all five controls follow radioOwn.Checked.
            textBoxAddress.Enabled = textBoxPort.Enabled = textBoxUser.Enabled = textBoxPassword.Enabled = checkBoxBypass.Enabled = radioOwn.Checked;
        }

        public string ProxyAddress
        {
            get { return textBoxAddress.Text; }
            set { textBoxAddress.Text = value; }
        }

        /// <summary>
        /// The port is passed as raw text, with no check that it is a number.
        /// </summary>
        public string ProxyPort
        {
            get { return textBoxPort.Text; }
            set { textBoxPort.Text = value; }
        }

        public string ProxyUserName
        {
            get { return textBoxUser.Text; }
            set { textBoxUser.Text = value; }
        }

        public string ProxyPassword
        {
            get { return textBoxPassword.Text; }
            set { textBoxPassword.Text = value; }
        }

        public bool ProxyBypass
        {
            get { return checkBoxBypass.Checked; }
            set { checkBoxBypass.Checked = value; }
        }

        public bool ProxyDefault
        {
            get { return radioDefault.Checked; }
            // Sets both buttons rather than relying on the grouping, so false always checks the
            // own-proxy button.
            set { radioDefault.Checked = value; radioOwn.Checked = !value; }
        }
    }
}
