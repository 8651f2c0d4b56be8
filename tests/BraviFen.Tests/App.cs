using BraviFen;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Tests;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BraviFen.Tests
{
    // BraviFen as Program starts it: the login with the service stand-in's demo user, then the main window;
    // each test with its own registry values and folders.
    public abstract class App : IDisposable
    {
        public const string Key = "Software\\GalviVel\\BelsaRel";
        /// <summary>
        /// A fresh folder for each test, so runs never share files; Dispose deletes it with
        /// everything in it.
        /// </summary>
        protected readonly string root = Path.Combine(Path.GetTempPath(), "bravifen-" + Guid.NewGuid().ToString("N"));
        protected MainForm main;

        static App()
        {
            // the tests run in the runner's process (-noappdomain: Service sends the entry assembly's version),
            // so the setting "url" goes into the runner's settings (Mono's configuration), pointing at the
            // service stand-in that build.sh starts for them
            ConfigurationManager.AppSettings.Get("url");
            // The read above makes the configuration system load first, so that configSystem and
            // its cfg are set before reflection reads them; otherwise GetValue gives null and the
            // next line throws.
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Configuration config = (Configuration)system.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(system);
            // BELSAREL_URL, where set, takes the place of the local default address.
            config.AppSettings.Settings.Add("url", Environment.GetEnvironmentVariable("BELSAREL_URL") ?? "http://127.0.0.1:8766/BelsaRel/");
        }

        // the setting "url" that LoginControl reads
        protected static KeyValueConfigurationElement Url()
        {
            // Gives the element itself, so a test can change or remove the address; this is null
            // once "url" is removed.
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return ((Configuration)system.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(system)).AppSettings.Settings["url"];
        }

        protected App()
        {
            // Mono keeps deleted keys open, so the values are cleared instead
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Key))
            {
                foreach (string v in k.GetValueNames())
                    k.DeleteValue(v);
                k.SetValue("auto-connect", "no");
            }
            // Cleared here and again in Start, so the Assert in Start only passes for a window
            // made by this test's login.
            Program.mainForm = null;
            // one MainForm a process in the program: what an earlier test's sending left is cleared
            foreach (string f in new[] { "printed", "printing" })
                typeof(MainForm).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            Directory.CreateDirectory(root);
        }

        public virtual void Dispose()
        {
            Ui.Run(() =>
            {
                if (main != null && !main.IsDisposed)
                {
                    Ui.OnMessage(DialogResult.Cancel);
                    main.Close();
                    main.Dispose();
                }
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    f.Dispose();
            });
            if (Program.pdfStream != null)
                Program.pdfStream.Dispose();
            Directory.Delete(root, true);
        }

        // logs in as the program does at its start and opens the main window on the arguments
        protected void Start(params string[] args)
        {
            Program.starting = true;
            // Left null if the login fails, so the Assert below catches that failure instead of a
            // later test step.
            Program.mainForm = null;
            // one viewer a process uses the temporary file: a window of an earlier start lets go of it
            if (Program.pdfStream != null)
                Program.pdfStream.Dispose();
            Program.SetFiles(args);
            Login login = new Login(null);
            login.Show();
            LogIn(login, "demo", "demo");
            main = Program.mainForm;
            Assert.NotNull(main);
            main.Show();
            Ui.Pump(300);
        }

        protected static void LogIn(Login login, string user, string password)
        {
            LoginControl c = Ui.Get<LoginControl>(login, "loginControl");
            Ui.Get<InputControl>(c, "inputControlUser").Text = user;
            Ui.Get<InputControl>(c, "inputControlPw").Text = password;
            Ui.Click(c, "roundButtonLogin");
        }

        protected T Get<T>(string name)
        {
            return Ui.Get<T>(main, name);
        }

        protected MainControl Settings
        {
            get { return Get<MainControl>("mainControl1"); }
        }

        protected DataGridView Grid
        {
            get { return Get<DataGridView>("dataGridViewDocuments"); }
        }

        // the letters in the list: address lines joined with "|", and the doc behind each
        protected List<string> Letters()
        {
            // Cells[1] is split on CR and LF, empty parts are dropped and the rest is trimmed:
            // "Ann Lee\r\n Main St 5\r\n" gives "Ann Lee|Main St 5". A null cell value throws.
            return Grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|",
                r.Cells[1].Value.ToString().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()))).ToList();
        }

        protected List<Doc> Docs()
        {
            // Every row's Tag must be a Doc, or the cast throws.
            return Grid.Rows.Cast<DataGridViewRow>().Select(r => (Doc)r.Tag).ToList();
        }

        protected void SelectRows(params int[] rows)
        {
            // Cleared first, so only the given rows end up selected.
            Grid.ClearSelection();
            foreach (int r in rows)
                Grid.Rows[r].Selected = true;
            Ui.Pump(100);
        }

        // A4 letters: each page's lines from the address window down (22 mm, from 50 mm, 5 mm apart);
        // "@x,y:text" puts a line at x, y mm from the top left
        protected string Pdf(string name, params string[][] pages)
        {
            // A4 in points: 210 mm × 72 / 25.4 = 595.28 and 297 mm gives 841.89.
            return WritePdf(Path.Combine(root, name), 595.28f, 841.89f, pages);
        }

        protected static string WritePdf(string path, float width, float height, params string[][] pages)
        {
            List<string> objects = new List<string>();
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>");
            List<int> kids = new List<int>();
            // Object 1 is the font and each page adds two objects (content, then page), so the
            // Pages object follows them. With 2 pages it is 6 and the catalog is 7.
            int parent = 2 + 2 * pages.Length;
            foreach (string[] lines in pages)
            {
                StringBuilder content = new StringBuilder("BT /F1 11 Tf\n");
                float y = 50;
                foreach (string line in lines)
                {
                    float x = 22, ly = y;
                    string text = line;
                    // "@x,y:text" needs a colon and a comma. The text starts after the first
                    // colon, and such a line does not move the next plain line down.
                    if (line.StartsWith("@"))
                    {
                        string[] p = line.Substring(1, line.IndexOf(':') - 1).Split(',');
                        x = float.Parse(p[0], CultureInfo.InvariantCulture);
                        ly = float.Parse(p[1], CultureInfo.InvariantCulture);
                        text = line.Substring(line.IndexOf(':') + 1);
                    }
                    else
                        y += 5;
                    // mm to points (x 22 gives 62.36 pt), and y is turned round because PDF counts
                    // from the bottom. The baseline sits 9 pt below the given top. Backslashes are
                    // escaped before the brackets, so the added backslashes are not doubled.
                    content.AppendFormat(CultureInfo.InvariantCulture, "1 0 0 1 {0:0.00} {1:0.00} Tm ({2}) Tj\n",
                        x / 25.4f * 72, height - ly / 25.4f * 72 - 9, text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)"));
                }
                content.Append("ET");
                // The length and the offsets below count chars. They match the byte count only
                // because ISO-8859-1 writes each char as one byte.
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
                // At this point objects.Count is the number of the content object just added;
                // after the Add it is the page's own number, which goes into kids.
                objects.Add(string.Format(CultureInfo.InvariantCulture, "<< /Type /Page /Parent {0} 0 R /MediaBox [0 0 {1} {2}] /Resources << /Font << /F1 1 0 R >> >> /Contents {3} 0 R >>",
                    parent, width, height, objects.Count));
                kids.Add(objects.Count);
            }
            objects.Add("<< /Type /Pages /Kids [" + string.Join(" ", kids.Select(k => k + " 0 R")) + "] /Count " + kids.Count + " >>");
            objects.Add("<< /Type /Catalog /Pages " + parent + " 0 R >>");
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            // Entry 0 is the head of the free list with generation 65535, so /Size is one more
            // than the object count.
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in offsets)
                pdf.Append(o.ToString("0000000000")).Append(" 00000 n \n");
            // The catalog is always the last object, so its number is objects.Count.
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root ").Append(objects.Count)
                .Append(" 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            // Chars outside ISO-8859-1 are written as '?' by the encoding's default fallback.
            File.WriteAllText(path, pdf.ToString(), Encoding.GetEncoding("iso-8859-1"));
            return path;
        }
    }
}
