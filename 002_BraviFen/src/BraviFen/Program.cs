/*
 * Starts the desktop application. Main reads the command line through SetFiles and shows the Login
 * form, then runs the MainForm if one was built. Open builds that MainForm from the path and file
 * list that SetFiles stored, so SetFiles has to run first. A named event handle is held for the
 * whole run and closed at the end, and the temporary PDF is removed at the end if a stream to it
 * was kept. The static fields hold state that all forms share: the service object, the UI language
 * and the start-up flags.
 */
using AutoUpdate;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BraviFen
{
    /// <summary>
    /// Programmstart: Anmeldung, dann das Hauptfenster
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Creates or opens a named Win32 event; Main asks for a manual-reset event that starts
        /// unsignalled and only uses its handle.
        /// </summary>
        [DllImport("Kernel32.dll")]
        static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);

        [DllImport("Kernel32.dll")]
        static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Program.MessageBox maps each value to a WinForms icon: error to Error, question to
        /// Question and ok to Information.
        /// </summary>
        internal enum messageBoxIcon { error, ok, question }

        internal static Service service = new Service();
        /// <summary>
        /// True only when the UI language is German; every other culture gets "en" in lang.
        /// </summary>
        internal static bool german = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de";
        internal static string lang = german ? "de" : "en";

        /// <summary>
        /// Gibt an, ob das Programm startet (automatische Anmeldung)
        /// </summary>
        internal static bool starting = true;
        internal static bool loginFinished = false;
        internal static bool closeLogin = false;

        /// <summary>
        /// Gestartet mit /queue: die PDFs, die LE-Queue in den Ordner Processing gelegt hat
        /// </summary>
        internal static bool cmdQueue = false;

        /// <summary>
        /// Main disposes this stream and then deletes tempPath, but only when the stream is not
        /// null.
        /// </summary>
        internal static FileStream pdfStream = null;
        internal static Updater autoUpdate = null;
        internal static MainForm mainForm = null;
        static string pdfPath = "";
        static string[] files = null;
        /// <summary>
        /// Includes the process id so that two running instances use different files, for example
        /// process 4242 gets BraviFen-4242.pdf in the user's temp folder.
        /// </summary>
        static string tempPath = Path.Combine(Path.GetTempPath(), "BraviFen-" + Process.GetCurrentProcess().Id + ".pdf");

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // LE-Queue startet keine zweite Verarbeitung, solange dieses Ereignis besteht
            IntPtr running = CreateEvent(IntPtr.Zero, true, false, "BelsaRel");
            // Must run before the login, because Open reads the pdfPath and files that this sets.
            SetFiles(args);
            // Blocks until the login form closes; mainForm is only set if Open was called while it
            // was open.
            Application.Run(new Login(null));
            if (mainForm != null)
            {
                Application.Run(mainForm);
            }
            // Released only after the main window has closed, so the named event exists for the
            // whole session.
            CloseHandle(running);
            if (pdfStream != null)
            {
                // Disposing the stream first releases the file, so the delete that follows can
                // succeed.
                pdfStream.Dispose();
                File.Delete(tempPath);
            }
        }

        /// <summary>
        /// Ein PDF, mehrere PDFs oder /queue
        /// </summary>
        internal static void SetFiles(string[] args)
        {
            // Any argument equal to "/queue", ignoring case, selects queue mode; every other
            // argument is then ignored.
            cmdQueue = Array.Exists(args, a => a.ToLower() == "/queue");
            if (cmdQueue)
            {
                files = new string[0];
                // CreateSubKey opens a key or creates it, so both keys exist afterwards even on a
                // first run.
                using (RegistryKey k = Registry.CurrentUser.CreateSubKey("Software\\GalviVel\\BelsaRel"))
                using (RegistryKey q = k.CreateSubKey("queues"))
                {
                    // The "queue-selected" value names a value under "queues", and that value's
                    // data is the folder; a missing entry gives "".
                    string folder = q.GetValue(k.GetValue("queue-selected", "").ToString(), "").ToString();
                    string processing = Path.Combine(folder, "Processing");
                    // The length check matters: with an empty folder, Path.Combine would give a
                    // bare "Processing" relative to the current directory.
                    if (folder.Length > 0 && Directory.Exists(processing))
                    {
                        files = Directory.GetFiles(processing, "*.pdf");
                        // The files are sorted by full path, so their order does not depend on the
                        // order GetFiles returns.
                        Array.Sort(files);
                    }
                }
            }
            else
            {
                files = args;
                // pdfPath is set only for exactly one argument; with none or several it stays "",
                // while files still holds every argument.
                pdfPath = args.Length == 1 ? args[0] : "";
            }
        }

        /// <summary>
        /// Nach der ersten Anmeldung: das Hauptfenster
        /// </summary>
        internal static void Open()
        {
            // Ends the start-up phase, then hands the stored paths and the queue flag to the new
            // main window.
            starting = false;
            mainForm = new MainForm(pdfPath, files, cmdQueue);
        }

        internal static string GetTempPath()
        {
            return tempPath;
        }

        internal static DialogResult MessageBox(string text, messageBoxIcon icon, bool wide = false, bool topmost = false)
        {
            MessageBoxIcon i = MessageBoxIcon.Information;
            if (icon == messageBoxIcon.error)
            {
                i = MessageBoxIcon.Error;
            }
            if (icon == messageBoxIcon.question)
            {
                i = MessageBoxIcon.Question;
            }
            // Only question gets OK and Cancel; every other kind shows just OK, under the fixed
            // caption.
            return System.Windows.Forms.MessageBox.Show(text, "BelsaRel",
                icon == messageBoxIcon.question ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK, i);
        }

        internal static void SetTopmost(IntPtr handle)
        {
            // FromHandle gives null when the handle is not a control of this process, and a
            // non-Form control becomes null through as; in both cases nothing changes.
            Form f = Control.FromHandle(handle) as Form;
            if (f != null)
            {
                f.TopMost = true;
                f.Activate();
            }
        }

        internal static void CreateAutoupdate()
        {
            // Created lazily, at most once; later calls keep the same Updater.
            if (autoUpdate == null)
            {
                autoUpdate = new Updater();
            }
        }
    }
}
