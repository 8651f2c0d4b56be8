/*
 * Tests the queue window end to end on Mono, starting it through Program.Start as the application
 * does. The constructor clears the application's registry values on the UI thread and makes a
 * fresh temporary root, and Queue registers folders holding PDF files under it. Each test then
 * runs inside Ui.Run, finds controls by name, queues answers for dialogs and message boxes, and
 * checks grid rows, the tray menu, the registry and the file system. Dispose stops the refresh
 * timer and disposes the window and the tray. Tests run one at a time because they share the
 * registry, PATH, Program.tray and running processes.
 */
using LE_Queue;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Tests;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LEQueue.Tests
{
    // Each job of LE-Queue through QueuesFactory as Program starts it, with its own registry and folders.
    public class QueueTests : IDisposable
    {
        /// <summary>
        /// Native CreateEvent, used only to hold a named manual-reset event while one test runs, so
        /// the application sees its processing program as already running.
        /// </summary>
        [DllImport("libKernel32Events.so")]
        static extern IntPtr CreateEvent(IntPtr attributes, bool manualReset, bool initialState, string name);

        /// <summary>
        /// Releases that event in the test's finally block, so later tests do not see the program
        /// as running.
        /// </summary>
        [DllImport("libKernel32Events.so")]
        static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Registry path shared with the application under HKEY_CURRENT_USER; each test clears its
        /// values rather than its keys.
        /// </summary>
        const string Key = "SOFTWARE\\GalviVel\\BelsaRel";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own GUID-named folder,
        /// which Dispose deletes.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "lequeue-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set only by Start, so it stays null in tests that never start the window, which Dispose
        /// checks.
        /// </summary>
        QueuesFactory window;

        public QueueTests()
        {
            // Mono keeps deleted keys open, so the values are cleared instead; the registry is used on the UI
            // thread only, where an earlier window's timer still reads it (Mono shares one handle a key)
            Ui.Run(() =>
            {
                // CreateSubKey opens the key or creates it, so the first run on a clean user
                // profile works too.
                using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Key))
                using (RegistryKey q = k.CreateSubKey("queues"))
                {
                    // With no values left in the key or in "queues", Program sees a first start
                    // unless Queue registers queues before Start.
                    foreach (string v in k.GetValueNames())
                        k.DeleteValue(v);
                    foreach (string v in q.GetValueNames())
                        q.DeleteValue(v);
                }
            });
            // Created after the registry is cleared; Queue and the tests put their folders and
            // tools under it.
            Directory.CreateDirectory(root);
        }

        public void Dispose()
        {
            Ui.Run(() =>
            {
                if (window != null)
                {
                    // The timer is stopped before disposing, because it is what keeps reading the
                    // registry after its window is gone.
                    Ui.Get<Timer>(window, "refresh").Stop();
                    window.Dispose();
                }
                // The tray lives on Program rather than on the window, so it must be disposed here
                // or it outlasts the test.
                if (Program.tray != null)
                    Program.tray.Dispose();
            });
            // The recursive delete also removes Processing folders and the fake viewer script.
            Directory.Delete(root, true);
        }

        // queues A and B in the temporary folder, A selected, each with the given files
        string Queue(string name, params string[] files)
        {
            // Each queue folder is named after its queue, e.g. Queue("A") gives root/A.
            string folder = Path.Combine(root, name);
            Directory.CreateDirectory(folder);
            // The files hold only a PDF header; the tests compare their names and, in one case,
            // their text.
            foreach (string f in files)
                File.WriteAllText(Path.Combine(folder, f), "%PDF-1.4");
            Ui.Run(() =>
            {
                using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Key))
                {
                    // The queue name is stored as the value name and its folder as the value.
                    k.CreateSubKey("queues").SetValue(name, folder);
                    // Only the first registered queue becomes selected, so Queue("A") then
                    // Queue("B") leaves A selected, shown as "*A" in the tray menu.
                    if (k.GetValue("queue-selected") == null)
                        k.SetValue("queue-selected", name);
                }
            });
            // The path is returned so tests can compare it with textBoxFolder and look at the
            // files.
            return folder;
        }

        void Start()
        {
            // Must run on the UI thread inside Ui.Run; the 300 ms pump lets the window load and
            // fill its grid before any assertion.
            window = Program.Start(true);
            window.Show();
            Ui.Pump(300);
        }

        T Get<T>(string name)
        {
            return Ui.Get<T>(window, name);
        }

        List<string> Rows()
        {
            // Each row becomes "+" or "-" from the check cell 0, followed by the file name in cell
            // 1. Sorting skips the sign, so "+four.pdf" comes before "-two.pdf" whatever order the
            // grid uses.
            return Get<DataGridView>("dataGridViewFiles").Rows.Cast<DataGridViewRow>()
                .Select(r => ((bool)r.Cells[0].Value ? "+" : "-") + r.Cells[1].Value).OrderBy(s => s.Substring(1)).ToList();
        }

        List<string> Menu()
        {
            // Separators are not ToolStripMenuItems and drop out; a checked item gets a "*", which
            // marks the selected queue.
            return Program.tray.ContextMenuStrip.Items.OfType<ToolStripMenuItem>()
                .Select(i => (i.Checked ? "*" : "") + i.Text).ToList();
        }

        DataGridViewRow Row(string file)
        {
            // First throws when no row has that name, which fails the test.
            return Get<DataGridView>("dataGridViewFiles").Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == file);
        }

        void Select(string file)
        {
            // Clearing first leaves exactly one row selected, so the "selected" buttons act on
            // that file alone.
            Get<DataGridView>("dataGridViewFiles").ClearSelection();
            Row(file).Selected = true;
        }

        /// <summary>
        /// With the registry cleared, Start must create a "Default" queue in the common application
        /// data folder. Remove is disabled because it is the only queue.
        /// </summary>
        [Fact]
        public void FirstStartMakesDefaultQueue()
        {
            Ui.Run(() =>
            {
                Start();
                // Built the same way as the application's default folder; it lies outside root, so
                // Dispose does not delete it.
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BelsaRel", "Queue");
                Assert.Equal("Default", window.GetSelected());
                Assert.Equal(folder, Get<TextBox>("textBoxFolder").Text);
                Assert.True(Directory.Exists(folder));
                using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Key + "\\queues"))
                    Assert.Equal(folder, k.GetValue("Default"));
                Assert.False(Get<ToolStripButton>("toolStripButtonRemove").Enabled);
            });
        }

        /// <summary>
        /// Files already in the folder show unchecked, while files that appear later show checked
        /// once the refresh timer has seen them.
        /// </summary>
        [Fact]
        public void WindowShowsQueueAndFollowsFolder()
        {
            string a = Queue("A", "one.pdf", "two.pdf");
            Ui.Run(() =>
            {
                Start();
                Assert.True(window.Visible);
                Assert.Equal(a, Get<TextBox>("textBoxFolder").Text);
                Assert.Equal(new[] { "-one.pdf", "-two.pdf" }, Rows());
                // Relies on one.pdf being the grid's first row; creation time is shown to the
                // second.
                Assert.Equal(File.GetCreationTime(Path.Combine(a, "one.pdf")).ToString("yyyy-MM-dd HH:mm:ss"),
                    Get<DataGridView>("dataGridViewFiles").Rows[0].Cells[2].Value);
                Assert.Equal("2 file(s)", Get<ToolStripStatusLabel>("toolStripStatusLabelFiles").Text);
                File.WriteAllText(Path.Combine(a, "three.pdf"), "%PDF-1.4");
                File.WriteAllText(Path.Combine(a, "four.pdf"), "%PDF-1.4");
                File.Delete(Path.Combine(a, "one.pdf"));
                // The long pump gives the refresh timer time to notice the two new files and the
                // deleted one.
                Ui.Pump(1500);
                Assert.Equal(new[] { "+four.pdf", "+three.pdf", "-two.pdf" }, Rows());
                Assert.Equal("3 file(s)", Get<ToolStripStatusLabel>("toolStripStatusLabelFiles").Text);
            });
        }

        /// <summary>
        /// Items[1] is B, following the menu order asserted just before; clicking it shows the
        /// hidden window on B and saves B as the selected queue.
        /// </summary>
        [Fact]
        public void TrayMenuOpensChosenQueueAndFollowsChanges()
        {
            Queue("A");
            string b = Queue("B");
            Ui.Run(() =>
            {
                Start();
                Assert.Equal(new[] { "*A", "B", "Open", "Exit" }, Menu());
                window.Hide();
                Program.tray.ContextMenuStrip.Items[1].PerformClick();
                Ui.Pump(200);
                Assert.True(window.Visible);
                Assert.Equal(b, Get<TextBox>("textBoxFolder").Text);
                Assert.Equal(new[] { "A", "*B", "Open", "Exit" }, Menu());
                using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Key))
                    Assert.Equal("B", k.GetValue("queue-selected"));
            });
        }

        [Fact]
        public void NewQueueIsAddedAndBadNamesRefused()
        {
            Queue("A");
            string c = Path.Combine(root, "C");
            Ui.Run(() =>
            {
                Start();
                // The handler fills the next dialog's fields before it is shown.
                Ui.OnDialog(f =>
                {
                    // an existing name (in other case), then an empty one, then a good one
                    Ui.Get<TextBox>(f, "textBoxQueue").Text = "a";
                    Ui.Get<TextBox>(f, "textBoxFolder").Text = c;
                    // BeginInvoke holds the clicks until the dialog's modal loop runs. "a" clashes
                    // with A regardless of case, a lone space counts as empty, and "C" is
                    // accepted.
                    f.BeginInvoke((Action)(() =>
                    {
                        Ui.Click(f, "buttonOk");
                        Ui.Get<TextBox>(f, "textBoxQueue").Text = " ";
                        Ui.Click(f, "buttonOk");
                        Ui.Get<TextBox>(f, "textBoxQueue").Text = "C";
                        Ui.Click(f, "buttonOk");
                    }));
                    return true;
                });
                // Two queued OK answers, one for each refusal message; Ui.Messages then returns
                // their texts in order.
                Ui.OnMessage(DialogResult.OK);
                Ui.OnMessage(DialogResult.OK);
                Ui.Click(window, "toolStripButtonNewQueue");
                Assert.Equal(new[] { "A queue with this name exists already.", "Please enter a name for the queue." }, Ui.Messages());
                Assert.Equal("C", window.GetSelected());
                Assert.Equal(c, Get<TextBox>("textBoxFolder").Text);
                // C did not exist beforehand, so the application created the folder when it added
                // the queue.
                Assert.True(Directory.Exists(c));
                using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Key + "\\queues"))
                    Assert.Equal(c, k.GetValue("C"));
                Assert.Equal(new[] { "A", "*C", "Open", "Exit" }, Menu());
            });
        }

        [Fact]
        public void RenameSelectedQueue()
        {
            string a = Queue("A");
            Queue("B");
            Ui.Run(() =>
            {
                Start();
                // Renaming keeps A's folder and changes only the name under which it is stored.
                Ui.OnDialog(f =>
                {
                    Ui.Get<TextBox>(f, "textBoxQueue").Text = "Letters";
                    f.BeginInvoke((Action)(() => Ui.Click(f, "buttonOk")));
                    return true;
                });
                Ui.Click(window, "toolStripButtonRenameQueue");
                Assert.Equal("Letters", window.GetSelected());
                // Sorted because the assertion does not depend on the combo box's order.
                Assert.Equal(new[] { "B", "Letters" }, Get<ToolStripComboBox>("toolStripComboBoxQueue").Items.Cast<object>().Select(o => o.ToString()).OrderBy(s => s));
                using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Key))
                {
                    Assert.Equal("Letters", k.GetValue("queue-selected"));
                    Assert.Equal(new[] { "B", "Letters" }, k.OpenSubKey("queues").GetValueNames().OrderBy(s => s));
                    Assert.Equal(a, k.OpenSubKey("queues").GetValue("Letters"));
                }
                Assert.Equal(new[] { "B", "*Letters", "Open", "Exit" }, Menu());
            });
        }

        /// <summary>
        /// Answering No keeps both queues; Yes removes A and selects B; removing B, the last queue,
        /// brings back Default with Remove disabled.
        /// </summary>
        [Fact]
        public void RemoveQueueAfterQuestionAndDefaultComesBack()
        {
            Queue("A");
            Queue("B");
            Ui.Run(() =>
            {
                Start();
                Ui.OnMessage(DialogResult.No);
                Ui.Click(window, "toolStripButtonRemove");
                Assert.Equal(2, Get<ToolStripComboBox>("toolStripComboBoxQueue").Items.Count);
                Ui.OnMessage(DialogResult.Yes);
                Ui.Click(window, "toolStripButtonRemove");
                Assert.Equal("B", window.GetSelected());
                Ui.OnMessage(DialogResult.Yes);
                Ui.Click(window, "toolStripButtonRemove");
                Assert.Equal("Default", window.GetSelected());
                Assert.Equal(new[] { "*Default", "Open", "Exit" }, Menu());
                using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Key + "\\queues"))
                    Assert.Equal(new[] { "Default" }, k.GetValueNames());
                Assert.False(Get<ToolStripButton>("toolStripButtonRemove").Enabled);
            });
        }

        [Fact]
        public void AddAndDropPdfsWithNumberedNames()
        {
            string a = Queue("A", "letter.pdf");
            string source = Path.Combine(root, "source");
            Directory.CreateDirectory(source);
            string letter = Path.Combine(source, "letter.pdf");
            string note = Path.Combine(source, "note.txt");
            File.WriteAllText(letter, "%PDF-1.4 new");
            File.WriteAllText(note, "text");
            Ui.Run(() =>
            {
                Start();
                // The Add button's file dialog gets letter.pdf, whose name is already taken in A,
                // so the copy becomes letter_001.pdf.
                Ui.OnDialog(f =>
                {
                    // Mono's file dialog: the last plain ComboBox takes the file name
                    f.Controls.OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox)).Text = letter;
                    f.BeginInvoke((Action)(() => f.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick()));
                    return true;
                });
                Ui.Click(window, "buttonAdd");
                // The drop carries letter.pdf again, which becomes letter_002.pdf, plus a text
                // file that is skipped.
                DataObject files = new DataObject(DataFormats.FileDrop, new[] { letter, note });
                // Allowed effect Copy with current effect None, so the Copy asserted next can only
                // come from the DragEnter handler.
                DragEventArgs drag = new DragEventArgs(files, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
                Ui.Call(window, "dataGridViewFiles_DragEnter", window, drag);
                Assert.Equal(DragDropEffects.Copy, drag.Effect);
                Ui.Call(window, "dataGridViewFiles_DragDrop", window, drag);
                Assert.Equal(new[] { "-letter.pdf", "+letter_001.pdf", "+letter_002.pdf" }, Rows());
                // The "new" text shows that letter_002.pdf is a copy of the dropped source file,
                // not of the file already in the queue.
                Assert.Equal("%PDF-1.4 new", File.ReadAllText(Path.Combine(a, "letter_002.pdf")));
                Assert.False(File.Exists(Path.Combine(a, "note.txt")));
                // The effect starts as Copy, so None proves DragOver refuses a drop holding only a
                // text file.
                DragEventArgs text = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { note }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
                Ui.Call(window, "dataGridViewFiles_DragOver", window, text);
                Assert.Equal(DragDropEffects.None, text.Effect);
            });
        }

        [Fact]
        public void CheckUncheckAndDeleteCheckedFiles()
        {
            string a = Queue("A", "1.pdf", "2.pdf", "3.pdf");
            Ui.Run(() =>
            {
                Start();
                Select("2.pdf");
                Ui.Click(window, "buttonCheckSel");
                Assert.Equal(new[] { "-1.pdf", "+2.pdf", "-3.pdf" }, Rows());
                Ui.Click(window, "buttonCheckAll");
                Assert.Equal(new[] { "+1.pdf", "+2.pdf", "+3.pdf" }, Rows());
                Select("1.pdf");
                Ui.Click(window, "uncheckSelectedToolStripMenuItem");
                Assert.Equal(new[] { "-1.pdf", "+2.pdf", "+3.pdf" }, Rows());
                Ui.Click(window, "uncheckAllToolStripMenuItem");
                Assert.Equal(new[] { "-1.pdf", "-2.pdf", "-3.pdf" }, Rows());
                // Delete is disabled while no file is checked.
                Assert.False(Get<Button>("buttonDelete").Enabled);
                // All checked, then 1.pdf unchecked, which leaves 2.pdf and 3.pdf to delete.
                Ui.Click(window, "checkAllToolStripMenuItem");
                Select("1.pdf");
                Ui.Click(window, "buttonUncheckSel");
                // Answering No deletes nothing; Yes through the menu item deletes only the checked
                // files.
                Ui.OnMessage(DialogResult.No);
                Ui.Click(window, "buttonDelete");
                Assert.Equal(3, Directory.GetFiles(a).Length);
                Ui.OnMessage(DialogResult.Yes);
                Ui.Click(window, "deleteFilesToolStripMenuItem");
                Assert.Equal(new[] { "-1.pdf" }, Rows());
                Assert.Equal(new[] { "1.pdf" }, Directory.GetFiles(a).Select(Path.GetFileName));
            });
        }

        [Fact]
        public void ViewOpensFileWithSystemViewer()
        {
            string a = Queue("A", "1.pdf", "2.pdf");
            // the system's viewer is found through xdg-open; this one notes what it was given
            string tools = Path.Combine(root, "tools");
            string opened = Path.Combine(root, "opened.txt");
            Directory.CreateDirectory(tools);
            File.WriteAllText(Path.Combine(tools, "xdg-open"), "#!/bin/sh\necho \"$1\" >> " + opened + "\n");
            // The script needs execute permission before it can be run as a program.
            Process.Start("chmod", "+x " + Path.Combine(tools, "xdg-open")).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", tools + ":" + Environment.GetEnvironmentVariable("PATH"));
            Ui.Run(() =>
            {
                Start();
                Select("2.pdf");
                Ui.Click(window, "buttonView");
                // A double click on column 1 of 1.pdf's row must open that file, just as View
                // opens the selected 2.pdf.
                Ui.Call(window, "dataGridViewFiles_CellDoubleClick", window, new DataGridViewCellEventArgs(1, Row("1.pdf").Index));
            });
            // The viewer runs as separate processes, so the test polls for up to 50 × 100 ms = 5 s
            // until both lines are written.
            for (int i = 0; i < 50 && (!File.Exists(opened) || File.ReadAllLines(opened).Length < 2); i++)
                System.Threading.Thread.Sleep(100);
            // Sorted because the two processes may write in either order.
            Assert.Equal(new[] { Path.Combine(a, "1.pdf"), Path.Combine(a, "2.pdf") }, File.ReadAllLines(opened).OrderBy(l => l));
        }

        [Fact]
        public void ProcessRefusedWhileBraviFenRuns()
        {
            string a = Queue("A", "1.pdf");
            // Manual reset and not signalled; what matters is that the named event exists.
            IntPtr running = CreateEvent(IntPtr.Zero, true, false, "BelsaRel");
            try
            {
                Ui.Run(() =>
                {
                    Start();
                    Ui.Click(window, "buttonCheckAll");
                    Ui.OnMessage(DialogResult.OK);
                    Ui.Click(window, "buttonProcess");
                    // The refusal must leave 1.pdf in the queue with nothing copied into
                    // Processing.
                    Assert.Equal(new[] { "BraviFen is running. Please finish it before processing more files." }, Ui.Messages());
                    Assert.True(File.Exists(Path.Combine(a, "1.pdf")));
                    Assert.Empty(Directory.GetFiles(Path.Combine(a, "Processing")));
                });
            }
            finally
            {
                // In finally, so the event is closed even when an assertion fails.
                CloseHandle(running);
            }
        }

        [Fact]
        public void ProcessHandsCheckedFilesToBraviFen()
        {
            string a = Queue("A", "1.pdf", "2.pdf", "3.pdf");
            // a 3.pdf left in Processing is open in another program: 3.pdf cannot be copied there and stays
            Directory.CreateDirectory(Path.Combine(a, "Processing"));
            // Snapshot taken first, so the process this test starts can be told apart from any
            // already running.
            List<int> before = BraviFens();
            // FileShare.None locks Processing/3.pdf, so copying 3.pdf there fails; 2.pdf is moved,
            // while 3.pdf stays in the queue and stays checked.
            using (new FileStream(Path.Combine(a, "Processing", "3.pdf"), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                Ui.Run(() =>
                {
                    Start();
                    Select("2.pdf");
                    Ui.Click(window, "buttonCheckSel");
                    Select("3.pdf");
                    Ui.Click(window, "buttonCheckSel");
                    Ui.Click(window, "processFilesToolStripMenuItem");
                    Assert.Equal(new[] { "-1.pdf", "+3.pdf" }, Rows());
                });
            }
            // Checked only after the using block has released the lock.
            Assert.Equal(new[] { "1.pdf", "3.pdf" }, Directory.GetFiles(a).Select(Path.GetFileName).OrderBy(f => f));
            // Processing holds the moved 2.pdf and the empty 3.pdf that the lock's FileStream
            // created.
            Assert.Equal(new[] { "2.pdf", "3.pdf" }, Directory.GetFiles(Path.Combine(a, "Processing")).Select(Path.GetFileName).OrderBy(f => f));
            // the started BraviFen may take a moment to show its command line in /proc
            List<int> started = BraviFens().Except(before).ToList();
            // Polls for up to 50 × 100 ms = 5 s for the new process to appear.
            for (int i = 0; i < 50 && started.Count == 0; i++)
            {
                System.Threading.Thread.Sleep(100);
                started = BraviFens().Except(before).ToList();
            }
            // Exactly one new process must have started; it is killed so it does not outlive the
            // test.
            Assert.Single(started);
            Process.GetProcessById(started[0]).Kill();
        }

        // the processes running "BraviFen.exe /queue"
        static List<int> BraviFens()
        {
            // Each /proc entry whose command line contains that text counts, whether the program
            // was started directly or through a runtime.
            List<int> l = new List<int>();
            foreach (string d in Directory.GetDirectories("/proc"))
            {
                try
                {
                    // cmdline separates arguments with NUL characters, which become spaces so the
                    // two arguments can match as one string.
                    string cmd = File.ReadAllText(Path.Combine(d, "cmdline")).Replace('\0', ' ');
                    // Entries such as "self" are not numbers, and a process can exit before it is
                    // read; the empty catch skips both.
                    if (cmd.Contains("BraviFen.exe /queue"))
                        l.Add(int.Parse(Path.GetFileName(d)));
                }
                catch { }
            }
            return l;
        }

        /// <summary>
        /// A file left in Processing enables buttonProcessing; confirming the dialog moves it back
        /// into the queue unchecked and disables the button.
        /// </summary>
        [Fact]
        public void ProcessingFilesPutBackIntoQueue()
        {
            string a = Queue("A");
            Directory.CreateDirectory(Path.Combine(a, "Processing"));
            File.WriteAllText(Path.Combine(a, "Processing", "left.pdf"), "%PDF-1.4");
            Ui.Run(() =>
            {
                Start();
                Assert.True(Get<Button>("buttonProcessing").Enabled);
                Ui.OnDialog(f =>
                {
                    f.BeginInvoke((Action)(() => Ui.Click(f, "buttonOk")));
                    return true;
                });
                Ui.Click(window, "buttonProcessing");
                Assert.Equal(new[] { "-left.pdf" }, Rows());
                Assert.False(Get<Button>("buttonProcessing").Enabled);
            });
            Assert.True(File.Exists(Path.Combine(a, "left.pdf")));
            // Processing is empty after the move, though the folder itself is not removed.
            Assert.Empty(Directory.GetFiles(Path.Combine(a, "Processing")));
        }
    }
}
