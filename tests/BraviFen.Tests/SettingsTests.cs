/*
 * Integration tests of the settings side of the program, each driving the real forms inside Ui.Run
 * and answering dialogs through Ui.OnDialog and message boxes through Ui.OnMessage. The proxy test
 * puts a local TcpListener between the login and the service and checks the request it receives.
 * The profile tests write .prf files into a shared folder under a random name prefix, and Dispose
 * deletes them. The remaining tests check that the About box, a help button and the window
 * geometry behave as expected.
 */
using Microsoft.Win32;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tests;
using WebService.SampleClient;
using Xunit;

namespace BraviFen.Tests
{
    // The proxy, the profiles, the About box, the help texts and the window's place
    public class SettingsTests : App
    {
        /// <summary>
        /// Profile files are read and written in this folder, so the tests check their results
        /// directly on disk.
        /// </summary>
        readonly string profiles = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BelsaRel");
        /// <summary>
        /// The eight hex digits from a fresh Guid give each test instance its own profile names, so
        /// Dispose deletes only files this instance made.
        /// </summary>
        readonly string name = "test-" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Runs the base cleanup first, then deletes every .prf whose name starts with the prefix,
        /// which covers name, name(1), name-renamed and name-new.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            foreach (string p in Directory.GetFiles(profiles, name + "*.prf"))
                File.Delete(p);
        }

        // the next profile name dialog is answered with this name
        static void AnswerName(string profile)
        {
            // The handler returns false for any form other than ProfileName and leaves it
            // untouched. A null profile keeps the name the dialog suggests, which Copy relies on.
            Ui.OnDialog(f =>
            {
                if (!(f is ProfileName))
                    return false;
                if (profile != null)
                    Ui.Get<TextBox>(f, "textBoxName").Text = profile;
                // The click is queued with BeginInvoke so that it runs once the dialog's own
                // message loop is processing, and the dialog closes with its accept result.
                f.BeginInvoke((MethodInvoker)(() => ((Button)f.AcceptButton).PerformClick()));
                return true;
            });
        }

        ComboBox Profiles
        {
            get { return Ui.Get<ComboBox>(Settings, "comboBoxProfiles"); }
        }

