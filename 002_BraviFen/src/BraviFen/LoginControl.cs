/*
 * Runs the login panel: the constructor restores saved credentials, checkbox states and proxy
 * settings from a per-user registry key, decrypting passwords with Crypting. During program start
 * with auto-connect on, it schedules a one-shot timer that connects automatically. RiseConnect
 * calls the host's Connect handler and, when that returns true, writes everything back through
 * Save(true) and raises Ok. Proxy values live in the public properties, are edited through
 * ProxySettingsForm, and are saved on every Save call; user name and password are written only
 * when Save gets all set to true. The mouse overrides let the user drag the parent form by the
 * control's background.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Microsoft.Win32;
using System.Configuration;


namespace BraviFen
{
    /// <summary>
    /// Login Control
    /// </summary>
    public partial class LoginControl : UserControl
    {
        Crypting cr = new Crypting();

        /// <summary>
        /// These defaults hold until the constructor reads the registry, and they are restored
        /// there whenever proxy-default is yes.
        /// </summary>
        public string ProxyAddress { get; set; } = "";

        public string ProxyPort { get; set; } = "";

        public bool ProxyDefault { get; set; } = true;

        public string ProxyUserName { get; set; } = "";

        public string ProxyPassword { get; set; } = "";

        public bool ProxyBypass { get; set; } = true;

        /// <summary>
        /// Delegate for the connect event
        /// </summary>
        public delegate bool ConnectDelegate();

        /// <summary>
        /// Delegate for the status event
        /// </summary>
        public delegate void StatusDelegate();

        /// <summary>
        /// Event for Save Data and Connect
        /// </summary>
        public event ConnectDelegate Connect = null;

        /// <summary>
        /// Event for succsessfull login
        /// </summary>
        public event StatusDelegate Ok = null;

        /// <summary>
        /// Login Control constructor
        /// </summary>
        public LoginControl()
        {
            // Must run first, because the rest of the constructor sets values on the controls it
            // creates.
            InitializeComponent();

            // In the designer the registry read and the auto-connect timer are skipped.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;

            // CreateSubKey opens the key or creates it, so on a first run every GetValue falls
            // back to its default: Save, Auto and Proxy all end up checked, with empty user and
            // password.
            using (Microsoft.Win32.RegistryKey rk =
              Registry.CurrentUser.CreateSubKey(@"Software\GalviVel\BelsaRel"))
            {
                // Only the exact string "yes" counts as on; any other stored value means off.
                redCheckBoxSave.Checked = rk.GetValue("save-credentials", "yes").ToString() == "yes";
                if (redCheckBoxSave.Checked)
                {
                    inputControlUser.Text =
                      rk.GetValue("user", "").ToString();
                    // A blank or undecryptable stored value gives an empty password field, because
                    // Decrypt returns an empty string in both cases.
                    inputControlPw.Text =
                      Crypting.Decrypt(rk.GetValue("password", "").ToString());
                }
                // Auto-connect and proxy use both require Save; with Save off they stay unchecked
                // whatever the registry holds.
                redCheckBoxAuto.Checked = redCheckBoxSave.Checked &&
                  rk.GetValue("auto-connect", "yes").ToString() == "yes";
                // Keeps the same rule as checkBoxSave_CheckedChanged: Auto is only editable while
                // Save is checked.
                redCheckBoxAuto.Enabled = redCheckBoxSave.Checked;

                redCheckBoxProxy.Checked = redCheckBoxSave.Checked &&
                  rk.GetValue("use-proxy", "yes").ToString() == "yes";
                ProxyDefault =
                  rk.GetValue("proxy-default", "yes").ToString() == "yes";
                // When proxy-default is yes, the stored address, port and credentials are ignored
                // here, though Save still writes the current property values.
                if (!ProxyDefault)
                {
                    ProxyAddress =
                      rk.GetValue("proxy-address", "").ToString();
                    ProxyPort =
                      rk.GetValue("proxy-port", "").ToString();
                    ProxyUserName =
                      rk.GetValue("proxy-user", "").ToString();
                    ProxyPassword =
                      Crypting.Decrypt(rk.GetValue("proxy-password", "").ToString());
                    ProxyBypass =
                      rk.GetValue("proxy-bypass", "yes").ToString() == "yes";
                }
                else
                {
                    ProxyAddress = "";
                    ProxyPort = "";
                    ProxyUserName = "";
                    ProxyPassword = "";
                    ProxyBypass = true;
                }
                inputControlUser.Focus();
            }

            if (Program.starting)
            {
                if (redCheckBoxAuto.Checked)
                {
                    // A Windows Forms timer ticks through the message loop, so RiseConnect runs at
                    // least 500 ms later and only after construction has finished; t_Tick makes it
                    // fire once.
                    System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
                    t.Interval = 500;
                    t.Tick += t_Tick;
                    t.Start();
                }
            }
        }

        /// <summary>
        /// Last cursor position in screen coordinates, used as the reference for the next drag
        /// step.
        /// </summary>
        Point crt = new Point(0, 0);

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Screen coordinates are used so that moving the form under the cursor does not
            // distort the delta.
            crt = Cursor.Position;
            mouseDown = true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            mouseDown = false;
        }

        bool mouseDown = false;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (mouseDown)
            {
                // Example: with the form at (100,100), crt at (300,300) and the cursor now at
                // (310,305), the form moves to (110,105); crt is then updated, so the next move
                // applies only the new delta.
                ParentForm.Location = new Point(ParentForm.Location.X + Cursor.Position.X - crt.X,
                                                ParentForm.Location.Y + Cursor.Position.Y - crt.Y);
                crt = Cursor.Position;
            }
        }

        /// <summary>
        /// Crop control depending on auto-login argument
        /// </summary>
        /// <param name="height">Height of the control</param>
        public void Crop(int height)
        {
            // The height changes only on program start with auto-connect checked; otherwise the
            // size is left as it is.
            if (Program.starting)
            {
                if (redCheckBoxAuto.Checked)
                {
                    this.Size = new System.Drawing.Size(Size.Width, height);
                }
            }
        }

        /// <summary>
        /// Save settings
        /// </summary>
        public void Save(bool all)
        {
            using (Microsoft.Win32.RegistryKey rk =
              Registry.CurrentUser.CreateSubKey(@"Software\GalviVel\BelsaRel"))
            {
                // Checkbox states and all proxy values are written on every call, whatever all is.
                rk.SetValue("save-credentials", redCheckBoxSave.Checked ? "yes" : "no");
                rk.SetValue("auto-connect", redCheckBoxAuto.Checked ? "yes" : "no");

                rk.SetValue("use-proxy", redCheckBoxProxy.Checked ? "yes" : "no");
                rk.SetValue("proxy-address", ProxyAddress);
                rk.SetValue("proxy-port", ProxyPort);
                rk.SetValue("proxy-default", ProxyDefault ? "yes" : "no");
                rk.SetValue("proxy-user", ProxyUserName);
                // Even an empty proxy password is stored as a non-empty Base64 string, because
                // encryption always emits at least one padding block; reading it back gives an
                // empty string again.
                rk.SetValue("proxy-password", Crypting.Crypt(ProxyPassword));
                rk.SetValue("proxy-bypass", ProxyBypass ? "yes" : "no");

                // With all false the stored user and password stay untouched; with all true and
                // Save unchecked, both are blanked.
                if (all)
                {
                    rk.SetValue("user", redCheckBoxSave.Checked ? inputControlUser.Text : "");
                    rk.SetValue("password", redCheckBoxSave.Checked ? Crypting.Crypt(inputControlPw.Text) : "");
                }
            }
        }

        /// <summary>
        /// Return Url
        /// </summary>
        public string Url
        {
            // ConfigurationManager returns null when no "url" entry exists.
            get { return ConfigurationManager.AppSettings["url"]; }
        }

        /// <summary>
        /// User (Benutzernam)
        /// </summary>
        public string User
        {
            get { return inputControlUser.Text; }
        }

        /// <summary>
        /// Password
        /// </summary>
        public string Pw
        {
            get { return inputControlPw.Text; }
        }

        /// <summary>
        /// Auto-login timer: stops itself and connects
        /// </summary>
        private void t_Tick(object sender, EventArgs e)
        {
            System.Windows.Forms.Timer t = sender as System.Windows.Forms.Timer;
            // The timer is stopped and disposed before connecting, so it fires only once.
            t.Stop();
            t.Dispose();

            RiseConnect();
        }

        /// <summary>
        /// Hide the login button
        /// </summary>
        public void HideButtons()
        {
            roundButtonLogin.Visible = false;
        }

        /// <summary>
        /// Connect and save data on success
        /// </summary>
        public void RiseConnect()
        {
            // Every path that is not a full success falls through to the check at the end: no
            // Connect handler, Connect returning false, an exception, or no Ok handler after
            // success.
            if (Connect != null)
            {
                try
                {
                    if (Connect())
                    {
                        Save(true);

                        if (Ok != null)
                        {
                            Ok();
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from Connect, Save or Ok are not rethrown; their message is shown
                    // and the method continues.
                    Program.MessageBox(ex.Message, Program.messageBoxIcon.error, false, false);
                }
            }

            // Requires ParentForm to be a Login, since the "as" cast otherwise yields null; after
            // a failed auto-connect the hidden window becomes visible so the user can act.
            if (redCheckBoxAuto.Checked)
                ((ParentForm as Login)).SetVisible();
        }
    #region Event Handlers for Controls and Toolstrip Buttons

        /// <summary>
        /// [. Trigger auto login checkbox enabled property]
        /// </summary>
        private void checkBoxSave_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking Save also clears Auto, so auto-connect can never stay on without saved
            // credentials.
            if (redCheckBoxSave.Checked)
            {
                redCheckBoxAuto.Enabled = true;
            }
            else
            {
                redCheckBoxAuto.Enabled = false;
                redCheckBoxAuto.Checked = false;
            }
        }

        /// <summary>
        /// [. Open the sign-up page in web browser]
        /// </summary>
        private void label1_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.postal-portal.example/anmelden");
        }

        /// <summary>
        /// [. Open the password page in web browser]
        /// </summary>
        private void label4_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.postal-portal.example/passwort");
        }

        /// <summary>
        /// [. Close Login window]
        /// </summary>
        private void roundButtonCancel_Click(object sender, EventArgs e)
        {
            // For a modal dialog, setting DialogResult closes it and makes ShowDialog return
            // Cancel; a non-modal form is closed directly and Program.loginFinished is set.
            if (ParentForm.Modal)
                ParentForm.DialogResult = DialogResult.Cancel;
            else
            {
                ParentForm.Close();
                Program.loginFinished = true;
            }
        }

        /// <summary>
        /// [. Connect to service]
        /// </summary>
        private void roundButtonLogin_Click(object sender, EventArgs e)
        {
            // Saving before connecting keeps the entered values even when Connect fails; on
            // success RiseConnect saves again.
            Save(true);

            RiseConnect();
        }

        /// <summary>
        /// [X. Close Login window]
        /// </summary>
        private void closeButton1_Click(object sender, EventArgs e)
        {
            // Same handling as roundButtonCancel_Click.
            if (ParentForm.Modal)
                ParentForm.DialogResult = DialogResult.Cancel;
            else
            {
                ParentForm.Close();
                Program.loginFinished = true;
            }
        }

        private void buttonProxy_Click(object sender, EventArgs e)
        {
            using (WebService.SampleClient.ProxySettingsForm psf = new WebService.SampleClient.ProxySettingsForm())
            {
                // The dialog works on copies; the properties change only when it returns OK, and
                // the new values reach the registry only on the next Save.
                psf.ProxyAddress = ProxyAddress;
                psf.ProxyPort = ProxyPort;
                psf.ProxyBypass = ProxyBypass;
                psf.ProxyDefault = ProxyDefault;
                psf.ProxyPassword = ProxyPassword;
                psf.ProxyUserName = ProxyUserName;
                if (psf.ShowDialog() == DialogResult.OK)
                {
                    ProxyAddress = psf.ProxyAddress;
                    ProxyPort = psf.ProxyPort;
                    ProxyBypass = psf.ProxyBypass;
                    ProxyDefault = psf.ProxyDefault;
                    ProxyPassword = psf.ProxyPassword;
                    ProxyUserName = psf.ProxyUserName;
                }
            }
        }

        private void redCheckBoxProxy_CheckedChanged(object sender, EventArgs e)
        {
            // The proxy settings button is usable only while use-proxy is checked.
            buttonProxy.Enabled = redCheckBoxProxy.Checked;
        }

        #endregion Event Handlers for Controls and Toolstrip Buttons
    }
}
