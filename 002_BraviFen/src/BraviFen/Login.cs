/*
 * Login window. LoginControl raises Connect and Ok. Connect copies the entered address, user and
 * password into the shared Program.service and authenticates, restoring the previous values if
 * that fails. Ok either passes the user to the main window and closes as a dialog, or, at startup
 * with no main window, opens the main window and closes itself.
 */
using System.Windows.Forms;

namespace BraviFen
{
    /// <summary>
    /// Anmeldung bei BelsaRel: beim Start vor dem Hauptfenster, oder erneut aus dem Hauptfenster
    /// </summary>
    public class Login : Form
    {
        internal static bool enableLogging = false;

        private MainForm main;
        private LoginControl loginControl = new LoginControl();

        public Login(MainForm main)
        {
            this.main = main;
            this.Text = "BelsaRel";
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            // Only the startup login, which has no main window, appears in the taskbar.
            this.ShowInTaskbar = main == null;
            this.ClientSize = loginControl.Size;
            loginControl.Dock = DockStyle.Fill;
            this.Controls.Add(loginControl);
            loginControl.Connect += Connect;
            loginControl.Ok += Ok;
        }

        /// <summary>
        /// Rahmen, wenn aus dem Hauptfenster geöffnet
        /// </summary>
        public bool ShowBorder
        {
            set { this.FormBorderStyle = value ? FormBorderStyle.FixedSingle : FormBorderStyle.None; }
        }

        private bool Connect()
        {
            string url = Program.service.Url, user = Program.service.User, pw = Program.service.Pw;
            Program.service.Url = loginControl.Url;
            Program.service.User = loginControl.User;
            Program.service.Pw = loginControl.Pw;
            bool ok = false;
            try
            {
                // The assignment records the result before finally runs. If Auth throws, ok stays
                // false and the old values are restored while the exception passes on.
                return ok = Program.service.Auth(this);
            }
            finally
            {
                // gescheitert: die laufende Sitzung behält ihre Anmeldung
                if (!ok)
                {
                    Program.service.Url = url;
                    Program.service.User = user;
                    Program.service.Pw = pw;
                }
            }
        }

        private void Ok()
        {
            if (main != null)
            {
                main.SetUser(Program.service.User);
                this.DialogResult = DialogResult.OK;
                return;
            }
            Program.Open();
            Close();
        }

        /// <summary>
        /// Zeigt das Fenster, wenn die automatische Anmeldung scheitert
        /// </summary>
        internal void SetVisible()
        {
            this.Visible = true;
            Activate();
        }
    }
}
