/*
 * Exercises the Login form against the service. The tests cover an unreachable address, a wrong
 * password, a successful login that creates Program.mainForm, automatic login from stored
 * credentials, and logging in again from an open main window. Dialogs and messages are answered
 * through the Ui helpers, and results are read from Program's static state and the window's
 * labels.
 */
using Microsoft.Win32;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tests;
using Xunit;

namespace BraviFen.Tests
{
    // The login against the service stand-in, and the proxy the service calls go through
    public class LoginTests : App
    {
        [Fact]
        public void WrongPasswordShowsServiceErrorThenLoginOpensMainWindow()
        {
            string pdf = Pdf("one.pdf", new[] { "Max Mustermann", "Musterstr. 1", "12345 Berlin" });
            Ui.Run(() =>
            {
                Program.SetFiles(new[] { pdf });
                Login login = new Login(null);
                login.Show();
                // the service cannot be reached: only why is shown, and the login stays
                string url = Url().Value;
                Url().Value = "http://127.0.0.1:9/BelsaRel/";
                LogIn(login, "demo", "demo");
                Url().Value = url;
                Assert.Single(Ui.Messages());
                Assert.Equal(Cursors.Default, login.Cursor);
                // A wrong password shows the service's error text and creates no main form.
                LogIn(login, "demo", "wrong");
                Assert.Equal(new[] { "Benutzername oder Passwort falsch / wrong user name or password" }, Ui.Messages());
                Assert.Null(Program.mainForm);
                Assert.True(login.Visible);
                LogIn(login, "demo", "demo");
                main = Program.mainForm;
                main.Show();
                // Pumps messages so the new window can fill its user, balance and group fields.
                Ui.Pump(300);
                Assert.Equal("demo", Get<Label>("labelUser").Text);
                Assert.Matches(new Regex(@"^-?\d+\.\d\d €$"), Get<Label>("labelBal").Text);
                Assert.Equal(new[] { "<none>", "Buchhaltung", "Vertrieb" },
                    Ui.Get<ComboBox>(Settings, "comboBoxGroup").Items.Cast<object>().Select(o => o.ToString()));
            });
        }

        [Fact]
        public void SavedCredentialsConnectAutomatically()
        {
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Key))
            {
                // Stores the settings Login reads: credentials saved, auto-connect on, and the
                // password in its Crypting.Crypt form.
                k.SetValue("save-credentials", "yes");
                k.SetValue("auto-connect", "yes");
                k.SetValue("user", "demo");
                k.SetValue("password", Crypting.Crypt("demo"));
            }
            Ui.Run(() =>
            {
                // Program state is set as at start-up, so the login can go on to the main window
                // by itself.
                Program.starting = true;
                Program.mainForm = null;
                Program.SetFiles(new string[0]);
                Login login = new Login(null);
                login.Show();
                // Waits for at most 50 pumps of 100 for the main form. The login form is disposed
                // once that form has opened.
                for (int i = 0; i < 50 && Program.mainForm == null; i++)
                    Ui.Pump(100);
                main = Program.mainForm;
                Assert.NotNull(main);
                Assert.True(login.IsDisposed);
            });
        }

        [Fact]
        public void LoggingInAgainFromMainWindowShowsUser()
        {
            string pdf = Pdf("one.pdf", new[] { "Max Mustermann", "Musterstr. 1", "12345 Berlin" });
            Ui.Run(() =>
            {
                Start(pdf);
                // The label is cleared so that the later check shows the new login wrote it again.
                Get<Label>("labelUser").Text = "";
                // a wrong password, then Cancel: the session goes on with its own login
                OnLogin(f =>
                {
                    LogIn(f, "demo", "wrong");
                    Ui.Click(Ui.Get<LoginControl>(f, "loginControl"), "roundButtonCancel");
                });
                Assert.Equal(new[] { "Benutzername oder Passwort falsch / wrong user name or password" }, Ui.Messages());
                // After the cancelled login the old session still works: a colour change prices
                // the row with no message.
                Ui.Click(Settings, "checkBoxColor");
                Assert.Empty(Ui.Messages());
                Assert.Matches(new Regex(@"^\d+\.\d\d € / "), (string)Grid.Rows[0].Cells[7].Tag);
                OnLogin(f => LogIn(f, "demo", "demo"));
                Assert.Equal("demo", Get<Label>("labelUser").Text);
                // The same main form stays; no new one is made.
                Assert.Same(main, Program.mainForm);
            });
        }

        void OnLogin(System.Action<Login> answer)
        {
            // Claims the next Login form and queues the answer, so it runs once the form is
            // showing; pictureBox4_Click on main opens it.
            Ui.OnDialog(f =>
            {
                if (!(f is Login))
                    return false;
                f.BeginInvoke((MethodInvoker)(() => answer((Login)f)));
                return true;
            });
            Ui.Call(main, "pictureBox4_Click", main, System.EventArgs.Empty);
        }
    }
}