        [Fact]
        public void ProxySettingsAreUsedByServiceCalls()
        {
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint
            // when the dialog is filled in.
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            // the proxy notes the request and answers with a service error
            Task<string> request = Task.Run(() =>
            {
                using (TcpClient client = proxy.AcceptTcpClient())
                {
                    NetworkStream s = client.GetStream();
                    string head = "";
                    // Reads one byte at a time until the blank line that ends the HTTP header, so
                    // the whole header and nothing of the body is collected.
                    while (!head.EndsWith("\r\n\r\n"))
                        head += (char)s.ReadByte();
                    // "content-length:" is 15 characters, so Substring(15) leaves the number; the
                    // body is then read and discarded so the client's send completes before the
                    // answer.
                    int length = int.Parse(head.Split('\n').First(l => l.ToLower().StartsWith("content-length:")).Substring(15).Trim());
                    for (int i = 0; i < length; i++)
                        s.ReadByte();
                    // A 200 reply whose XML carries an Error element, so the login reports that
                    // text instead of opening the main form.
                    byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><BelsaRel><Error>from the proxy</Error></BelsaRel>");
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\nConnection: close\r\nContent-Length: " + body.Length + "\r\n\r\n");
                    s.Write(answer, 0, answer.Length);
                    s.Write(body, 0, body.Length);
                    return head;
                }
            });
            // Mono never sends requests for this machine through a proxy: the service gets a name here
            System.Configuration.KeyValueConfigurationElement url = Url();
            string service = url.Value;
            // The original value is restored in finally, even if the UI part fails.
            url.Value = "http://belsarel.example/BelsaRel/";
            try
            {
                Ui.Run(() =>
                {
                    Program.SetFiles(new string[0]);
                    Login login = new Login(null);
                    login.Show();
                    LoginControl c = Ui.Get<LoginControl>(login, "loginControl");
                    // Checking the proxy box before clicking buttonProxy enables the proxy; the
                    // handler below then fills the dialog with the listener's address and port.
                    Ui.Get<RedCheckBox>(c, "redCheckBoxProxy").Checked = true;
                    Ui.OnDialog(f =>
                    {
                        ProxySettingsForm p = f as ProxySettingsForm;
                        if (p == null)
                            return false;
                        p.ProxyDefault = false;
                        p.ProxyAddress = "127.0.0.1";
                        p.ProxyPort = ((IPEndPoint)proxy.LocalEndpoint).Port.ToString();
                        p.ProxyBypass = false;
                        f.BeginInvoke((MethodInvoker)(() => ((Button)f.AcceptButton).PerformClick()));
                        return true;
                    });
                    Ui.Click(c, "buttonProxy");
                    LogIn(login, "demo", "demo");
                    // The only message shown is the proxy's error text, which proves that the
                    // service call went through the listener.
                    Assert.Equal(new[] { "from the proxy" }, Ui.Messages());
                    Assert.Null(Program.mainForm);
                });
            }
            finally
            {
                proxy.Stop();
                url.Value = service;
            }
            // When the request goes to a proxy, the request line carries the absolute URL instead
            // of just the path, which shows the proxy was used.
            Assert.StartsWith("POST http://belsarel.example/BelsaRel/ HTTP/1.1", request.Result);
            // Accepting the dialog with ProxyDefault false stores "no" under proxy-default in the
            // program's registry key.
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Key))
                Assert.Equal("no", k.GetValue("proxy-default"));
        }

        [Fact]
        public void ProfilesAreMadeSavedCopiedRenamedAndDeleted()
        {
            // Seeds the stored profile value before Start so the run begins from a minimal
            // profile.
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Key))
                k.SetValue("profile", "<belsarel />");
            Ui.Run(() =>
            {
                Start();
                AnswerName(name);
                Ui.Click(Settings, "buttonNewProfile");
                Assert.Equal(name, Profiles.Text);
                Assert.True(File.Exists(Path.Combine(profiles, name + ".prf")));
                Ui.Get<RedCheckBox>(Settings, "checkBoxDuplex").Checked = true;
                Ui.Click(Settings, "buttonSaveProfile");
                Assert.Contains("duplex=\"yes\"", File.ReadAllText(Path.Combine(profiles, name + ".prf")));
                AnswerName(null);
                // With no name given, the suggested copy name is the source name with "(1)"
                // appended, and the copy keeps the saved duplex setting.
                Ui.Click(Settings, "buttonCopyProfile");
                Assert.Equal(name + "(1)", Profiles.Text);
                Assert.Contains("duplex=\"yes\"", File.ReadAllText(Path.Combine(profiles, name + "(1).prf")));
                // changes not saved: Rename and New neither ask nor write them into the profile left
                Ui.Get<RedCheckBox>(Settings, "checkBoxDuplex").Checked = false;
                AnswerName(name + "-renamed");
                Ui.Click(Settings, "buttonRenProfile");
                Assert.Equal(name + "-renamed", Profiles.Text);
                // Renaming moves the file, so the old "(1)" file is gone.
                Assert.False(File.Exists(Path.Combine(profiles, name + "(1).prf")));
                AnswerName(name + "-new");
                Ui.Click(Settings, "buttonNewProfile");
                Assert.Empty(Ui.Messages());
                // The renamed file still has duplex="yes", so the unchecked box was not saved when
                // the new profile was made.
                Assert.Contains("duplex=\"yes\"", File.ReadAllText(Path.Combine(profiles, name + "-renamed.prf")));
                // Delete acts on the current profile, here the one just made as name-new, and
                // leaves no profile selected.
                Ui.Click(Settings, "buttonDeleteProfile");
                Assert.False(File.Exists(Path.Combine(profiles, name + "-new.prf")));
                Assert.Equal("<none>", Profiles.Text);
                // a name that exists already is refused
                AnswerName(name);
                // Registered after AnswerName, this handler closes a profile name form instead of
                // accepting it.
                Ui.OnDialog(f => { f.BeginInvoke((MethodInvoker)(() => f.Close())); return f is ProfileName; });
                Ui.Click(Settings, "buttonNewProfile");
                Assert.Equal(new[] { "A profile with this name exists already." }, Ui.Messages());
            });
        }

        [Fact]
        public void LastProfileComesBackAndChangesAreOfferedOnClose()
        {
            // The profile is written straight to disk and named in crt-profile, so Start loads it
            // as the current profile.
            File.WriteAllText(Path.Combine(profiles, name + ".prf"), "<belsarel duplex=\"no\" color=\"no\" />");
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Key))
                k.SetValue("crt-profile", name);
            Ui.Run(() =>
            {
                Start();
                Assert.Equal(name, Profiles.Text);
                Ui.Get<RedCheckBox>(Settings, "checkBoxColor").Checked = true;
                // Answers the save question with OK, which writes the changed colour setting into
                // the file checked after the run.
                Ui.OnMessage(DialogResult.OK);
                main.Close();
                Assert.Equal(new[] { "The profile has been changed. Save the changes?" }, Ui.Messages());
            });
            Assert.Contains("color=\"yes\"", File.ReadAllText(Path.Combine(profiles, name + ".prf")));
        }

        [Fact]
        public void AboutBoxShowsVersionAndAddresses()
        {
            string about = null;
            Ui.Run(() =>
            {
                Start();
                Ui.OnDialog(f =>
                {
                    // Joins the text of every label on the dialog so the checks below can search
                    // all of them at once.
                    about = string.Join("\n", f.Controls.OfType<Label>().Select(l => l.Text));
                    f.BeginInvoke((MethodInvoker)(() => ((Button)f.AcceptButton).PerformClick()));
                    return true;
                });
                Ui.Click(main, "closeButton4");
            });
            // The version shown must match the assembly version of Program.
            Assert.Contains("Version " + typeof(Program).Assembly.GetName().Version, about);
            Assert.Contains("www.belsarel.de", about);
        }

        [Fact]
        public void InfoButtonShowsItsHelpText()
        {
            Ui.Run(() =>
            {
                Start();
                Ui.Click(Settings, "infoButton5");
                Info info = Ui.Get<Info>(Settings, "info");
                Assert.True(info.Visible);
                // The first child control of the Info panel shows the help text from the
                // resources.
                Assert.Equal(Properties.Resources.info5, info.Controls[0].Text);
            });
        }

        [Fact]
        public void WindowComesBackWhereItWas()
        {
            Ui.Run(() =>
            {
                Start();
                // Position, size and splitter distance are set before closing, so the second Start
                // has to restore them from what the close stored.
                main.Location = new Point(40, 30);
                main.Size = new Size(1250, 900);
                Get<SplitContainer>("splitContainer1").SplitterDistance = 260;
                main.Close();
                Start();
                Assert.Equal(new Point(40, 30), main.Location);
                Assert.Equal(new Size(1250, 900), main.Size);
                Assert.Equal(260, Get<SplitContainer>("splitContainer1").SplitterDistance);
            });
        }
    }
}
