/*
 * Manages named queues of PDF files, where each queue is a folder on disk. Queue names, their
 * folders and the selected queue are stored as values under a per-user registry key. The
 * constructor loads them, creates missing folders and falls back to a default queue when none are
 * stored. Choosing a queue in the combo box fills the grid from that folder, and a one-second
 * timer keeps the grid in step with it. Checked rows can be deleted, opened, or copied into a
 * "Processing" subfolder and handed to an external executable. Closing or minimizing hides the
 * form instead of destroying it.
 */
using LE_Queue.Properties;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LE_Queue
{
	/// <summary>
	/// The form is built once and then hidden and shown again, so its fields hold state for its
	/// whole lifetime. Check marks are kept per queue in checks, so switching queues and back
	/// restores which files were ticked.
	/// </summary>
	public class QueuesFactory : Form
	{
		[DllImport("Kernel32.dll")]
		static extern bool CloseHandle(IntPtr hObject);

		/// <summary>
		/// Used by buttonProcess_Click. A non-zero handle means the named event already exists, and
		/// processing is refused.
		/// </summary>
		[DllImport("Kernel32.dll", SetLastError = true)]
		static extern IntPtr OpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName);

		/// <summary>
		/// Raised after a queue is selected or renamed, so subscribers can read the new current
		/// queue.
		/// </summary>
		public delegate void ChangeQueueDelegate();

		public event ChangeQueueDelegate ChangeQueue = null;

		private Label label2;
		private TextBox textBoxFolder;
		private Button buttonFolder;
		private DataGridView dataGridViewFiles;
		private Label label3;
		private Button buttonClose;
		private StatusStrip statusStrip1;
		private ToolStrip toolStrip1;
		private ToolStripLabel toolStripLabel1;
		private ToolStripComboBox toolStripComboBoxQueue;
		private ToolStripButton toolStripButtonNewQueue;
		private ToolStripButton toolStripButtonRenameQueue;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton toolStripButtonRemove;
		private ToolStripStatusLabel toolStripStatusLabelFiles;
		private Button buttonCheckSel;
		private Button buttonCheckAll;
		private Button buttonUnceckAll;
		private Button buttonUncheckSel;
		private Button buttonView;
		private Button buttonProcess;
		private Button buttonDelete;
		private Button buttonAdd;
		/// <summary>
		/// Name of the selected queue, mirrored to the "queue-selected" registry value. Rename and
		/// remove use it as the key into queues.
		/// </summary>
		private string current = "";
		/// <summary>
		/// Maps each queue name to its folder path. Registry value names are the keys and their
		/// data are the paths.
		/// </summary>
		private Dictionary<string, string> queues = new Dictionary<string, string>();
		private System.Windows.Forms.Timer refresh = new System.Windows.Forms.Timer();
		/// <summary>
		/// Set only in OnLoad, so OnSizeChanged does not hide the form while the designer code is
		/// still applying its initial Minimized state.
		/// </summary>
		private bool started = false;
		private Button buttonProcessing;
		/// <summary>
		/// Per queue, the exact file names that were checked when the user last left that queue.
		/// </summary>
		private Dictionary<string, HashSet<string>> checks = new Dictionary<string, HashSet<string>>();
		/// <summary>
		/// The queue whose rows the grid currently shows. It is read before it is overwritten, so
		/// the outgoing queue's checks can be saved.
		/// </summary>
		private string crtQueue = "";
		/// <summary>
		/// When true, the Load handler opens the queue UI through Program as soon as the form
		/// loads.
		/// </summary>
		internal bool ShowUI = false;
		/// <summary>
		/// Set during rename so that replacing the combo box item does not reload the grid.
		/// </summary>
		private bool mask = false;
		/// <summary>
		/// True while the timer rewrites rows, so SelectionChanged does not recompute the buttons
		/// for every row added or removed.
		/// </summary>
		private bool refreshing = false;
		private DataGridViewCheckBoxColumn ColumnCheck;
		private DataGridViewTextBoxColumn ColumnPath;
		private DataGridViewTextBoxColumn ColumnDate;
		private ContextMenuStrip contextMenuStripList;
		private ToolStripMenuItem checkSelectedToolStripMenuItem;
		private ToolStripMenuItem checkAllToolStripMenuItem;
		private ToolStripMenuItem uncheckSelectedToolStripMenuItem;
		private ToolStripMenuItem uncheckAllToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem addFilesToolStripMenuItem;
		private ToolStripMenuItem deleteFilesToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem openToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem3;
		private ToolStripMenuItem processFilesToolStripMenuItem;
		private IContainer components = null;
		public QueuesFactory()
		{
			this.InitializeComponent();
			// CreateSubKey opens the key, or creates it if it is absent, so the first run and
			// later runs follow the same path.
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey("SOFTWARE\\GalviVel\\BelsaRel"))
			{
				try
				{
					// An absent value yields an empty name, which matches no queue and leads to
					// the index-0 fallback below.
					this.current = k.GetValue("queue-selected", "").ToString();
					using RegistryKey k2 = k.CreateSubKey("queues");
					foreach (string q in k2.GetValueNames())
					{
						// A folder that cannot be created is reported, but its queue is still
						// listed.
						this.queues[q] = k2.GetValue(q, "").ToString();
						try
						{
							Directory.CreateDirectory(this.queues[q]);
						}
						catch (Exception x)
						{
							MessageBox.Show(x.Message, Resources.queue);
						}
					}
					// With no stored queues, a default queue under the common application-data
					// folder is created both in memory and in the registry.
					if (this.queues.Count == 0)
					{
						this.queues[Resources.def] = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BelsaRel", "Queue");
						k2.SetValue(Resources.def, this.queues[Resources.def]);
						try
						{
							Directory.CreateDirectory(this.queues[Resources.def]);
						}
						catch (Exception x)
						{
							MessageBox.Show(x.Message, Resources.queue);
						}
					}
				}
				catch { }
			}
			// ReSharper disable once LocalizableElement
			foreach (string q in this.queues.Keys)
				this.toolStripComboBoxQueue.Items.Add(q);
			// The saved name is matched without regard to case. Setting SelectedIndex fires the
			// selection handler, and that handler is what loads the grid.
			for (int i = 0; i < this.toolStripComboBoxQueue.Items.Count; i++)
			{
				if (this.toolStripComboBoxQueue.Items[i].ToString().ToLower() == this.current.ToLower())
				{
					this.toolStripComboBoxQueue.SelectedIndex = i;
					break;
				}
			}
			// If nothing matched, the first queue is selected. For example, a saved name of "old"
			// with items "Default, Work" selects "Default".
			if (this.toolStripComboBoxQueue.SelectedIndex < 0)
				this.toolStripComboBoxQueue.SelectedIndex = 0;
			this.EnableToolstripButtons();
			this.dataGridViewFiles.Focus();
			// The grid is resynchronised with the folder every 1000 ms.
			this.refresh.Interval = 1000;
			this.refresh.Tick += Refresh_Tick;
			this.refresh.Start();
			// A second timer polls the registry every 500 ms for a request to show the window.
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
			t.Interval = 500;
			t.Tick += T_Tick;
			t.Start();
		}

		private void T_Tick(object sender, EventArgs e)
		{
			// ReSharper disable once LocalizableElement
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey("SOFTWARE\\GalviVel\\BelsaRel"))
			{
				// Any non-empty "show" value counts as a request. The value is deleted before the
				// queue UI opens, so each request is acted on once.
				string s = k.GetValue("show", "").ToString();
				if (s.Length > 0)
				{
					k.DeleteValue("show");
					Program.OpenQueue(Program.currentQueueMenu, this);
				}
			}
		}

		private void Refresh_Tick(object sender, EventArgs e)
		{
			// Lowercased names of the files now in the queue folder. Both sides of the comparison
			// are lowercased, so case differences never cause churn.
			HashSet<string> s = new HashSet<string>();
			// ReSharper disable once LocalizableElement
			foreach (string p in Directory.GetFiles(this.textBoxFolder.Text))
				s.Add(Path.GetFileName(p).ToLower());
			this.refreshing = true;
			lock (this.dataGridViewFiles)
			{
				// Rows are collected first and removed afterwards, because removing rows while
				// enumerating the same collection would break the loop.
				List<DataGridViewRow> remove = new List<DataGridViewRow>();
				foreach (DataGridViewRow r in this.dataGridViewFiles.Rows)
				{
					// ReSharper disable once LocalizableElement
					string p = r.Cells[1].Value.ToString().ToLower();
					if (!s.Contains(p))
						remove.Add(r);
				}
				foreach (DataGridViewRow r in remove)
					this.dataGridViewFiles.Rows.Remove(r);
				HashSet<string> found = new HashSet<string>();
				foreach (DataGridViewRow r in this.dataGridViewFiles.Rows)
					// ReSharper disable once LocalizableElement
					found.Add(r.Cells[1].Value.ToString().ToLower());
				// Files present on disk but not in the grid are appended already checked.
				foreach (string p in s)
				{
					if (!found.Contains(p))
					{
						try
						{
							// The folder is listed again to find the on-disk spelling. For
							// example, "scan.pdf" in s matches "…\Scan.PDF", and the row shows
							// "Scan.PDF".
							string t = Path.Combine(this.textBoxFolder.Text, p);
							// ReSharper disable once LocalizableElement
							FileInfo fi = new FileInfo(t);
							// ReSharper disable once LocalizableElement
							foreach (string q in Directory.GetFiles(this.textBoxFolder.Text))
							{
								if (t.ToLower() == q.ToLower())
								{
									this.dataGridViewFiles.Rows.Add(true, Path.GetFileName(q), fi.CreationTime.ToString("yyyy-MM-dd HH:mm:ss"));
									break;
								}
							}
						}
						catch { }
					}
				}
			}
			// The restore button is enabled when the Processing subfolder holds any file.
			this.buttonProcessing.Enabled = Directory.GetFiles(Path.Combine(this.textBoxFolder.Text, "Processing")).Length > 0;
			this.UpdateFiles();
			this.UpdateButtons();
			this.refreshing = false;
		}

		public Dictionary<string, string> GetQueues()
		{
			return this.queues;
		}

		public string GetSelected()
		{
			return this.current;
		}

		private void toolStripComboBoxQueue_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The outgoing queue's checked names are saved before the grid is cleared. Nothing is
			// saved on the very first selection, when crtQueue is empty.
			if (this.crtQueue.Length > 0)
			{
				this.checks[this.crtQueue] = new HashSet<string>();
				foreach (DataGridViewRow r in this.dataGridViewFiles.Rows)
				{
					if ((bool)r.Cells[0].Value)
						this.checks[this.crtQueue].Add(r.Cells[1].Value.ToString());
				}
			}
			// crtQueue is updated even when mask is set. After a rename, it therefore already
			// holds the new name.
			this.crtQueue = this.toolStripComboBoxQueue.Text;
			if (this.mask)
				return;
			bool resend = false;
			lock (this.dataGridViewFiles)
			{
				HashSet<string> s = new HashSet<string>();
				if (this.checks.ContainsKey(this.crtQueue))
					s = this.checks[this.crtQueue];
				this.dataGridViewFiles.Rows.Clear();
				this.textBoxFolder.Clear();
				if (this.toolStripComboBoxQueue.SelectedIndex >= 0)
				{
					this.textBoxFolder.Text = this.queues[this.toolStripComboBoxQueue.Text];
					// ReSharper disable once LocalizableElement
					foreach (string p in Directory.GetFiles(this.textBoxFolder.Text))
					{
						FileInfo fi = new FileInfo(p);
						string fn = Path.GetFileName(p);
						// A row starts checked only if its name was saved for this queue. On a
						// first visit every row is unchecked, unlike rows added by the timer or by
						// the user.
						this.dataGridViewFiles.Rows.Add(s.Contains(fn), fn, fi.CreationTime.ToString("yyyy-MM-dd HH:mm:ss"));
					}
					// Creating the Processing subfolder here guarantees that the GetFiles call
					// below and the timer's count can read it.
					string d = Path.Combine(this.textBoxFolder.Text, "Processing");
					Directory.CreateDirectory(d);
					// ReSharper disable once LocalizableElement
					string[] procs = Directory.GetFiles(d, "*.pdf");
					if (procs != null && procs.Length > 0)
						resend = true;
				}
				// The choice is persisted so the next start reselects it.
				this.current = this.toolStripComboBoxQueue.Text;
				using (RegistryKey key0 = Registry.CurrentUser.CreateSubKey("SOFTWARE\\GalviVel\\BelsaRel"))
				{
					try
					{
						key0.SetValue("queue-selected", this.current);
					}
					catch { }
				}
				this.dataGridViewFiles.Focus();
			}
			this.UpdateFiles();
			this.UpdateButtons();
			this.EnableToolstripButtons();
			// Set after UpdateButtons, because the restore button depends on the Processing folder
			// rather than on the grid.
			this.buttonProcessing.Enabled = resend;
			if (this.ChangeQueue != null)
				this.ChangeQueue();
		}

		private void UpdateFiles()
		{
			lock (this.dataGridViewFiles)
			{
				// The label is blank for an empty grid. Three rows read as "3 " followed by the
				// localised word for files.
				if (this.dataGridViewFiles.Rows.Count == 0)
					this.toolStripStatusLabelFiles.Text = "";
				else
					this.toolStripStatusLabelFiles.Text = this.dataGridViewFiles.Rows.Count.ToString() + " " + Resources.files;
			}
		}

		private void UpdateButtons()
		{
			// The selection buttons need at least one highlighted row. The all-rows buttons need
			// at least one row.
			this.buttonCheckSel.Enabled = this.buttonUncheckSel.Enabled = (this.dataGridViewFiles.SelectedRows.Count > 0);
			this.buttonCheckAll.Enabled = this.buttonUnceckAll.Enabled = (this.dataGridViewFiles.RowCount > 0);
			lock (this.dataGridViewFiles)
			{
				this.buttonView.Enabled = (this.dataGridViewFiles.SelectedRows.Count == 1);
				bool hasSelection = false;
				foreach (DataGridViewRow r in this.dataGridViewFiles.Rows)
				{
					// Convert.ToBoolean turns a null cell value into false, so rows with an unset
					// check cell count as unchecked.
					if (Convert.ToBoolean(r.Cells[0].Value))
					{
						hasSelection = true;
						break;
					}
				}
				// Delete and process are enabled as soon as one row is checked.
				this.buttonDelete.Enabled = this.buttonProcess.Enabled = hasSelection;
			}
		}

		private void dataGridViewFiles_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			lock (this.dataGridViewFiles)
			{
				// Commits a checkbox edit immediately. Otherwise the cell would keep the old value
				// until it loses focus, and UpdateButtons would read stale state.
				if (this.dataGridViewFiles.CurrentCell != null && this.dataGridViewFiles.CurrentCell.ColumnIndex == 0)
				{
					this.dataGridViewFiles.CommitEdit(DataGridViewDataErrorContexts.Commit);
					this.UpdateButtons();
				}
			}
		}

		private void dataGridViewFiles_SelectionChanged(object sender, EventArgs e)
		{
			if (!this.refreshing)
				this.UpdateButtons();
		}

		private void buttonCheckSel_Click(object sender, EventArgs e)
		{
			foreach (DataGridViewRow r in this.dataGridViewFiles.SelectedRows)
				r.Cells[0].Value = true;
			this.UpdateButtons();
		}

		private void buttonCheckAll_Click(object sender, EventArgs e)
		{
			lock (this.dataGridViewFiles)
			{
				foreach (DataGridViewRow r in this.dataGridViewFiles.Rows)
					r.Cells[0].Value = true;
			}
			this.UpdateButtons();
		}

		private void buttonUncheckSel_Click(object sender, EventArgs e)
		{
			lock (this.dataGridViewFiles)
			{
				foreach (DataGridViewRow r in this.dataGridViewFiles.SelectedRows)
					r.Cells[0].Value = false;
			}
			this.UpdateButtons();
		}

		private void buttonUnceckAll_Click(object sender, EventArgs e)
		{
			lock (this.dataGridViewFiles)
			{
				foreach (DataGridViewRow r in this.dataGridViewFiles.Rows)
					r.Cells[0].Value = false;
			}
			this.UpdateButtons();
		}

		private void buttonView_Click(object sender, EventArgs e)
		{
			lock (this.dataGridViewFiles)
			{
				if(this.dataGridViewFiles.SelectedRows.Count == 1)
					this.Open(this.dataGridViewFiles.SelectedRows[0]);
			}
		}

		private void Open(DataGridViewRow r)
		{
			string p = Path.Combine(this.textBoxFolder.Text, r.Cells[1].Value.ToString());
			// On Unix the path goes to xdg-open, quoted so that spaces stay in one argument.
			// Elsewhere the path is passed straight to Process.Start.
			if (Environment.OSVersion.Platform == PlatformID.Unix)
				Process.Start("xdg-open", "\"" + p + "\"");
			else
				Process.Start(p);
        }

		private void buttonDelete_Click(object sender, EventArgs e)
		{
			// The second button, No, is the default, so pressing Enter does not delete.
			if (MessageBox.Show(Resources.remove, Resources.queue, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				lock (this.dataGridViewFiles)
				{
					List<DataGridViewRow> remove = new List<DataGridViewRow>();
					foreach (DataGridViewRow r in this.dataGridViewFiles.Rows)
					{
						if ((bool)r.Cells[0].Value)
							remove.Add(r);
					}
					try
					{
						// Each file is deleted before its row is removed. The first failure ends
						// the loop: rows already handled stay removed and the rest stay listed.
						foreach (DataGridViewRow r in remove)
						{
							File.Delete(Path.Combine(this.textBoxFolder.Text, r.Cells[1].Value.ToString()));
							this.dataGridViewFiles.Rows.Remove(r);
						}
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message, Resources.queue);
					}
				}
			}
		}

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog d = new OpenFileDialog())
			{
				d.Filter = Resources. filter;
				d.Multiselect = true;
				if (d.ShowDialog() == DialogResult.OK)
				{
					lock (this.dataGridViewFiles)
					{
						foreach (string s in d.FileNames)
						{
							// On a name clash the suffix counts up from 001. For example, with
							// report.pdf and report_001.pdf present, the copy becomes
							// report_002.pdf. The suffixed name always ends in ".pdf".
							string x = Path.Combine(this.textBoxFolder.Text, Path.GetFileName(s));
							if (File.Exists(x))
							{
								int count = 1;
								while (true)
								{
									string y = Path.Combine(this.textBoxFolder.Text, Path.GetFileNameWithoutExtension(s) + "_" + count.ToString("000") + ".pdf");
									if (!File.Exists(y))
									{
										x = y;
										break;
									}
									count++;
								}
							}
							// Files added this way appear checked at once; the timer then finds
							// them already listed.
							File.Copy(s, x);
							// ReSharper disable once LocalizableElement
							FileInfo fi = new FileInfo(x);
							// ReSharper disable once LocalizableElement
							this.dataGridViewFiles.Rows.Add(true, Path.GetFileName(x), fi.CreationTime.ToString("yyyy-MM-dd HH:mm:ss"));
						}
					}
				}
			}
		}

		private void toolStripButtonNewQueue_Click(object sender, EventArgs e)
		{
			// The existing names are handed to the dialog.
			List<string> q = new List<string>();
			foreach (object s in this.toolStripComboBoxQueue.Items)
				q.Add(s.ToString());
			using (NewQueue f = new NewQueue(q.ToArray()))
			{
				if (f.ShowDialog() == DialogResult.OK)
				{
					string q1 = f.GetQueue();
					string f1 = f.GetFolder();
					// Assigning by key replaces the folder if the name already exists in the
					// dictionary.
					this.queues[q1] = f1;
					using (RegistryKey k = Registry.CurrentUser.CreateSubKey("SOFTWARE\\GalviVel\\BelsaRel"))
					{
						try
						{
							using RegistryKey k1 = k.CreateSubKey("queues");
							k1.SetValue(q1, f1);
						}
						catch { }
					}
					// ReSharper disable once LocalizableElement
					this.toolStripComboBoxQueue.SelectedIndex = this.toolStripComboBoxQueue.Items.Add(q1);
				}
			}
			this.EnableToolstripButtons();
		}

		private string[] GetDragFiles(DragEventArgs e)
		{
			// ReSharper disable once LocalizableElement
			List<string> l = new List<string>();
			// Only dropped paths whose extension is .pdf, compared in lowercase, are returned;
			// everything else is ignored.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				// ReSharper disable once PossibleNullReferenceException
				Array a = (Array)e.Data.GetData(DataFormats.FileDrop);
				if (a != null)
				{
					// ReSharper disable once AssignNullToNotNullAttribute
					string[] f = (string[])e.Data.GetData(DataFormats.FileDrop, false);
					foreach (string s in f)
					{
						// ReSharper disable once LocalizableElement
						if (Path.GetExtension(s.ToLower()) == ".pdf")
							l.Add(s);
					}
				}
			}
			return l.ToArray();
		}

		private void dataGridViewFiles_DragEnter(object sender, DragEventArgs e)
		{
			// The copy cursor is offered only while the drag carries at least one PDF.
			e.Effect = (this.GetDragFiles(e).Length > 0 ? DragDropEffects.Copy : DragDropEffects.None);
		}

		private void dataGridViewFiles_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = (this.GetDragFiles(e).Length > 0 ? DragDropEffects.Copy : DragDropEffects.None);
		}

		private void dataGridViewFiles_DragDrop(object sender, DragEventArgs e)
		{
			lock (this.dataGridViewFiles)
			{
				foreach (string s in this.GetDragFiles(e))
				{
					// ReSharper disable once LocalizableElement
					if (Path.GetExtension(s).ToLower() == ".pdf")
					{
						// ReSharper disable once UseObjectOrCollectionInitializer
						string x = Path.Combine(this.textBoxFolder.Text, Path.GetFileName(s));
						// Same suffix scheme as buttonAdd_Click, so a dropped file never
						// overwrites one already queued.
						if (File.Exists(x))
						{
							int count = 1;
							while (true)
							{
								string y = Path.Combine(this.textBoxFolder.Text, Path.GetFileNameWithoutExtension(s) + "_" + count.ToString("000") + ".pdf");
								if (!File.Exists(y))
								{
									x = y;
									break;
								}
								count++;
							}
						}
						try
						{
							// A failed copy is reported and the remaining dropped files are still
							// processed.
							File.Copy(s, x);
							// ReSharper disable once LocalizableElement
							FileInfo fi = new FileInfo(x);
							// ReSharper disable once LocalizableElement
							this.dataGridViewFiles.Rows.Add(true, Path.GetFileName(x), fi.CreationTime.ToString("yyyy-MM-dd HH:mm:ss"));
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message);
						}
					}
				}
			}
		}

		private void toolStripButtonRenameQueue_Click(object sender, EventArgs e)
		{
			List<string> q = new List<string>();
			foreach (object s in this.toolStripComboBoxQueue.Items)
				q.Add(s.ToString());
			using (RenameQueue f = new RenameQueue(q.ToArray()))
			{
				if (f.ShowDialog() == DialogResult.OK)
				{
					string q1 = f.GetQueue();
					// A rename keeps the folder and only moves it to the new key.
					string f1 = this.queues[this.current];
					this.queues.Remove(this.current);
					this.queues[q1] = f1;
					// mask stops the selection handler from reloading the grid while the old item
					// is removed and the new one is added and selected.
					this.mask = true;
					this.toolStripComboBoxQueue.Items.RemoveAt(this.toolStripComboBoxQueue.SelectedIndex);
					this.toolStripComboBoxQueue.SelectedIndex = this.toolStripComboBoxQueue.Items.Add(q1);
					this.mask = false;
					using (RegistryKey k = Registry.CurrentUser.CreateSubKey("SOFTWARE\\GalviVel\\BelsaRel"))
					{
						try
						{
							using RegistryKey k1 = k.CreateSubKey("queues");
							// The old registry value is deleted under the old name, which is why
							// current is reassigned only after this block.
							k1.DeleteValue(this.current);
							k1.SetValue(q1, f1);
						}
						catch { }
					}
					this.current = q1;
					using (RegistryKey k = Registry.CurrentUser.CreateSubKey("SOFTWARE\\GalviVel\\BelsaRel"))
					{
						try
						{
							k.SetValue("queue-selected", this.current);
						}
						catch { }
					}
					// Subscribers are notified here because the masked selection handler returned
					// before its own notification.
					if (this.ChangeQueue != null)
						this.ChangeQueue();
				}
			}
		}

		private void EnableToolstripButtons()
		{
			this.toolStripButtonRenameQueue.Enabled = this.toolStripComboBoxQueue.SelectedIndex >= 0;
			bool e = this.toolStripComboBoxQueue.SelectedIndex >= 0;
			// The Remove button is disabled when the only queue left is the default one, compared
			// without regard to case.
			if (this.toolStripComboBoxQueue.Items.Count == 1)
			{
				// ReSharper disable once LocalizableElement
				if (this.toolStripComboBoxQueue.Items[0].ToString().ToLower() == Resources.def.ToLower())
					e = false;
			}
			this.toolStripButtonRemove.Enabled = e;
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void toolStripButtonRemove_Click(object sender, EventArgs e)
		{
			// Confirmation defaults to No. The folder and its files stay on disk; only the queue
			// entry goes.
			if (MessageBox.Show(this, Resources.delQueue, "BelsaRel", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				if (this.toolStripComboBoxQueue.SelectedIndex >= 0)
				{
					this.queues.Remove(this.current);
					using (RegistryKey k = Registry.CurrentUser.CreateSubKey("SOFTWARE\\GalviVel\\BelsaRel"))
					{
						try
						{
							using RegistryKey k1 = k.CreateSubKey("queues");
							k1.DeleteValue(this.current);
						}
						catch { }
					}
					// Removing the selected item changes the selection, which runs the selection
					// handler.
					this.toolStripComboBoxQueue.Items.RemoveAt(this.toolStripComboBoxQueue.SelectedIndex);
					// When no queue remains, the default queue is recreated in memory and in the
					// registry and becomes the selection.
					if (this.toolStripComboBoxQueue.Items.Count == 0)
					{
						this.queues[Resources.def] = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BelsaRel", "Queue");
						this.current = Resources.def;
						using (RegistryKey k = Registry.CurrentUser.CreateSubKey("SOFTWARE\\GalviVel\\BelsaRel"))
						{
							try
							{
								k.SetValue("queue-selected", this.current);
								using RegistryKey k1 = k.CreateSubKey("queues");
								k1.SetValue(this.current, this.queues[this.current]);
							}
							catch { }
						}
						this.toolStripComboBoxQueue.Items.Add(this.current);
						this.toolStripComboBoxQueue.SelectedIndex = 0;
					}
					// Otherwise the first remaining queue is selected, so a queue is always shown.
					if (this.toolStripComboBoxQueue.SelectedIndex < 0)
						this.toolStripComboBoxQueue.SelectedIndex = 0;
				}
				this.EnableToolstripButtons();
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Cancelling the close keeps the form and its state alive. The Close button and the
			// window's close box both only hide it.
			this.Hide();
			e.Cancel = true;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.started = true;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// Minimizing after load hides the window instead of leaving it minimized.
			if (this.started && this.WindowState == FormWindowState.Minimized)
				this.Hide();
			else
				base.OnSizeChanged(e);
		}

		/// <summary>
		/// Resolves the executable that sits in the same directory as this assembly.
		/// </summary>
		private string GetApplication()
		{
			// ReSharper disable once AssignNullToNotNullAttribute
			return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "BraviFen.exe");
		}

		private void buttonProcess_Click(object sender, EventArgs e)
		{
			// ReSharper disable once LocalizableElement
			IntPtr h = QueuesFactory.OpenEvent(2031619, false, "BelsaRel");
			if (h != IntPtr.Zero)
			{
				MessageBox.Show(Resources.instance, Resources.queue);
				QueuesFactory.CloseHandle(h);
			}
			else
			{
				// The timer is stopped so that a tick cannot re-add or drop rows while checked
				// files move into Processing.
				this.refresh.Stop();
				lock (this.dataGridViewFiles)
				{
					string q = this.queues[this.current];
					string p = Path.Combine(q, "Processing");
					Directory.CreateDirectory(p);

					List<DataGridViewRow> pl = new List<DataGridViewRow>();
					List<string> s = new List<string>();
					List<string> d = new List<string>();
					foreach (DataGridViewRow r in this.dataGridViewFiles.Rows)
					{
						if ((bool)r.Cells[0].Value)
						{
							string n = Path.Combine(q, r.Cells[1].Value.ToString());
							string o = Path.Combine(p, Path.GetFileName(n));
							try
							{
								// An existing copy of the same name in Processing is overwritten.
								// Only files copied successfully are recorded for deletion and row
								// removal.
								File.Copy(n, o, true);
								// only what was copied leaves the queue
								pl.Add(r);
								s.Add(n);
								d.Add(o);
							}
							catch { }
						}
					}
					// ReSharper disable once NotAccessedVariable
					string files = "";
					// ReSharper disable once LocalizableElement
					foreach (string f in d)
						files += "|" + f;
					// ReSharper disable once LocalizableElement
					files = files.Trim('|');
					// The executable is started with the "/queue" argument and is not waited on.
					// The file list built above is not passed to it.
					using (Process braviFen = new Process())
					{
                        braviFen.StartInfo.FileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "BraviFen.exe");
                        braviFen.StartInfo.Arguments = "/queue";
                        braviFen.Start();
					}
					// The originals are deleted only after the launch, and each failure is
					// skipped. The successfully moved files now live only in Processing.
					foreach (string r in s)
					{
						try
						{
							File.Delete(r);
						}
						catch { }
					}
					foreach (DataGridViewRow r in pl)
						this.dataGridViewFiles.Rows.Remove(r);
                }
				// The timer is restarted after the grid already reflects the moves.
				this.refresh.Start();
				this.DialogResult = DialogResult.OK;
			}
		}

		private void buttonProcessing_Click(object sender, EventArgs e)
		{
			// The dialog works on the Processing subfolder. The paths it reports as Restored are
			// moved back into the queue.
			using (Processing p = new Processing(Path.Combine(this.textBoxFolder.Text, "Processing")))
			{
				if (p.ShowDialog() == DialogResult.OK)
				{
					lock (this.dataGridViewFiles)
					{
						foreach (string s in p.Restored)
						{
							try
							{
								// Restored files use the same suffix scheme to avoid name clashes.
								// Unlike added files, they come back unchecked. Any failure skips
								// that file silently.
								string x = Path.Combine(this.textBoxFolder.Text, Path.GetFileName(s));
								if (File.Exists(x))
								{
									int count = 1;
									while (true)
									{
										string y = Path.Combine(this.textBoxFolder.Text, Path.GetFileNameWithoutExtension(s) + "_" + count.ToString("000") + ".pdf");
										if (!File.Exists(y))
										{
											x = y;
											break;
										}
										count++;
									}
								}
								File.Move(s, x);
								// ReSharper disable once LocalizableElement
								FileInfo fi = new FileInfo(x);
								// ReSharper disable once LocalizableElement
								this.dataGridViewFiles.Rows.Add(false, Path.GetFileName(x), fi.CreationTime.ToString("yyyy-MM-dd HH:mm:ss"));
							}
							catch { }
						}
					}
					// Recomputed after the moves, so the button is disabled once Processing holds
					// no PDFs.
					bool resend = false;
					// ReSharper disable once LocalizableElement
					string d = Path.Combine(this.textBoxFolder.Text, "Processing");
					Directory.CreateDirectory(d);
					// ReSharper disable once LocalizableElement
					string[] procs = Directory.GetFiles(d, "*.pdf");
					if (procs != null && procs.Length > 0)
						resend = true;
					this.buttonProcessing.Enabled = resend;
				}
			}
		}

		private void dataGridViewFiles_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// A double-click on the header row gives index -1 and is ignored.
			if (e.RowIndex >= 0)
			{
				lock (this.dataGridViewFiles)
				{
					this.Open(this.dataGridViewFiles.Rows[e.RowIndex]);
				}
			}
		}

		private void contextMenuStripList_Opening(object sender, CancelEventArgs e)
		{
			// The menu copies the buttons' enabled states each time it opens, so UpdateButtons
			// stays the single place where the rules live. The add item is always enabled.
			this.checkSelectedToolStripMenuItem.Enabled = this.buttonCheckSel.Enabled;
			this.checkAllToolStripMenuItem.Enabled = this.buttonCheckAll.Enabled;
			this.uncheckSelectedToolStripMenuItem.Enabled = this.buttonUncheckSel.Enabled;
			this.uncheckAllToolStripMenuItem.Enabled = this.buttonUnceckAll.Enabled;
			this.deleteFilesToolStripMenuItem.Enabled = this.buttonDelete.Enabled;
			this.openToolStripMenuItem.Enabled = this.buttonView.Enabled;
			this.processFilesToolStripMenuItem.Enabled = this.buttonProcess.Enabled;
		}

		public void SetQueue(string selected)
		{
			// Setting the text of a drop-down-list combo box selects the matching item, so the
			// usual selection handler then runs.
			this.toolStripComboBoxQueue.Text = selected;
		}

		private void QueuesFactory_Load(object sender, EventArgs e)
		{
			// Opens the queue UI through Program only when the creator set ShowUI before the form
			// loaded.
			if (this.ShowUI)
				Program.OpenQueue(Program.currentQueueMenu, this);
		}

		protected override void Dispose(bool disposing)
		{
			// Frees designer-created components such as the context menu.
			if (disposing && this.components != null)
				this.components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The form starts minimized and hidden from the taskbar, which
		/// OnSizeChanged relies on once started is set.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(QueuesFactory));
			this.label2 = new Label();
			this.textBoxFolder = new TextBox();
			this.buttonFolder = new Button();
			this.dataGridViewFiles = new DataGridView();
			this.ColumnCheck = new DataGridViewCheckBoxColumn();
			this.ColumnPath = new DataGridViewTextBoxColumn();
			this.ColumnDate = new DataGridViewTextBoxColumn();
			this.contextMenuStripList = new ContextMenuStrip(this.components);
			this.checkSelectedToolStripMenuItem = new ToolStripMenuItem();
			this.checkAllToolStripMenuItem = new ToolStripMenuItem();
			this.uncheckSelectedToolStripMenuItem = new ToolStripMenuItem();
			this.uncheckAllToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem1 = new ToolStripSeparator();
			this.addFilesToolStripMenuItem = new ToolStripMenuItem();
			this.deleteFilesToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem2 = new ToolStripSeparator();
			this.openToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem3 = new ToolStripSeparator();
			this.processFilesToolStripMenuItem = new ToolStripMenuItem();
			this.label3 = new Label();
			this.buttonClose = new Button();
			this.statusStrip1 = new StatusStrip();
			this.toolStripStatusLabelFiles = new ToolStripStatusLabel();
			this.toolStrip1 = new ToolStrip();
			this.toolStripLabel1 = new ToolStripLabel();
			this.toolStripComboBoxQueue = new ToolStripComboBox();
			this.toolStripButtonNewQueue = new ToolStripButton();
			this.toolStripButtonRenameQueue = new ToolStripButton();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.toolStripButtonRemove = new ToolStripButton();
			this.buttonCheckSel = new Button();
			this.buttonCheckAll = new Button();
			this.buttonUnceckAll = new Button();
			this.buttonUncheckSel = new Button();
			this.buttonView = new Button();
			this.buttonProcess = new Button();
			this.buttonDelete = new Button();
			this.buttonAdd = new Button();
			this.buttonProcessing = new Button();
			((ISupportInitialize)this.dataGridViewFiles).BeginInit();
			this.contextMenuStripList.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// textBoxFolder
			// 
			resources.ApplyResources(this.textBoxFolder, "textBoxFolder");
			this.textBoxFolder.Name = "textBoxFolder";
			this.textBoxFolder.ReadOnly = true;
			// 
			// buttonFolder
			// 
			resources.ApplyResources(this.buttonFolder, "buttonFolder");
			this.buttonFolder.Name = "buttonFolder";
			this.buttonFolder.UseVisualStyleBackColor = true;
			// 
			// dataGridViewFiles
			// 
			this.dataGridViewFiles.AllowDrop = true;
			this.dataGridViewFiles.AllowUserToAddRows = false;
			this.dataGridViewFiles.AllowUserToDeleteRows = false;
			this.dataGridViewFiles.AllowUserToResizeColumns = false;
			this.dataGridViewFiles.AllowUserToResizeRows = false;
			resources.ApplyResources(this.dataGridViewFiles, "dataGridViewFiles");
			this.dataGridViewFiles.BackgroundColor = System.Drawing.SystemColors.Control;
			this.dataGridViewFiles.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewFiles.Columns.AddRange(new DataGridViewColumn[] {
				this.ColumnCheck,
				this.ColumnPath,
				this.ColumnDate});
			this.dataGridViewFiles.ContextMenuStrip = this.contextMenuStripList;
			this.dataGridViewFiles.Name = "dataGridViewFiles";
			this.dataGridViewFiles.RowHeadersVisible = false;
			this.dataGridViewFiles.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewFiles.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridViewFiles_CellDoubleClick);
			this.dataGridViewFiles.CurrentCellDirtyStateChanged += new EventHandler(this.dataGridViewFiles_CurrentCellDirtyStateChanged);
			this.dataGridViewFiles.SelectionChanged += new EventHandler(this.dataGridViewFiles_SelectionChanged);
			this.dataGridViewFiles.DragDrop += new DragEventHandler(this.dataGridViewFiles_DragDrop);
			this.dataGridViewFiles.DragEnter += new DragEventHandler(this.dataGridViewFiles_DragEnter);
			this.dataGridViewFiles.DragOver += new DragEventHandler(this.dataGridViewFiles_DragOver);
			// 
			// ColumnCheck
			// 
			resources.ApplyResources(this.ColumnCheck, "ColumnCheck");
			this.ColumnCheck.Name = "ColumnCheck";
			this.ColumnCheck.Resizable = DataGridViewTriState.False;
			// 
			// ColumnPath
			// 
			this.ColumnPath.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.ColumnPath, "ColumnPath");
			this.ColumnPath.Name = "ColumnPath";
			this.ColumnPath.ReadOnly = true;
			this.ColumnPath.Resizable = DataGridViewTriState.False;
			// 
			// ColumnDate
			// 
			resources.ApplyResources(this.ColumnDate, "ColumnDate");
			this.ColumnDate.Name = "ColumnDate";
			this.ColumnDate.ReadOnly = true;
			this.ColumnDate.Resizable = DataGridViewTriState.False;
			// 
			// contextMenuStripList
			// 
			this.contextMenuStripList.Items.AddRange(new ToolStripItem[] {
				this.checkSelectedToolStripMenuItem,
				this.checkAllToolStripMenuItem,
				this.uncheckSelectedToolStripMenuItem,
				this.uncheckAllToolStripMenuItem,
				this.toolStripMenuItem1,
				this.addFilesToolStripMenuItem,
				this.deleteFilesToolStripMenuItem,
				this.toolStripMenuItem2,
				this.openToolStripMenuItem,
				this.toolStripMenuItem3,
				this.processFilesToolStripMenuItem});
			this.contextMenuStripList.Name = "contextMenuStripList";
			this.contextMenuStripList.ShowImageMargin = false;
			resources.ApplyResources(this.contextMenuStripList, "contextMenuStripList");
			this.contextMenuStripList.Opening += new CancelEventHandler(this.contextMenuStripList_Opening);
			// 
			// checkSelectedToolStripMenuItem
			// 
			this.checkSelectedToolStripMenuItem.Name = "checkSelectedToolStripMenuItem";
			resources.ApplyResources(this.checkSelectedToolStripMenuItem, "checkSelectedToolStripMenuItem");
			this.checkSelectedToolStripMenuItem.Click += new EventHandler(this.buttonCheckSel_Click);
			// 
			// checkAllToolStripMenuItem
			// 
			this.checkAllToolStripMenuItem.Name = "checkAllToolStripMenuItem";
			resources.ApplyResources(this.checkAllToolStripMenuItem, "checkAllToolStripMenuItem");
			this.checkAllToolStripMenuItem.Click += new EventHandler(this.buttonCheckAll_Click);
			// 
			// uncheckSelectedToolStripMenuItem
			// 
			this.uncheckSelectedToolStripMenuItem.Name = "uncheckSelectedToolStripMenuItem";
			resources.ApplyResources(this.uncheckSelectedToolStripMenuItem, "uncheckSelectedToolStripMenuItem");
			this.uncheckSelectedToolStripMenuItem.Click += new EventHandler(this.buttonUncheckSel_Click);
			// 
			// uncheckAllToolStripMenuItem
			// 
			this.uncheckAllToolStripMenuItem.Name = "uncheckAllToolStripMenuItem";
			resources.ApplyResources(this.uncheckAllToolStripMenuItem, "uncheckAllToolStripMenuItem");
			this.uncheckAllToolStripMenuItem.Click += new EventHandler(this.buttonUnceckAll_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// addFilesToolStripMenuItem
			// 
			this.addFilesToolStripMenuItem.Name = "addFilesToolStripMenuItem";
			resources.ApplyResources(this.addFilesToolStripMenuItem, "addFilesToolStripMenuItem");
			this.addFilesToolStripMenuItem.Click += new EventHandler(this.buttonAdd_Click);
			// 
			// deleteFilesToolStripMenuItem
			// 
			this.deleteFilesToolStripMenuItem.Name = "deleteFilesToolStripMenuItem";
			resources.ApplyResources(this.deleteFilesToolStripMenuItem, "deleteFilesToolStripMenuItem");
			this.deleteFilesToolStripMenuItem.Click += new EventHandler(this.buttonDelete_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
			// 
			// openToolStripMenuItem
			// 
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
			this.openToolStripMenuItem.Click += new EventHandler(this.buttonView_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
			// 
			// processFilesToolStripMenuItem
			// 
			this.processFilesToolStripMenuItem.Name = "processFilesToolStripMenuItem";
			resources.ApplyResources(this.processFilesToolStripMenuItem, "processFilesToolStripMenuItem");
			this.processFilesToolStripMenuItem.Click += new EventHandler(this.buttonProcess_Click);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new ToolStripItem[] {
				this.toolStripStatusLabelFiles});
			resources.ApplyResources(this.statusStrip1, "statusStrip1");
			this.statusStrip1.Name = "statusStrip1";
			// 
			// toolStripStatusLabelFiles
			// 
			this.toolStripStatusLabelFiles.Name = "toolStripStatusLabelFiles";
			resources.ApplyResources(this.toolStripStatusLabelFiles, "toolStripStatusLabelFiles");
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new ToolStripItem[] {
				this.toolStripLabel1,
				this.toolStripComboBoxQueue,
				this.toolStripButtonNewQueue,
				this.toolStripButtonRenameQueue,
				this.toolStripSeparator1,
				this.toolStripButtonRemove});
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.RenderMode = ToolStripRenderMode.System;
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Margin = new Padding(8, 1, 0, 2);
			this.toolStripLabel1.Name = "toolStripLabel1";
			resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
			// 
			// toolStripComboBoxQueue
			// 
			this.toolStripComboBoxQueue.DropDownStyle = ComboBoxStyle.DropDownList;
			this.toolStripComboBoxQueue.Margin = new Padding(0);
			this.toolStripComboBoxQueue.Name = "toolStripComboBoxQueue";
			resources.ApplyResources(this.toolStripComboBoxQueue, "toolStripComboBoxQueue");
			this.toolStripComboBoxQueue.SelectedIndexChanged += new EventHandler(this.toolStripComboBoxQueue_SelectedIndexChanged);
			// 
			// toolStripButtonNewQueue
			// 
			resources.ApplyResources(this.toolStripButtonNewQueue, "toolStripButtonNewQueue");
			this.toolStripButtonNewQueue.Margin = new Padding(4, 1, 0, 2);
			this.toolStripButtonNewQueue.Name = "toolStripButtonNewQueue";
			this.toolStripButtonNewQueue.Click += new EventHandler(this.toolStripButtonNewQueue_Click);
			// 
			// toolStripButtonRenameQueue
			// 
			resources.ApplyResources(this.toolStripButtonRenameQueue, "toolStripButtonRenameQueue");
			this.toolStripButtonRenameQueue.Name = "toolStripButtonRenameQueue";
			this.toolStripButtonRenameQueue.Click += new EventHandler(this.toolStripButtonRenameQueue_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripButtonRemove
			// 
			resources.ApplyResources(this.toolStripButtonRemove, "toolStripButtonRemove");
			this.toolStripButtonRemove.Name = "toolStripButtonRemove";
			this.toolStripButtonRemove.Click += new EventHandler(this.toolStripButtonRemove_Click);
			// 
			// buttonCheckSel
			// 
			resources.ApplyResources(this.buttonCheckSel, "buttonCheckSel");
			this.buttonCheckSel.Name = "buttonCheckSel";
			this.buttonCheckSel.UseVisualStyleBackColor = true;
			this.buttonCheckSel.Click += new EventHandler(this.buttonCheckSel_Click);
			// 
			// buttonCheckAll
			// 
			resources.ApplyResources(this.buttonCheckAll, "buttonCheckAll");
			this.buttonCheckAll.Name = "buttonCheckAll";
			this.buttonCheckAll.UseVisualStyleBackColor = true;
			this.buttonCheckAll.Click += new EventHandler(this.buttonCheckAll_Click);
			// 
			// buttonUnceckAll
			// 
			resources.ApplyResources(this.buttonUnceckAll, "buttonUnceckAll");
			this.buttonUnceckAll.Name = "buttonUnceckAll";
			this.buttonUnceckAll.UseVisualStyleBackColor = true;
			this.buttonUnceckAll.Click += new EventHandler(this.buttonUnceckAll_Click);
			// 
			// buttonUncheckSel
			// 
			resources.ApplyResources(this.buttonUncheckSel, "buttonUncheckSel");
			this.buttonUncheckSel.Name = "buttonUncheckSel";
			this.buttonUncheckSel.UseVisualStyleBackColor = true;
			this.buttonUncheckSel.Click += new EventHandler(this.buttonUncheckSel_Click);
			// 
			// buttonView
			// 
			resources.ApplyResources(this.buttonView, "buttonView");
			this.buttonView.Name = "buttonView";
			this.buttonView.UseVisualStyleBackColor = true;
			this.buttonView.Click += new EventHandler(this.buttonView_Click);
			// 
			// buttonProcess
			// 
			resources.ApplyResources(this.buttonProcess, "buttonProcess");
			this.buttonProcess.Name = "buttonProcess";
			this.buttonProcess.UseVisualStyleBackColor = true;
			this.buttonProcess.Click += new EventHandler(this.buttonProcess_Click);
			// 
			// buttonDelete
			// 
			resources.ApplyResources(this.buttonDelete, "buttonDelete");
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.UseVisualStyleBackColor = true;
			this.buttonDelete.Click += new EventHandler(this.buttonDelete_Click);
			// 
			// buttonAdd
			// 
			resources.ApplyResources(this.buttonAdd, "buttonAdd");
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
			// 
			// buttonProcessing
			// 
			resources.ApplyResources(this.buttonProcessing, "buttonProcessing");
			this.buttonProcessing.Name = "buttonProcessing";
			this.buttonProcessing.UseVisualStyleBackColor = true;
			this.buttonProcessing.Click += new EventHandler(this.buttonProcessing_Click);
			// 
			// QueuesFactory
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.buttonProcessing);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonProcess);
			this.Controls.Add(this.buttonView);
			this.Controls.Add(this.buttonUnceckAll);
			this.Controls.Add(this.buttonUncheckSel);
			this.Controls.Add(this.buttonCheckAll);
			this.Controls.Add(this.buttonCheckSel);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.dataGridViewFiles);
			this.Controls.Add(this.buttonFolder);
			this.Controls.Add(this.textBoxFolder);
			this.Controls.Add(this.label2);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "QueuesFactory";
			this.ShowInTaskbar = false;
			this.WindowState = FormWindowState.Minimized;
			this.Load += new EventHandler(this.QueuesFactory_Load);
			((ISupportInitialize)this.dataGridViewFiles).EndInit();
			this.contextMenuStripList.ResumeLayout(false);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
