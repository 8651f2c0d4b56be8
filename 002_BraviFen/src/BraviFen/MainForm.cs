/*
 * Runs the main window that turns one or more PDF files into a list of letters, lets the user
 * split, merge, reorder, delete and flag them for shipping options, prices them through
 * Program.service and sends them. Each grid row's Tag holds a Doc with its own PDF and page
 * intervals, while currentSet holds the Doc list, source path and split area that the split,
 * merge, reload and print paths all share. Most edits end in ComputePrices, which rebuilds every
 * letter in the viewer to count pages and sheets, then CheckPages and EnablePrint gate sending by
 * per-option page limits. Window geometry, viewer width and splitter height are read from the
 * current-user registry in the constructor and written back in FormClosing. A process-wide message
 * filter maps keys to viewer navigation, zoom, delete and split.
 */
using AutoUpdate;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Text.RegularExpressions;

namespace BraviFen
{
	public class MainForm : Form, IMessageFilter
	{
		/// <summary>
		/// Smallest viewer width in pixels: the default and lower bound for viewerWidth, and
		/// vsViewer1_SizeChanged ignores narrower sizes.
		/// </summary>
		const int breite = 480;
		/// <summary>
		/// Working set of letters: source file path, Doc list, split area and split page. Reload
		/// clears it, ShowSet and both Split overloads fill it, and Print and Delete remove letters
		/// from it.
		/// </summary>
		Set currentSet = new Set();
		int initialSplitterDistance = 0;
		string pdfPath = "";
		internal static int timeout = 60000;
		int viewerWidth = breite;
		/// <summary>
		/// Static so the Balance and Groups setters can store values before any MainForm exists;
		/// SetUser copies both onto the form.
		/// </summary>
		static string balance = "";
		static List<Group> groups = new List<Group>();
		string tempPath = "";
		/// <summary>
		/// Row that ComputePrices is pricing. While set, GetPageCount, GetAddress and
		/// GetInternational read from this row instead of the viewer; after the loop it keeps
		/// pointing at the last priced row.
		/// </summary>
		DataGridViewRow priceRow = null;
		/// <summary>
		/// Position and size of the merge-order dialog, loaded from and saved to the registry;
		/// Empty means Merge centres the dialog over the form and uses its own size.
		/// </summary>
		Point mergeLocation = Point.Empty;
		Size mergeSize = Size.Empty;
		/// <summary>
		/// Files chosen in separate mode of the DD dialog. When non-empty, Reload processes them
		/// again instead of the single source file, and dropDirty records that rows were changed
		/// since, which enables Reset.
		/// </summary>
		List<string> dropList = new List<string>();
		bool dropDirty = false;
		/// <summary>
		/// Files passed on start. In queue mode (cmdQueue) a successful send makes FormClosing
		/// delete them, and Delete removes a letter's own source file.
		/// </summary>
		string[] files = null;
		bool cmdQueue = false;
		/// <summary>
		/// Last Normal or Maximized state seen by OnResize, so border style and the maximize button
		/// are switched only on a real change between the two.
		/// </summary>
		FormWindowState oldState = FormWindowState.Normal;
		internal static string logXml = "";
		/// <summary>
		/// Set for the duration of Revert so the cell-click and combo handlers ignore the values
		/// Revert itself writes back.
		/// </summary>
		bool inRevert = false;
		internal static bool pdf = false;
		/// <summary>
		/// Set while ComputePrices restores the selection so dataGridViewDocuments_SelectionChanged
		/// does not reload and rebuild the viewer again.
		/// </summary>
		bool ignoreChangeSelection = false;
		public static bool Printing
		{
			get
			{
				return printing;
			}
		}
		/// <summary>
		/// True while Print() runs: ComputePrices returns at once and RebuildPdf keeps the wait
		/// cursor.
		/// </summary>
		static bool printing = false;
		/// <summary>
		/// Set once a send completes; with cmdQueue it makes FormClosing delete the input files.
		/// </summary>
		static bool printed = false;
		/// <summary>
		/// Cleared around ClearDocuments in the split path so the selection change caused by
		/// clearing rows does not close the viewer and clear mainControl1.
		/// </summary>
		bool closePdf = true;
		/// <summary>
		/// Stops a second cancel click from running Close again.
		/// </summary>
		bool cancelling = false;
		/// <summary>
		/// Reads two machine-wide settings once per process: a log folder, blanked when that folder
		/// does not exist, and a pdf flag that is true only for the exact value "yes".
		/// </summary>
		static MainForm()
		{
			using(Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("{57e30e46-66c1-41de-b7e7-24eddc3f1b77}"))
			{
				if(k != null)
				{
					string folder = k.GetValue("folder", "").ToString();
					if(folder.Length > 0)
					{
						if(!Directory.Exists(folder))
						{
							folder = "";
						}
					}
					logXml = folder;
					pdf = k.GetValue("pdf", "no").ToString() == "yes";
				}
			}
		}
		/// <summary>
		/// Builds the form, restores saved geometry with sanity checks, accepts the start PDF only
		/// if it exists and passes mainControl1.CheckA4, loads the default profile and shows the
		/// set. pdfPath decides between one document and a file list handled later in OnShown.
		/// </summary>
		public MainForm(string pdfPath, string [] files, bool cmdQueue)
		{
			this.files = files;
			this.cmdQueue = cmdQueue;
			InitializeComponent();
			// Column 6 holds the registration levels; the item index equals Doc.Registered (0 to
			// 3), because rows elsewhere are filled with c.Items[d.Registered].
			DataGridViewComboBoxColumn c = (DataGridViewComboBoxColumn) dataGridViewDocuments.Columns[6];
			c.Items.Add(Properties.Resources.cb0);
			c.Items.Add(Properties.Resources.cb1);
			c.Items.Add(Properties.Resources.cb2);
			c.Items.Add(Properties.Resources.cb3);
			initialSplitterDistance = 160;
			using(Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\GalviVel\\BelsaRel"))
			{
				string vw = k.GetValue("viewer-width", breite).ToString();
				// A value that fails to parse leaves viewerWidth at 0, which the check below
				// raises to breite.
				Int32.TryParse(vw, out viewerWidth);
				if(viewerWidth < breite)
				{
					viewerWidth = breite;
				}
				// The value is written by FormClosing from SplitterDistance; anything below 160 is
				// raised to 160.
				initialSplitterDistance = Int32.Parse(k.GetValue("split-height", "160").ToString());
				if(initialSplitterDistance < 160)
				{
					initialSplitterDistance = 160;
				}
				// Stored as "x;y;width;height", e.g. "100;50;1200;800"; any other number of parts
				// is ignored.
				string loc = k.GetValue("position", "").ToString();
				bool maximized = k.GetValue("maximized", "no").ToString() == "yes";
				if(maximized)
				{
					WindowState = FormWindowState.Maximized;
				}
				if(loc.Length > 0)
				{
					string [] parts = loc.Split(';');
					if(parts.Length == 4)
					{
						Point p = new Point(Int32.Parse(parts[0]), Int32.Parse(parts[1]));
						Size s = new Size(Int32.Parse(parts[2]), Int32.Parse(parts[3]));
						// The location is used only if X is not negative and X and Y leave at
						// least 32 pixels of the primary working area, so the window cannot open
						// off screen to the right or bottom. When maximized, neither location nor
						// size is applied.
						if(p.X >= 0 && p.X < Screen.PrimaryScreen.WorkingArea.Width - 32 && p.Y < Screen.PrimaryScreen.WorkingArea.Height - 32)
						{
							if(maximized)
							{
							}
							else
							{
								Location = p;
							}
						}
						// A saved size smaller than MinimumSize in either direction is dropped and
						// the designer size stays.
						if(s.Width >= MinimumSize.Width && s.Height >= MinimumSize.Height)
						{
							if(maximized)
							{
							}
							else
							{
								Size = s;
							}
						}
					}
				}
				// Same format for the merge dialog; its size is kept even when its location is
				// rejected.
				string ml = k.GetValue("merge-position", "").ToString();
				if(ml.Length > 0)
				{
					string [] parts = ml.Split(';');
					if(parts.Length == 4)
					{
						Point p = new Point(Int32.Parse(parts[0]), Int32.Parse(parts[1]));
						Size s = new Size(Int32.Parse(parts[2]), Int32.Parse(parts[3]));
						if(p.X >= 0 && p.X < Screen.PrimaryScreen.WorkingArea.Width - 32 && p.Y < Screen.PrimaryScreen.WorkingArea.Height - 32)
						{
							mergeLocation = p;
						}
						mergeSize = s;
					}
				}
			}
			// On rejection the parameter is blanked, not the field, so currentSet.FilePath below
			// also becomes empty and ShowSet shows no rows.
			if(File.Exists(pdfPath) && mainControl1.CheckA4(pdfPath))
			{
				this.pdfPath = pdfPath;
			}
			else
			{
				pdfPath = "";
			}
			mainControl1.LoadProfile("", true);
			SetUser(Program.service.User);
			currentSet.FilePath = pdfPath;
			ShowSet(true);
			// Removes an updater executable left in the temp folder; failures are ignored and the
			// file is tried again on the next start.
			string p2 = Path.GetTempPath() + "Updater.exe";
			if(File.Exists(p2))
			{
				try
				{
					File.Delete(p2);
				}
				catch
				{
				}
			}
		}
		internal void SetUser(string user)
		{
			labelUser.Text = user;
			labelBal.Text = balance;
			mainControl1.SetGroups(groups);
		}
		/// <summary>
		/// The splitter distance is applied here, after layout, rather than in the constructor.
		/// Setting Panel2MinSize can throw when the current panel sizes cannot satisfy it, so that
		/// error is swallowed. A file list is processed only when no single PDF was accepted and
		/// either several files were given or queue mode is on.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			splitContainer1.SplitterDistance = initialSplitterDistance;
			try
			{
				splitContainer1.Panel2MinSize = 240;
			}
			catch
			{
			}
			if(pdfPath.Length == 0 && files != null && (files.Length > 1 || cmdQueue))
			{
				ProcessFiles(new List<string>(files));
			}
		}
		/// <summary>
		/// Removes spaces on either side of line breaks, then puts exactly one space before each
		/// carriage return. Example "A \r\n B" becomes "A\r\nB", then "A \r\nB".
		/// </summary>
		private string NormalizeAddress(string address)
		{
			address = address.Replace(" \n", "\n");
			address = address.Replace(" \r", "\r");
			address = address.Replace("\n ", "\n");
			address = address.Replace("\r ", "\r");
			address = address.Replace("\r", " \r");
			return address.Trim();
		}
		/// <summary>
		/// File name of the field pdfPath with every ampersand turned into an underscore; the
		/// constructor leaves that field empty when the start file is rejected.
		/// </summary>
		public string GetName()
		{
			return Path.GetFileName(pdfPath).Replace("&", "_");
		}
		/// <summary>
		/// Escapes the five XML special characters, writes line feeds as the character reference
		/// for a newline, then drops every character below space, so carriage returns and tabs
		/// disappear. Example "A&amp;B\r\nC" gives "A&amp;amp;B&amp;#xA;C".
		/// </summary>
		public static string AdjustAddress(string address)
		{
			string ad = address.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("'", "&apos;").Replace("\"", "&quot;");
			string ad1 = "";
			ad = ad.Replace("\n", "&#xA;");
			foreach(char c in ad)
			{
				if(c >= ' ')
				{
					ad1 += c.ToString();
				}
			}
			return ad1;
		}
		/// <summary>
		/// Sends one letter to the service and returns its XML reply, or null on failure. The PDF
		/// is rebuilt through mainControl1 first so the page count and content read from vsViewer1
		/// match what is sent. Without a Doc, all options come from mainControl1; with one, the
		/// address and shipping flags come from the Doc and colour, duplex and delay from
		/// mainControl1. sId ties all letters of one batch together.
		/// </summary>
		public XmlElement Print(Doc document, string name, string sId)
		{
			Cursor = Cursors.WaitCursor;
			mainControl1.RebuildPdf(false, true, new int[0], document.Registered > 0);
			XmlElement r;
			if(document == null)
			{
				r =
					Program.service.Print(
						mainControl1.GetGroupId(), mainControl1.Delayed, mainControl1.Duplex,
						mainControl1.Color, vsViewer1.GetPageCount(), name.Length > 0 ? name : GetName(),
						AdjustAddress(mainControl1.Address), vsViewer1.GetContent(mainControl1.Duplex), mainControl1.International,
						mainControl1.C4, mainControl1.Premium, mainControl1.Registered,
						sId
					);
			}
			else
			{
				r =
					Program.service.Print(
						mainControl1.GetGroupId(), mainControl1.Delayed, mainControl1.Duplex,
						mainControl1.Color, vsViewer1.Pdf.Pages.Count, name,
						AdjustAddress(document.Address), vsViewer1.GetContent(mainControl1.Duplex), document.International,
						document.C4, document.Premium, document.Registered, sId
					);
			}
			Cursor = Cursors.Default;
			return r;
		}
		public static string Balance
		{
			set
			{
				balance = value;
			}
		}
		public static List<Group> Groups
		{
			set
			{
				groups = value;
			}
		}
		private void resultControl1_Close()
		{
			vsViewer1.ClosePdf();
			Close();
		}
		/// <summary>
		/// Prices every letter in the grid and fills the per-row and total labels. For each row
		/// with a Doc it copies the letter's flags into mainControl1, loads its PDF into the viewer
		/// and rebuilds it with annotations to count pages. It then asks the service for one price
		/// or for a combined price. Returns false when the grid is empty, while printing, or when
		/// pricing fails; showError is handed to the single-letter price call.
		/// </summary>
		internal bool ComputePrices(bool view = false, bool showError = true)
		{
			if(dataGridViewDocuments.Rows.Count == 0)
			{
				labelNet.Text = "0";
				labelVa.Text = "0";
				labelBrut.Text = "0";
				labelBl.Text = "0";
				labelSe.Text = "0";
				return false;
			}
			else if(printing)
			{
				return false;
			}
			else
			{
				List<PriceData> lPriceData = new List<PriceData>();
				int lPages = 0;
				int lSheets = 0;
				int selected = -1;
				bool ok = true;
				// The selection is only restored afterwards when exactly one row was selected.
				if(dataGridViewDocuments.SelectedRows.Count == 1)
				{
					selected = dataGridViewDocuments.SelectedRows[0].Index;
				}
				foreach(DataGridViewRow r in dataGridViewDocuments.Rows)
				{
					priceRow = r;
					Doc d = r.Tag as Doc;
					if(d == null)
					{
						continue;
					}
					Vintasoft.Imaging.Pdf.PdfDocument copyPdf = null;
					mainControl1.International = d.International;
					mainControl1.C4 = d.C4;
					mainControl1.Premium = d.Premium;
					mainControl1.Registered = d.Registered;
					// With one row already shown in the viewer, its current PDF is rebuilt in
					// place; otherwise this letter's PDF is loaded first.
					if(dataGridViewDocuments.Rows.Count > 1 || vsViewer1.GetOrigPdf() != d.VsPdf)
						vsViewer1.SetPdf(d.VsPdf, true);
					copyPdf = RebuildPdf(true, true, true, view, new int[0], mainControl1.Registered > 0);
					if(copyPdf != null)
					{
							int pages = copyPdf.Pages.Count;
							int sheets = pages;
							if(mainControl1.Duplex)
							{
								// Duplex puts two pages on one sheet, rounded up: 5 pages give 3
								// sheets, 4 pages give 2.
								sheets = (pages + 1) / 2;
							}
							lPages += pages;
							lSheets += sheets;
							// Written as "pages / sheets", e.g. "5 / 3"; CheckPages, GetPageCount
							// and the cell-click handler split this on spaces and read parts[0] as
							// pages and parts[2] as sheets.
							priceRow.Cells[2].Value = pages.ToString() + " / " + sheets.ToString();
							CheckPages(priceRow);
							// The id is the row index as text, so the loop after pricing can find
							// the row again. priceRow is set, so GetName, GetAddress and
							// GetInternational answer for this row.
							PriceData pd =
								new PriceData(r.Index.ToString(), false, false,
								pages, GetName(), AdjustAddress(GetAddress("", mainControl1.Registered > 0)),
								GetInternational(), mainControl1.C4, mainControl1.Premium,
								mainControl1.Registered, d.first
							);
							mainControl1.AdjustPriceData(pd);
							lPriceData.Add(pd);
							// The first flag is passed only on a letter's first pricing and
							// cleared afterwards.
							d.first = false;
					}
				}
				PriceData price = null;
				// One letter goes through Price, which reports its own errors; several go through
				// Prices, whose null result marks failure.
				if(lPriceData.Count == 1)
				{
					ok = mainControl1.Price(lPriceData[0], showError);
					price = lPriceData[0];
				}
				else if(lPriceData.Count > 1)
				{
					price = mainControl1.Prices(lPriceData.ToArray());
					if(price == null)
					{
						ok = false;
					}
				}
				foreach(PriceData pd in lPriceData)
				{
					if(pd.id.Length > 0)
					{
						Int32 index = -1;
						Int32.TryParse(pd.id, out index);
						if(index >= 0)
						{
							DataGridViewRow r = dataGridViewDocuments.Rows[index];
							// The Tag keeps "net / vat / gross"; Print splits it on '/' and takes
							// the third part as the amount taken off the balance.
							r.Cells[7].Tag = pd.netto + " / " + pd.vat + " / " + pd.brutto;
							r.Cells[7].Value = pd.brutto;
						}
					}
				}
				if(price != null)
				{
					labelNet.Text = price.netto;
					labelVa.Text = price.vat;
					labelBrut.Text = price.brutto;
					labelBl.Text = lPages.ToString();
					labelSe.Text = lSheets.ToString();
				}
				// Pricing reloads the viewer row by row, so the previously selected row is
				// selected again with ignoreChangeSelection set to avoid another rebuild through
				// SelectionChanged.
				if(selected >= 0 && dataGridViewDocuments.Rows.Count > 1)
				{
					ignoreChangeSelection = true;
					dataGridViewDocuments.ClearSelection();
					dataGridViewDocuments.Rows[selected].Selected = true;
					ignoreChangeSelection = false;
				}
				return ok;
			}
		}
		/// <summary>
		/// Saves window geometry unless minimized, saves the default profile, offers to save a
		/// changed named profile, closes the viewer and deletes the temporary merged PDF. In queue
		/// mode after a send it also deletes the input files.
		/// </summary>
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if(WindowState != FormWindowState.Minimized)
			{
				using(Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\GalviVel\\BelsaRel"))
				{
					if(WindowState == FormWindowState.Normal)
					{
						k.SetValue("position", Location.X.ToString() + ";" + Location.Y.ToString() +
							";" + Size.Width.ToString() + ";" + Size.Height.ToString());
					}
					else
					{
						// When maximized, RestoreBounds is stored so the next start opens at the
						// normal-size position; the maximized flag is saved separately below.
						k.SetValue("position", RestoreBounds.Location.X.ToString() + ";" + RestoreBounds.Location.Y.ToString() +
							";" + RestoreBounds.Size.Width.ToString() + ";" + RestoreBounds.Size.Height.ToString());
					}
					k.SetValue("merge-position", mergeLocation.X.ToString() + ";" + mergeLocation.Y.ToString() +
						";" + mergeSize.Width.ToString() + ";" + mergeSize.Height.ToString());
					k.SetValue("viewer-width", viewerWidth.ToString());
					k.SetValue("split-height", splitContainer1.SplitterDistance.ToString());
					k.SetValue("maximized", WindowState == FormWindowState.Maximized ? "yes" : "no");
				}
			}
			mainControl1.SaveProfile("");
			if(mainControl1.GetCrtProfile().Length > 0)
			{
				if(mainControl1.IsDirty())
				{
					if(Program.MessageBox
					   (
						   Properties.Resources.profile, Program.messageBoxIcon.question,
						   false, false
					   ) == DialogResult.OK
					  )
					{
						mainControl1.SaveCrtProfile();
					}
				}
			}
			try
			{
				vsViewer1.ClosePdf();
			}
			catch
			{
			}
			if(tempPath.Length > 0)
			{
				try
				{
					File.Delete(tempPath);
				}
				catch
				{
				}
			}
			// Each Doc's PDF is disposed before any input file is deleted.
			if(cmdQueue && printed && files.Length > 0)
			{
				foreach(Doc d in currentSet.Documents)
				{
					if(!d.VsPdf.IsDisposed)
					{
						d.VsPdf.Dispose();
					}
				}
				foreach(string file in files)
				{
					if(currentSet.Documents.Exists(d => d.DoNotPrint && d.FilePath == file))
					{
						continue; // not sent (over its page limit): stays in Processing
					}
					try
					{
						File.Delete(file);
					}
					catch(Exception)
					{
					}
				}
			}
		}
		internal int[] forceFrontPages = new int[] { };
		/// <summary>
		/// Rebuilds the viewer's PDF for the selected letter and returns the rebuilt copy.
		/// Stationary and terms names go in by reference; if the viewer hands one back empty, that
		/// option is disabled in mainControl1. Without annotations no rectangles are passed; with
		/// them the service's rectangles are drawn, and the split-area overlay is put back while no
		/// split has happened yet.
		/// </summary>
		public Vintasoft.Imaging.Pdf.PdfDocument RebuildPdf(bool ann, bool force, bool fitWidth, bool show, int[] forceFrontPages, bool registered)
		{
			vsViewer1.ClearCachedImages();
			string stationary = mainControl1.Stationary;
			string agb = mainControl1.Agb;
			vsViewer1.Rebuilding = true;
			if(!ann)
			{
				if(printing)
				{
					Cursor = Cursors.WaitCursor;
				}
				Vintasoft.Imaging.Pdf.PdfDocument copyPdf = vsViewer1.RebuildPdf(ref stationary, ref agb, mainControl1.AgbAll, mainControl1.GetAtts(),
					null, true, fitWidth, mainControl1.Duplex, show, forceFrontPages, registered
				);
				if(stationary.Length == 0)
				{
					mainControl1.DisableStationary(mainControl1.Stationary);
				}
				if(agb.Length == 0)
				{
					mainControl1.DisableAgb(mainControl1.Agb);
				}
				vsViewer1.Rebuilding = false;
				roundButtonSplitPage.Enabled = vsViewer1.GetCurrentPage() > 1;
				if(!printing)
				{
					Cursor = Cursors.Default;
				}
				return copyPdf;
			}
			else
			{
				Cursor = Cursors.WaitCursor;
				vsViewer1.Rebuilding = true;
				var a = Program.service.Rects;
				// For registered letters the first rectangle slot takes the fourth one, the same
				// choice GetAddressRect makes for the address.
				if(registered)
					a[0] = a[3];
				Vintasoft.Imaging.Pdf.PdfDocument copyPdf = vsViewer1.RebuildPdf(ref stationary, ref agb, mainControl1.AgbAll, mainControl1.GetAtts(),
					a, true, fitWidth, mainControl1.Duplex, show, forceFrontPages, registered
				);
				if(stationary.Length == 0)
				{
					mainControl1.DisableStationary(mainControl1.Stationary);
				}
				if(agb.Length == 0)
				{
					mainControl1.DisableAgb(mainControl1.Agb);
				}
				roundButtonSplitPage.Enabled = vsViewer1.GetCurrentPage() > 1;
				vsViewer1.Rebuilding = false;
				// roundButtonReset stays disabled until a split or reload, and only methods above
				// 1 use an area, so the overlay is only added in that case.
				if(!roundButtonReset.Enabled)
				{
					if(mainControl1.GetSplitMethod() > 1)
					{
						vsViewer1.AddArea(currentSet.SplitArea);
					}
				}
				Cursor = Cursors.Default;
				vsViewer1.Rebuilding = false;
				return copyPdf;
			}
		}
		/// <summary>
		/// Page count of the row being priced, read from the "pages / sheets" text, e.g. "12 / 6"
		/// gives 12; falls back to the viewer's page count when no row is set or the text has
		/// another shape.
		/// </summary>
		public int GetPageCount()
		{
			if(priceRow != null)
			{
				string [] parts = priceRow.Cells[2].Value.ToString().Split(' ');
				if(parts.Length == 3)
				{
					return Int32.Parse(parts[0]);
				}
			}
			return vsViewer1.Pdf.Pages.Count;
		}
		/// <summary>
		/// Address of the row being priced; without such a row the text s is trimmed by
		/// mainControl1 for the registered or normal layout.
		/// </summary>
		public string GetAddress(string s, bool registered)
		{
			if(priceRow != null)
			{
				return priceRow.Cells[1].Value.ToString();
			}
			return mainControl1.TrimAddress(s, registered);
		}
		public bool GetInternational()
		{
			if(priceRow != null)
			{
				return (bool) priceRow.Cells[3].Value;
			}
			return mainControl1.International;
		}
		/// <summary>
		/// Application-wide key handling for the viewer. Key-down messages (0x100) carry Keys
		/// values for paging, Delete, Ctrl+Enter and F5; character messages (0x102) carry character
		/// codes for pan, zoom and fit modes, whose letters differ with Program.german. It returns
		/// false in every case, so the message still reaches its control.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			if(m.Msg == 0x102 || m.Msg == 0x100)
			{
				Control c = Control.FromHandle(m.HWnd);
				if(c != null)
				{
					// Controls whose type name contains box, but, list or tree keep their keys:
					// text and combo boxes, check boxes, buttons, lists and tree views get no
					// viewer shortcuts.
					string t = c.GetType().ToString().ToLower();
					if(t.IndexOf("box") >= 0 || t.IndexOf("but") >= 0 || t.IndexOf("list") >= 0 || t.IndexOf("tree") >= 0)
					{
						return false;
					}
					if(m.Msg == 0x100)
					{
						if((int) m.WParam == (int) Keys.PageDown)
						{
							vsViewer1.PageNext();
						}
						if((int) m.WParam == (int) Keys.PageUp)
						{
							vsViewer1.PagePrev();
						}
						if((int) m.WParam == (int) Keys.Home)
						{
							vsViewer1.PageFirst();
						}
						if((int) m.WParam == (int) Keys.End)
						{
							vsViewer1.PageLast();
						}
						if((int) m.WParam == (int) Keys.Delete)
						{
							Delete(false);
						}
						if((int) m.WParam == (int) Keys.Enter && (ModifierKeys & Keys.Control) == Keys.Control)
						{
							SplitCurrent();
						}
						if((int) m.WParam == (int) Keys.F5)
						{
							Refresh();
						}
					}
					else
					{
						// Character codes: 32 is space, 43 is '+', 45 is '-', and each letter is
						// matched as upper and lower case, e.g. 65 and 97 for A.
						if((int) m.WParam == 32)
						{
							vsViewer1.TogglePan();
						}
						if((int) m.WParam == 43)
						{
							vsViewer1.ZoomIn();
						}
						if((int) m.WParam == 45)
						{
							vsViewer1.ZoomOut();
						}
						if((int) m.WParam == 65 || (int) m.WParam == 97)
						{
							vsViewer1.ActualView();
						}
						if(Program.german)
						{
							if((int) m.WParam == 79 || (int) m.WParam == 111)
							{
								vsViewer1.BestFit();
							}
							if((int) m.WParam == 66 || (int) m.WParam == 98)
							{
								vsViewer1.FitWidth();
							}
						}
						else
						{
							if((int) m.WParam == 66 || (int) m.WParam == 98)
							{
								vsViewer1.BestFit();
							}
							if((int) m.WParam == 87 || (int) m.WParam == 119)
							{
								vsViewer1.FitWidth();
							}
						}
						if((int) m.WParam == 72 || (int) m.WParam == 104)
						{
							vsViewer1.FitHeight();
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// On screens whose working area is lower than 816 pixels the form is fitted to that height
		/// and panelUI scrolls, widened by a scroll bar so its content is not covered. The message
		/// filter is registered here, so PreFilterMessage only starts working from Load on.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e)
		{
			int h = SystemInformation.WorkingArea.Height;
			if(h < 816)
			{
				Location = new Point(Location.X, SystemInformation.WorkingArea.Top);
				MinimumSize = new Size(MinimumSize.Width, h);
				Size = new Size(Size.Width, h);
				panelUI.AutoScroll = true;
				panelUI.Size = new Size(panelUI.Size.Width + SystemInformation.VerticalScrollBarWidth, panelUI.Size.Height);
			}
			System.Windows.Forms.Application.AddMessageFilter(this);
			Init();
			Program.closeLogin = true;
		}
		/// <summary>
		/// mainControl1 is initialized only once; DoEvents lets pending messages run before
		/// RiseMethod(true).
		/// </summary>
		private void Init()
		{
			if(mainControl1.Initialized)
			{
			}
			else
			{
				mainControl1.Init();
				System.Windows.Forms.Application.DoEvents();
				mainControl1.RiseMethod(true);
			}
		}
		private bool loginControl1_Connected()
		{
			return false;
		}
		/// <summary>
		/// Narrows the form to 352 pixels with a fixed border; ShowViewer undoes this by adding
		/// viewerWidth back and allowing resizing again.
		/// </summary>
		private void HideViewer()
		{
			vsViewer1.Visible = false;
			MinimumSize = new Size(352, MinimumSize.Height);
			Size = new Size(352, Size.Height);
			FormBorderStyle = FormBorderStyle.FixedSingle;
		}
		private void ShowViewer()
		{
			using(Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\GalviVel\\BelsaRel"))
			{
				Size = new Size(Size.Width + viewerWidth, Size.Height);
				vsViewer1.Visible = true;
				MinimumSize = new Size(900, MinimumSize.Height);
				FormBorderStyle = FormBorderStyle.Sizable;
			}
		}
		private void ShowAbout()
		{
			Program.CreateAutoupdate();
			Program.autoUpdate.ShowAbout(false, Properties.Resources.ICO_64x64_white, "www.vendor.example", "www.belsarel.de", true);
		}
		private void toolStripButtonAbout_Click(object sender, EventArgs e)
		{
			ShowAbout();
		}
		/// <summary>
		/// The form starts TopMost (set in InitializeComponent) and is made topmost here; a
		/// one-shot two-second timer then clears TopMost so it comes to the front without staying
		/// above other windows.
		/// </summary>
		private void MainForm_Shown(object sender, EventArgs e)
		{
			Program.SetTopmost(this.Handle);
			System.Windows.Forms.Timer t2 = new System.Windows.Forms.Timer();
			t2.Interval = 2000;
			t2.Tick += new EventHandler(t2_Tick);
			t2.Start();
		}
		void t2_Tick(object sender, EventArgs e)
		{
			System.Windows.Forms.Timer t2 = sender as System.Windows.Forms.Timer;
			t2.Stop();
			t2.Dispose();
			TopMost = false;
		}
		private void closeButton1_Click(object sender, EventArgs e)
		{
			Close();
		}
		private void closeButton3_Click(object sender, EventArgs e)
		{
			WindowState = FormWindowState.Minimized;
		}
		private void closeButton4_Click(object sender, EventArgs e)
		{
			ShowAbout();
		}
		/// <summary>
		/// The form draws its own title area, so a hit test (0x84) over label3 is answered as
		/// caption, letting the user drag the window by that label. LParam packs the screen point,
		/// which the Point constructor splits into X and Y.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if(m.Msg == 0x84)
			{
				Point p = new Point((int) m.LParam);
				if(label3.RectangleToScreen(label3.ClientRectangle).Contains(p))
				{
					m.Result = new IntPtr(0x2/*HTCAPTION*/);
					return;
				}
			}
			base.WndProc(ref m);
		}
		/// <summary>
		/// Toggles between Maximized and Normal; a minimized window is left alone.
		/// </summary>
		private void closeButton2_Click(object sender, EventArgs e)
		{
			if(WindowState == FormWindowState.Maximized)
			{
				WindowState = FormWindowState.Normal;
			}
			else if(WindowState == FormWindowState.Normal)
			{
				WindowState = FormWindowState.Maximized;
			}
		}

		/// <summary>
		/// Maximizing removes the border and normalizing restores a sizable one. oldState changes
		/// only on these two transitions, so minimizing and restoring does not switch the border
		/// again.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if(WindowState == FormWindowState.Maximized)
			{
				if(oldState == FormWindowState.Normal)
				{
					oldState = WindowState;
					closeButton2.ReflectChanges(true);
					FormBorderStyle = FormBorderStyle.None;
				}
			}
			if(WindowState == FormWindowState.Normal)
			{
				if(oldState == FormWindowState.Maximized)
				{
					oldState = WindowState;
					closeButton2.ReflectChanges(false);
					FormBorderStyle = FormBorderStyle.Sizable;
				}
			}
		}
		/// <summary>
		/// Returns the element's text when its lang attribute equals Program.lang ignoring case,
		/// else an empty string.
		/// </summary>
		private string GetMessage(XmlElement el)
		{
			foreach(XmlAttribute a in el.Attributes)
			{
				if(a.Name == "lang")
				{
					if(a.Value.ToLower() == Program.lang.ToLower())
					{
						return el.InnerText;
					}
				}
			}
			return "";
		}
		/// <summary>
		/// Drops trailing non-digit characters such as a currency suffix, then parses with the
		/// current culture; a parse failure gives 0. Example "12.50 EUR" is cut to "12.50".
		/// </summary>
		private decimal ToDecimal(string text)
		{
			decimal v = 0;
			while(!Char.IsDigit(text[text.Length - 1]))
			{
				text = text.Substring(0, text.Length - 1);
			}
			Decimal.TryParse(text, out v);
			return v;
		}
		/// <summary>
		/// Sends all letters in the grid as one batch. The viewer is undocked and shrunk to 1x1
		/// while sending, then restored to its saved size. One row is sent and the form closes.
		/// Several rows are sent one by one with a running balance and a report. Letters over their
		/// page limit are skipped and stay in the grid.
		/// </summary>
		private void Print()
		{
			if(dataGridViewDocuments.Rows.Count > 1)
			{
				dataGridViewDocuments.MultiSelect = false;
				dataGridViewDocuments.ClearSelection();
			}
			printing = true;
			Cursor = Cursors.WaitCursor;
			Size sz = vsViewer1.Size;
			vsViewer1.Dock = DockStyle.None;
			vsViewer1.Size = new Size(1, 1);
			// One batch id covers every row of this send; each Print call passes it on.
			string id = Program.service.GetBatchId(dataGridViewDocuments.Rows.Count);
			int num_not_printed = 0;
			if(dataGridViewDocuments.Rows.Count == 1)
			{
				Doc doc = (Doc) (dataGridViewDocuments.Rows[0].Tag);
				if(doc.DoNotPrint)
				{
					num_not_printed++;
					vsViewer1.Visible = true;
					Program.MessageBox(Properties.Resources.notPrinted, Program.messageBoxIcon.ok, false, false);
				}
				else
				{
					string name = dataGridViewDocuments.Rows[0].Cells[0].Value.ToString();
					XmlElement rslt = Print(doc, name, id);
					if(rslt != null)
					{
						mainControl1.Enabled = false;
						roundButtonPrint.Enabled = false;
						string msg = GetMessage(rslt);
						if(msg.Length == 0)
						{
							foreach(XmlElement e in rslt.ChildNodes)
							{
								msg = GetMessage(e);
								if(msg.Length > 0)
								{
									break;
								}
							}
						}
						if(msg.Length == 0)
						{
							msg = Properties.Resources.printed;
						}
						pictureBoxPrint.Visible = false;
						Program.MessageBox(msg, Program.messageBoxIcon.ok, false, false);
						vsViewer1.ClosePdf();
						printed = true;
						Close();
					}
				}
			}
			else
			{
				string pl = "";
				mainControl1.Enabled = false;
				roundButtonPrint.Enabled = false;
				dataGridViewDocuments.ClearSelection();
				Application.DoEvents();
				foreach(DataGridViewRow r in dataGridViewDocuments.Rows)
				{
					// Rows hidden by the national/international filter are shown again before
					// sending.
					r.Visible = true;
				}
				Application.DoEvents();
				// The balance shown in labelBal is the start value for counting which letters
				// still fit into it.
				decimal m_Balance = ToDecimal(labelBal.Text);
				int num_printed_overdrawn = 0;
				int num_printed = 0;
				var printedRows = new List<DataGridViewRow>();
				DataGridViewRow selectedRow = null;
				if(dataGridViewDocuments.SelectedRows.Count == 1)
				{
					selectedRow = dataGridViewDocuments.SelectedRows[0];
				}
				for(int i = 0; i < dataGridViewDocuments.Rows.Count; i++)
				{
					DataGridViewRow r = dataGridViewDocuments.Rows[i];
					Doc doc = r.Tag as Doc;
					if(doc.DoNotPrint)
					{
						pl += r.Cells[0].Value.ToString() + " : " + Properties.Resources.notPrinted + "\r\n";
						num_not_printed++;
						continue;
					}
					printedRows.Add(r);
					pl += r.Cells[0].Value.ToString() + " : ";
					// Making a cell of this row current selects the row, and its SelectionChanged
					// handler loads this letter into the viewer; Print(doc, ...) reads page count
					// and content from the viewer, so this must happen first.
					dataGridViewDocuments.CurrentCell = r.Cells[1];
					Application.DoEvents();
					// Uses the "net / vat / gross" Tag from ComputePrices, e.g. "1.20 / 0.23 /
					// 1.43" takes 1.43 off the running balance.
					string[] parts = r.Cells[7].Tag.ToString().Split('/');
					if(parts.Length == 3)
					{
						decimal d = ToDecimal(parts[2]);
						m_Balance -= d;
					}
					XmlElement rslt = Print(doc, r.Cells[0].Value.ToString(), id);
					if(rslt != null)
					{
						// A letter counts as overdrawn once the running balance has gone below
						// zero.
						if(m_Balance >= 0)
						{
							num_printed++;
						}
						else
						{
							num_printed_overdrawn++;
						}
						string msg = "";
						foreach(XmlElement el in rslt.ChildNodes)
						{
							if(el.HasAttribute("lang"))
							{
								if(el.Attributes["lang"].Value.ToLower() == Program.lang.ToLower())
								{
									msg = el.InnerText;
								}
							}
						}
						if(msg.Length == 0)
						{
							msg = Properties.Resources.printed;
						}
						pl += msg + "\r\n";
					}
					else
					{
						// Only a failure on the first row stops the batch and restores the form; a
						// later failure leaves that row's report line without a result and the
						// batch goes on.
						if(i == 0)
						{
							mainControl1.Enabled = true;
							roundButtonPrint.Enabled = true;
							Cursor = Cursors.Default;
							dataGridViewDocuments.MultiSelect = true;
							vsViewer1.Size = sz;
							vsViewer1.Dock = DockStyle.Fill;
							printing = false;
							return;
						}
					}
				}
				pl += "\r\n" + num_printed.ToString() + Properties.Resources.sent;
				dataGridViewDocuments.ClearSelection();
				pictureBoxPrint.Visible = false;
				roundButtonPrint.Enabled = false;
				roundButtonReset.Enabled = false;
				toolStripMenuItemReload.Enabled = roundButtonReset.Enabled;
				Program.MessageBox(pl, Program.messageBoxIcon.ok, true, false);
				printed = true;
				// If nothing was held back the form closes; otherwise the sent rows are removed
				// and disposed so only letters over their limit remain, and the previous selection
				// is restored if its row is still there.
				if(num_not_printed == 0)
				{
					Close();
				}
				else
				{
					foreach(var r in printedRows)
					{
						if(r == selectedRow)
						{
							selectedRow = null;
						}
						dataGridViewDocuments.Rows.Remove(r);
						Doc doc = r.Tag as Doc;
						doc.Dispose();
						currentSet.Documents.Remove(doc);
					}
				}
				if(selectedRow != null)
				{
					selectedRow.Selected = true;
				}
			}
			Cursor = Cursors.Default;
			dataGridViewDocuments.MultiSelect = true;
			vsViewer1.Size = sz;
			vsViewer1.Dock = DockStyle.Fill;
			printing = false;
			// In queue mode the form always closes after a send attempt.
			if(cmdQueue)
			{
				Close();
			}
		}
		private void roundButtonPrint_Click(object sender, EventArgs e)
		{
			Print();
		}
		/// <summary>
		/// Draws the fixed title text centred in the label.
		/// </summary>
		private void labelTitle_Paint(object sender, PaintEventArgs e)
		{
			using(System.Drawing.StringFormat drawFormat = new System.Drawing.StringFormat())
			{
				drawFormat.Alignment = System.Drawing.StringAlignment.Center;
				drawFormat.LineAlignment = System.Drawing.StringAlignment.Center;
				drawFormat.Trimming = System.Drawing.StringTrimming.None;
				e.Graphics.DrawString("BelsaRel", labelTitle.Font, SystemBrushes.WindowText, labelTitle.ClientRectangle, drawFormat);
			}
		}
		internal void SetViewerColor(bool color)
		{
			vsViewer1.SetColor(color);
		}
		/// <summary>
		/// Reads the sender address from mainControl1 into the tooltip and the address column. Rows
		/// without a Doc get that text; rows with one get their own address read again from the
		/// address rectangle on their first page.
		/// </summary>
		private void pictureBoxUser_Click(object sender, EventArgs e)
		{
			string a = mainControl1.AddressFilter(true, "");
			toolTip1.SetToolTip(pictureBoxUser, a);
			foreach(DataGridViewRow r in dataGridViewDocuments.Rows)
			{
				if(r.Tag == null)
				{
					r.Cells[1].Value = NormalizeAddress(a);
				}
				else
				{
					Doc d = (Doc) r.Tag;
					r.Cells[1].Value = d.Address = NormalizeAddress(mainControl1.AddressFilter(false,
						VsViewer.GetText(GetAddressRect(d), d.VsPdf, 0)));
				}
			}
		}
		private void pictureBox4_Click(object sender, EventArgs e)
		{
			using(Login f = new Login(this))
			{
				f.ShowBorder = true;
				f.ControlBox = false;
				f.StartPosition = FormStartPosition.CenterParent;
				f.ShowDialog();
			}
		}
		/// <summary>
		/// Disposes the PDF of every row and clears the grid. From a split, rows marked notSplited
		/// keep their PDF because Split puts those Docs back into the grid; disposal errors are
		/// ignored.
		/// </summary>
		void ClearDocuments(bool fromSplit)
		{
			foreach(DataGridViewRow r in dataGridViewDocuments.Rows)
			{
				if(r.Tag != null)
				{
					Doc d = r.Tag as Doc;
					if(fromSplit)
					{
						if(d.notSplited)
						{
							continue;
						}
					}
					if(d.VsPdf != null)
					{
						try
						{
							d.VsPdf.Dispose();
						}
						catch
						{
						}
					}
				}
			}
			dataGridViewDocuments.Rows.Clear();
		}
		/// <summary>
		/// Clears the grid and viewer and shows currentSet again. With no Docs yet, a single row is
		/// made for the whole file and the letter takes over the viewer's PDF; with Docs, the file
		/// is opened and split again with the current method and criteria. select copies the set's
		/// all-pages setting into mainControl1.
		/// </summary>
		void ShowSet(bool select)
		{
			ClearDocuments(false);
			vsViewer1.ClosePdf();
			if(select)
			{
				mainControl1.AllPages = currentSet.AllPages;
			}
			if(currentSet.FilePath.Length > 0 && File.Exists(currentSet.FilePath))
			{
				if(currentSet.Documents.Count == 0)
				{
					DataGridViewComboBoxColumn c = (DataGridViewComboBoxColumn) dataGridViewDocuments.Columns[6];
					// Values follow the column order: number, address, pages, international, C4,
					// premium, registration level, gross price, status image.
					int ndx = dataGridViewDocuments.Rows.Add(new object [] { 1, "", "", mainControl1.International, false, false, c.Items[0].ToString(),
						currentSet.Price.Brutto.Replace(',', '.'), Properties.Resources.empty16x16
					});
					if(dropList.Count > 0)
					{
						if(dropDirty)
						{
							roundButtonReset.Enabled = true;
							toolStripMenuItemReload.Enabled = roundButtonReset.Enabled;
						}
					}
					// Same "net / vat / gross" text that ComputePrices writes, so Print can read
					// the amount before any repricing.
					dataGridViewDocuments.Rows[ndx].Cells[7].Tag = currentSet.Price.ToString();
					dataGridViewDocuments.Rows[ndx].Selected = true;
					Doc d = new Doc(mainControl1);
					d.VsPdf = vsViewer1.GetOrigPdf();
					// the letter owns the document now: the viewer no longer disposes it
					vsViewer1.SetPdf(d.VsPdf, false);
					d.Address = mainControl1.Address;
					d.International = International(d.Address);
					dataGridViewDocuments.Rows[ndx].Cells[1].Value = NormalizeAddress(mainControl1.Address);
					mainControl1.International = d.International;
					mainControl1.C4 = d.C4;
					mainControl1.Premium = d.Premium;
					mainControl1.Registered = d.Registered;
					// The whole file is one interval, pages 1 to the last.
					d.Intervals.Add(new Interval(1, d.VsPdf.Pages.Count));
					dataGridViewDocuments.Rows[ndx].Tag = d;
					EnableSplit();
					UpdateButtons();
				}
				else
				{
					if(File.Exists(currentSet.FilePath))
					{
						Vintasoft.Imaging.Pdf.PdfDocument d = new Vintasoft.Imaging.Pdf.PdfDocument(currentSet.FilePath);
						Split(d, mainControl1.GetSplitMethod(),
							mainControl1.SplitCriteria, mainControl1.International, mainControl1.Combine
						);
						d.Dispose();
					}
				}
			}
		}
		/// <summary>
		/// Applies a clicked shipping flag (columns 3, 4, 5) to the row's letter and reprices.
		/// Checking a box on a letter with more sheets than the option allows (190, 8 or 90) is
		/// reverted instead. Column 6 is made read-only while a letter is international.
		/// </summary>
		private void dataGridViewDocuments_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if(inRevert || dataGridViewDocuments.RowCount == 0)
			{
				return;
			}
			DataGridViewRow r = dataGridViewDocuments.Rows[e.RowIndex];
			// A check-box cell only shows its new value after the edit is committed; without this
			// the old state would be read below.
			dataGridViewDocuments.CommitEdit(DataGridViewDataErrorContexts.Commit);
			string [] parts = r.Cells[2].Value.ToString().Split(' ');
			int num_pages = 0;
			if(parts.Length == 3)
			{
				num_pages = Int32.Parse(parts[2]);
			}
			if(e.ColumnIndex == 3)
			{
				if(r.Tag != null)
				{
					Doc d = r.Tag as Doc;
					if(d != null)
					{
						bool new_bool = (bool) r.Cells[3].Value;
						if(new_bool == true && num_pages > 190)
						{
							Revert(3);
						}
						else
						{
                            d.International = new_bool;
                            mainControl1.International = new_bool;
                            ComputePrices(false, true);
                        }
					}
					Doc dd = (Doc) r.Tag;
					dd.International = (bool) r.Cells[3].Value;
					// International letters cannot be registered: the level goes back to 0, the
					// viewer reloads and the address is read again from the normal address
					// rectangle.
					if(dd.International && dd.Registered > 0)
					{
						DataGridViewComboBoxCell c =
							(DataGridViewComboBoxCell) dataGridViewDocuments.Rows[e.RowIndex].Cells[6];
						c.Value = c.Items[0].ToString();
						mainControl1.Registered = dd.Registered = 0;
						SelectionChanged(false);
						r.Cells[1].Value = dd.Address = NormalizeAddress(mainControl1.AddressFilter(false,
							VsViewer.GetText(GetAddressRect(dd), dd.VsPdf, 0)
						));
						ComputePrices(false, true);
					}
				}
				mainControl1.International = (bool) r.Cells[3].Value;
				dataGridViewDocuments.Rows[e.RowIndex].Cells[6].ReadOnly = mainControl1.International;
				CheckPages(r);
				UpdateLetterButtons();
			}
			if(e.ColumnIndex == 4)
			{
				if(r.Tag != null)
				{
					Doc d = r.Tag as Doc;
					if(d != null)
					{
						bool new_bool = (bool) r.Cells[4].Value;
						if(new_bool == true && num_pages > 8)
						{
							Revert(4);
						}
						else
						{
                            d.C4 = new_bool;
                            mainControl1.C4 = new_bool;
                            ComputePrices(false, true);
                        }
					}
				}
				CheckPages(r);
			}
			if(e.ColumnIndex == 5)
			{
				if(r.Tag != null)
				{
					Doc d = r.Tag as Doc;
					if(d != null)
					{
						bool new_bool = (bool) r.Cells[5].Value;
						if(new_bool == true && num_pages > 90)
						{
							Revert(5);
						}
						else
						{
                            d.Premium = new_bool;
                            mainControl1.Premium = new_bool;
                            ComputePrices(false, true);
                        }
					}
				}
				CheckPages(r);
			}
		}
		internal void SetControlColor(bool color)
		{
			mainControl1.SetColor(color);
		}
		/// <summary>
		/// Undoes a change in column v of the current row and moves the current cell to column 0,
		/// which ends editing. Only column 3 shows a message, either the address text or the limit
		/// message with 90 replaced by 190. Column 6 resets the open combo box to its first item.
		/// </summary>
		void Revert(int v, bool address = false)
		{
			inRevert = true;
			if(v == 3)
			{
				MessageBox.Show(address ? Properties.Resources.address :
					Properties.Resources.msg1.Replace("90", "190"), "BelsaRel");
			}
			int i = dataGridViewDocuments.CurrentCell.RowIndex;
			switch(v)
			{
				case 3:
					dataGridViewDocuments.Rows[i].Cells[3].Value  = false;
					dataGridViewDocuments.CurrentCell = dataGridViewDocuments.Rows[i].Cells[0];
					break;
				case 4:
					dataGridViewDocuments.Rows[i].Cells[4].Value = false;
					dataGridViewDocuments.CurrentCell = dataGridViewDocuments.Rows[i].Cells[0];
					break;
				case 5:
					dataGridViewDocuments.Rows[i].Cells[5].Value = false;
					dataGridViewDocuments.CurrentCell = dataGridViewDocuments.Rows[i].Cells[0];
					break;
				case 6:
					if(editingCombo != null)
					{
						editingCombo.SelectedIndex = 0;
					}
					dataGridViewDocuments.CurrentCell = dataGridViewDocuments.Rows[i].Cells[0];
					break;
			}
			inRevert = false;
		}
		/// <summary>
		/// Enables the list buttons and menu items from the selected letters. Sheets are counted
		/// per letter (duplex halves, rounded up). Merge needs more than one selected row and at
		/// most 550 sheets in total. International needs every letter at 190 sheets or fewer and
		/// none registered. Registration and premium items need every letter at 90 or fewer, and C4
		/// needs 8 or fewer. Any international letter disables the registration items.
		/// </summary>
		private void UpdateLetterButtons()
		{
			int pages = 0;
			bool be = true;
			bool ba = false;
			bool c4 = true;
			bool tight = true;
			bool reg = false;
			foreach(DataGridViewRow r in dataGridViewDocuments.SelectedRows)
			{
				Doc doc = (Doc) r.Tag;
				if(doc != null)
				{
					if(doc.Registered > 0)
					{
						reg = true;
					}
					if(doc.International)
					{
						ba = true;
					}
					if(doc.VsPdf != null)
					{
						int n = doc.VsPdf.Pages.Count;
						int m = 0;
						if(mainControl1.Duplex)
						{
							m = (n + 1) / 2;
						}
						else
						{
							m = n;
						}
						pages += m;
						if(m > 8)
						{
							c4 = false;
						}
						if(m > 190)
						{
							be = false;
						}
						if(m > 90)
						{
							tight = false;
						}
					}
				}
			}
			roundButtonDelete.Enabled = dataGridViewDocuments.SelectedRows.Count > 0;
			roundButtonSelect.Enabled = dataGridViewDocuments.Rows.Count > 0;
			roundButtonMerge.Enabled = dataGridViewDocuments.SelectedRows.Count > 1 && pages <= 550;
			roundButtonRegistered.Enabled = roundButtonPremium.Enabled =
				roundButtonC4.Enabled = roundButtonNational.Enabled = dataGridViewDocuments.SelectedRows.Count > 0;
			roundButtonInternational.Enabled = dataGridViewDocuments.SelectedRows.Count > 0 && be && !reg;
			toolStripMenuItemReg.Enabled = toolStripMenuItemRegPost.Enabled =
				toolStripMenuItemRegPers.Enabled = toolStripMenuItemSetPremium.Enabled = tight;
			toolStripMenuItemSet.Enabled = c4;
			if(ba)
			{
				toolStripMenuItemReg.Enabled = toolStripMenuItemRegPost.Enabled =
					toolStripMenuItemRegPers.Enabled = false;
			}
		}
		/// <summary>
		/// Loads the single selected letter into the viewer and rebuilds it with its front pages
		/// and address layout, then re-enables the controls unless printing. With zero or several
		/// rows selected the viewer and mainControl1 are cleared, unless closePdf suppresses that
		/// during a split.
		/// </summary>
		private void SelectionChanged(bool remove)
		{
			if(dataGridViewDocuments.SelectedRows.Count == 1)
			{
				DataGridViewRow r = dataGridViewDocuments.SelectedRows[0];
				// A lone row without a Doc shows the source file itself.
				if(r.Tag == null && dataGridViewDocuments.Rows.Count == 1)
				{
					if(File.Exists(currentSet.FilePath))
					{
						this.Cursor = Cursors.WaitCursor;
						vsViewer1.ClearCachedImages();
						vsViewer1.OpenPdf(currentSet.FilePath);
						RebuildPdf(true, true, true, true, new int[0], false);
						this.Cursor = Cursors.Default;
					}
				}
				else
				{
					this.Cursor = Cursors.WaitCursor;
					Doc d = r.Tag as Doc;
					if(d.notSplited)
					{
						vsViewer1.ClearCachedImages();
						vsViewer1.SetPdf(d.VsPdf, false);
					}
					else
					{
						mainControl1.International = d.International;
						vsViewer1.ClearCachedImages();
						vsViewer1.SetPdf(d.VsPdf, remove);
					}
					RebuildPdf(true, true, true, true, d.GetFrontPages(), d.Registered > 0);
					this.Cursor = Cursors.Default;
				}
				if(!printing)
				{
					mainControl1.Enabled = true;
					roundButtonPrint.Enabled = true;
				}
			}
			else
			{
				if(closePdf)
				{
					vsViewer1.ClosePdf();
					vsViewer1.Clear();
					mainControl1.Clear();
					vsViewer1.ClearCachedImages();
					toolTip1.SetToolTip(pictureBoxUser, "");
				}
			}
			UpdateLetterButtons();
			EnableSplit();
		}
		private void dataGridViewDocuments_SelectionChanged(object sender, EventArgs e)
		{
			if(!ignoreChangeSelection)
			{
				SelectionChanged(true);
			}
		}
		/// <summary>
		/// Enables splitting when rows are selected and the method has what it needs: criteria text
		/// for methods below 3, nothing extra for method 3. Method 0 also needs a whole page count
		/// of at least 1 that some selected letter exceeds, e.g. criteria "3" with letters of 2 and
		/// 5 pages is enabled by the 5-page one.
		/// </summary>
		internal void EnableSplit()
		{
			bool b = false;
			if(dataGridViewDocuments.SelectedRows.Count > 0)
			{
				int m = mainControl1.GetSplitMethod();
				b = ((m < 3 && mainControl1.SplitCriteria.Length > 0) || m == 3);
				if(m == 0)
				{
					int num = 0;
					Int32.TryParse(mainControl1.SplitCriteria, out num);
					if(num < 1)
					{
						b = false;
					}
					bool ok = false;
					foreach(DataGridViewRow r in dataGridViewDocuments.SelectedRows)
					{
						var dd = (Doc) r.Tag;
						if(dd != null)
						{
							if(dd.VsPdf != null)
							{
								if(dd.VsPdf.Pages.Count > num)
								{
									ok = true;
									break;
								}
							}
						}
					}
					if(!ok)
					{
						b = false;
					}
				}
			}
			mainControl1.EnableSplit(b);
			toolStripMenuItemSplit.Enabled = b;
		}
		/// <summary>
		/// Adds pages page1 to page2, 1-based and inclusive, to a new document; e.g. 3 and 5 take
		/// indices 2, 3 and 4.
		/// </summary>
		public Vintasoft.Imaging.Pdf.PdfDocument ExtractPdfPages(Vintasoft.Imaging.Pdf.PdfDocument pdf, int page1, int page2)
		{
			var pd = new Vintasoft.Imaging.Pdf.PdfDocument();
			for(int p = page1 - 1; p < page2; p++)
			{
				pd.Pages.Add(pdf.Pages[p]);
			}
			return pd;
		}
		/// <summary>
		/// Turns a wildcard pattern into a regex: ? is one character, * any run, # one digit, and
		/// regex characters listed here are escaped. The match is unanchored, so it hits anywhere
		/// in the text, and only the text is lowercased here. Example "page ?#" becomes "page
		/// .[0-9]".
		/// </summary>
		bool MatchWild(string key, string text)
		{
			string s = key.Replace(".", @"\.");
			s = s.Replace("?", ".");
			s = s.Replace("*", ".*");
			s = s.Replace("^", @"\^");
			s = s.Replace("$", @"\$");
			s = s.Replace("[", @"\[");
			s = s.Replace("]", @"\]");
			s = s.Replace("(", @"\(");
			s = s.Replace(")", @"\)");
			s = s.Replace("+", @"\+");
			s = s.Replace("|", @"\|");
			s = s.Replace("<", @"\<");
			s = s.Replace(">", @"\>");
			s = s.Replace("&", @"\&");
			s = s.Replace("-", @"\-");
			s = s.Replace("#", @"[0-9]");
			Regex r = new Regex(s);
			return r.IsMatch(text.ToLower());
		}
		/// <summary>
		/// Maps positions p1 to p2 within the letter to source page numbers and returns the
		/// letter's intervals clipped to that source range. Each position counts through the
		/// intervals in order. Example intervals [1-3] and [7-8] with p1 = 2 and p2 = 4: position 2
		/// is page 2 and position 4 is page 7, giving [2-3] and [7-7].
		/// </summary>
		List<Interval> TrimIntervals(Doc doc, int p1, int p2)
		{
			Dictionary<int, int> pages = new Dictionary<int, int>();
			int k = 1;
			foreach(Interval i in doc.Intervals)
			{
				for(int j = i.FromPage; j <= i.ToPage; j++)
				{
					pages.Add(k++, j);
				}
			}
			int k1 = 0;
			int k2 = 0;
			foreach(int key in pages.Keys)
			{
				if(key == p1)
				{
					k1 = pages[key];
				}
				if(key == p2)
				{
					k2 = pages[key];
				}
			}
			if(k1 > k2)
			{
				int k3 = k1;
				k1 = k2;
				k2 = k3;
			}
			List<Interval> res = new List<Interval>();
			foreach(Interval i in doc.Intervals)
			{
				if(i.FromPage > k2 || i.ToPage < k1)
				{
					continue;
				}
				Interval ii = new Interval(i.FromPage, i.ToPage);
				if(ii.FromPage < k1)
				{
					ii.FromPage = k1;
				}
				if(ii.ToPage > k2)
				{
					ii.ToPage = k2;
				}
				res.Add(ii);
			}
			return res;
		}
		/// <summary>
		/// Marks a letter as not sendable when its sheet count (third part of the "pages / sheets"
		/// cell) is above the limit of its options. Later rules override earlier ones: 550 by
		/// default, 190 international, 90 premium or registered, 8 for C4, so an international C4
		/// letter gets 8. Afterwards EnablePrint rechecks all rows.
		/// </summary>
		public void CheckPages(DataGridViewRow r)
		{
			Doc d = (Doc) r.Tag;
			if(d == null)
			{
				return;
			}
			string [] parts = r.Cells[2].Value.ToString().Split(' ');
			int num_pages = 0;
			if(parts.Length == 3)
			{
				num_pages = Int32.Parse(parts[2]);
			}
			int maxpages = 550;
			if(d.International)
			{
				maxpages = 190;
			}
			if(d.Premium || d.Registered > 0)
			{
				maxpages = 90;
			}
			if(d.C4)
			{
				maxpages = 8;
			}
			if(num_pages > maxpages)
			{
				r.Cells[8].Value = Properties.Resources.sign_stop;
				r.Cells[8].ToolTipText = Properties.Resources.limit;
				d.DoNotPrint = true;
			}
			else
			{
				d.DoNotPrint = false;
				// A status cell without a Tag gets the check image; one with a Tag gets the empty
				// image and its tooltip is cleared.
				if(r.Cells[8].Tag == null)
				{
					r.Cells[8].Value = Properties.Resources.check;
				}
				else
				{
					r.Cells[8].Value = Properties.Resources.empty16x16;
					r.Cells[8].ToolTipText = "";
				}
			}
			EnablePrint();
		}
		/// <summary>
		/// Sending is blocked as long as any letter is over its page limit.
		/// </summary>
		private void EnablePrint()
		{
			bool ok = true;
			foreach(DataGridViewRow r in dataGridViewDocuments.Rows)
			{
				Doc d = (Doc) r.Tag;
				if(d != null)
				{
					if(d.DoNotPrint)
					{
						ok = false;
						break;
					}
				}
			}
			roundButtonPrint.Enabled = ok;
		}
		/// <summary>
		/// Registered letters take their address from the service's fourth rectangle, all others
		/// from the first.
		/// </summary>
		RectangleF GetAddressRect(Doc d)
		{
			if(d.Registered > 0)
			{
				return Program.service.Rects[3].rect;
			}
			return Program.service.Rects[0].rect;
		}
		/// <summary>
		/// Cuts letter d before each page in pages (1-based and ascending), making pages.Length + 1
		/// new letters. Example: 10 pages cut at {4} gives [1-3] and [4-10]. The selected row and
		/// its Doc are removed and disposed, and the new rows are inserted at its position. The
		/// split area and page are kept in locals and written back at the end.
		/// </summary>
		void Split(Doc d, int [] pages)
		{
			var r = currentSet.SplitArea;
			Int32 sp = currentSet.SplitPage;
			var list = new List<Doc>();
			for(int j = 0; j <= pages.Length; j++)
			{
				int p1 = 0;
				int p2 = 0;
				if(j == 0)
				{
					p1 = 1;
					p2 = pages[0] - 1;
				}
				else if(j == pages.Length)
				{
					p1 = pages[j - 1];
					p2 = d.VsPdf.Pages.Count;
				}
				else
				{
					p1 = pages[j - 1];
					p2 = pages[j] - 1;
				}
				var d1 = new Doc(mainControl1);
				// Intervals are mapped back to source pages, so a letter merged earlier keeps the
				// right page numbers.
				d1.Intervals = TrimIntervals(d, p1, p2);
				d1.VsPdf = new Vintasoft.Imaging.Pdf.PdfDocument();
				for(int k = p1 - 1; k < p2; k++)
				{
					d1.VsPdf.Pages.Add(d.VsPdf.Pages[k]);
				}
				d1.Address = mainControl1.AddressFilter(false, VsViewer.GetText(GetAddressRect(d), d1.VsPdf, 0));
				d1.International = International(d1.Address);
				if(d1.International)
				{
					d1.Registered = 0;
				}
				currentSet.Documents.Add(d1);
				list.Add(d1);
			}
			vsViewer1.ClosePdf();
			// The selected row has no Doc when SplitCurrent built a temporary one for the unsplit
			// file, so there is nothing to dispose in that case.
			var dref = (Doc) (dataGridViewDocuments.SelectedRows[0].Tag);
			if(dref != null)
			{
				dref.Dispose();
				currentSet.Documents.Remove(dref);
			}
			int nn = dataGridViewDocuments.SelectedRows[0].Index;
			dataGridViewDocuments.Rows.RemoveAt(nn);
			if(dropList.Count > 0)
			{
				roundButtonReset.Enabled = true;
				toolStripMenuItemReload.Enabled = roundButtonReset.Enabled;
				dropDirty = true;
			}
			dataGridViewDocuments.ClearSelection();
			foreach(Doc d1 in list)
			{
				DataGridViewRow r1 = new DataGridViewRow();
				r1.CreateCells(dataGridViewDocuments);
				r1.Tag = d1;
				r1.Cells[0].Value = nn.ToString();
				r1.Cells[1].Value = NormalizeAddress(d1.Address);
				r1.Cells[2].Value = "";
				r1.Cells[3].Value = d1.International;
				r1.Cells[4].Value = d1.C4;
				r1.Cells[5].Value = d1.Premium;
				DataGridViewComboBoxCell c = (DataGridViewComboBoxCell) r1.Cells[6];
				c.Value = c.Items[d1.Registered].ToString();
				r1.Cells[6].ReadOnly = d1.International;
				r1.Cells[7].Value = "";
				if(d1.Intervals.Count > 1)
				{
					r1.Cells[8].Value = Properties.Resources.check;
					r1.Cells[8].Tag = "1";
				}
				else
				{
					r1.Cells[8].Value = Properties.Resources.empty16x16;
					r1.Cells[8].Tag = null;
				}
				dataGridViewDocuments.Rows.Insert(nn++, r1);
				if(dropList.Count > 0)
				{
					roundButtonReset.Enabled = true;
					toolStripMenuItemReload.Enabled = roundButtonReset.Enabled;
					dropDirty = true;
				}
			}
			dataGridViewDocuments.ClearSelection();
			// nn was advanced past each inserted row, so nn - 1 selects the last new letter.
			dataGridViewDocuments.Rows[nn - 1].Selected = true;
			currentSet.SplitArea = r;
			currentSet.SplitPage = sp;
			roundButtonReset.Enabled = (currentSet.FilePath.Length > 0 || (dropList.Count > 0 && dropDirty));
			toolStripMenuItemReload.Enabled = roundButtonReset.Enabled;
			toolStripMenuItemSplit.Enabled = false;
			toolStripMenuItemReload.Enabled = true;
			Reorder();
			ComputePrices(false, true);
			EnablePrint();
		}
		/// <summary>
		/// Splits every selected letter by the given method; unselected letters are marked
		/// notSplited and kept as they are. Method 0 cuts every text pages, method 1 where the page
		/// text matches the wildcard, method 2 where the split-area text matches, and method 3
		/// wherever the split-area text changes. New letters take registration, C4 and premium from
		/// mainControl1, and their address and international flag from their first page. With group
		/// set, split letters with the same address, ignoring case, are combined. The grid is then
		/// rebuilt and repriced.
		/// </summary>
		bool Split(Vintasoft.Imaging.Pdf.PdfDocument pdf1, int method, string text, bool international, bool group)
		{
			int n = dataGridViewDocuments.SelectedRows.Count;
			var dpages = new List<Doc>();
			foreach(DataGridViewRow r in dataGridViewDocuments.Rows)
			{
				var doc = (Doc) r.Tag;
				doc.notSplited = !r.Selected;
				dpages.Add(r.Tag as Doc);
			}
			currentSet.Documents.Clear();
			int failedSplits = 0;
			bool showed = false;
			foreach(Doc d in dpages)
			{
				if(d.notSplited)
				{
					currentSet.Documents.Add(d);
					continue;
				}
				bool ok = false;
				int top = d.VsPdf.Pages.Count;
				if(method == 0)
				{
					// Example: 10 pages with text "4" gives [1-4], [5-8], [9-10]. A count not
					// below the page count, or below 1, leaves the letter unsplit.
					int num = Int32.Parse(text);
					if(num < top && num > 0)
					{
						for(int i = 1; i <= top; i += num)
						{
							int j = i + num - 1;
							if(j > top)
							{
								j = top;
							}
							Doc dd = new Doc(mainControl1);
							dd.Intervals.Add(new Interval(i, j));
							dd.VsPdf = ExtractPdfPages(d.VsPdf, i, j);
							dd.Registered = mainControl1.Registered;
							dd.Address = mainControl1.AddressFilter(false, VsViewer.GetText(GetAddressRect(dd), dd.VsPdf, 0));
							dd.International = International(dd.Address);
							if(dd.International)
							{
								dd.Registered = 0;
							}
							dd.C4 = mainControl1.C4;
							dd.Premium = mainControl1.Premium;
							currentSet.Documents.Add(dd);
							ok = true;
							// The loop ends early after a short last chunk; an exact multiple ends
							// through the loop condition.
							if(j < i + num - 1)
							{
								break;
							}
						}
					}
				}
				if(method == 1 || method == 2)
				{
					int last_old_page = 1;
					// Page 1 always begins the first letter, so testing starts at page 2; a match
					// on page i closes the letter before it. Matches on pages 3 and 6 of 8 give
					// [1-2], [3-5] and the tail [6-8].
					for(int i = 2; i <= top; i++)
					{
						string t = "";
						if(method == 2)
						{
							t = VsViewer.GetText(currentSet.SplitArea, d.VsPdf, i - 1);
						}
						else
						{
							t = d.VsPdf.Pages[i - 1].TextRegion.TextContent.Trim().ToLower();
						}
						t = t.Replace('\t', ' ');
						t = t.Replace('\n', ' ');
						t = t.Replace('\r', ' ');
						// One pass only halves runs of spaces, e.g. four become two; the criteria
						// text below gets the same treatment so both sides compare alike.
						t = t.Replace("  ", " ");
						t = t.Trim();
						text = text.Replace('\t', ' ');
						text = text.Replace('\n', ' ');
						text = text.Replace('\r', ' ');
						text = text.Replace("  ", " ");
						text = text.Trim();
						if(MatchWild(text.Trim().ToLower(), t))
						{
							Doc dd = new Doc(mainControl1);
							dd.Intervals.Add(new Interval(last_old_page, i - 1));
							dd.VsPdf = ExtractPdfPages(d.VsPdf, last_old_page, i - 1);
							dd.Registered = mainControl1.Registered;
							dd.Address = mainControl1.AddressFilter(false, VsViewer.GetText(GetAddressRect(dd), dd.VsPdf, 0));
							dd.International = International(dd.Address);
							if(dd.International)
							{
								dd.Registered = 0;
							}
							dd.C4 = mainControl1.C4;
							dd.Premium = mainControl1.Premium;
							currentSet.Documents.Add(dd);
							ok = true;
							last_old_page = i;
						}
					}
					// The tail letter is added only when at least one match cut the document; with
					// no match ok stays false and the letter is kept whole.
					if(last_old_page > 1)
					{
						Doc dd = new Doc(mainControl1);
						dd.Intervals.Add(new Interval(last_old_page, top));
						dd.VsPdf = ExtractPdfPages(d.VsPdf, last_old_page, top);
						dd.Registered = mainControl1.Registered;
						dd.Address = mainControl1.AddressFilter(false, VsViewer.GetText(GetAddressRect(dd), dd.VsPdf, 0));
						dd.International = International(dd.Address);
						if(dd.International)
						{
							dd.Registered = 0;
						}
						dd.C4 = mainControl1.C4;
						dd.Premium = mainControl1.Premium;
						currentSet.Documents.Add(dd);
						ok = true;
					}
				}
				// Example: area texts A, A, B, B, C on five pages give [1-2], [3-4] and [5-5].
				if(method == 3)
				{
					string old_text = "";
					int last_old_page = 1;
					for(int i = 1; i <= top; i++)
					{
						string t = VsViewer.GetText(currentSet.SplitArea, d.VsPdf, i - 1);
						if(i == 1)
						{
							old_text = t;
						}
						else
						{
							if(t != old_text)
							{
								old_text = t;
								Doc dd = new Doc(mainControl1);
								dd.Intervals.Add(new Interval(last_old_page, i - 1));
								dd.VsPdf = ExtractPdfPages(d.VsPdf, last_old_page, i - 1);
								dd.Registered = mainControl1.Registered;
								dd.Address = mainControl1.AddressFilter(false, VsViewer.GetText(GetAddressRect(dd), dd.VsPdf, 0));
								dd.International = International(dd.Address);
								if(dd.International)
								{
									dd.Registered = 0;
								}
								dd.C4 = mainControl1.C4;
								dd.Premium = mainControl1.Premium;
								currentSet.Documents.Add(dd);
								ok = true;
								last_old_page = i;
							}
						}
					}
					if(last_old_page > 1)
					{
						Doc dd = new Doc(mainControl1);
						dd.Intervals.Add(new Interval(last_old_page, top));
						dd.VsPdf = ExtractPdfPages(d.VsPdf, last_old_page, top);
						dd.Registered = mainControl1.Registered;
						dd.Address = mainControl1.AddressFilter(false, VsViewer.GetText(GetAddressRect(dd), dd.VsPdf, 0));
						dd.International = International(dd.Address);
						if(dd.International)
						{
							dd.Registered = 0;
						}
						dd.C4 = mainControl1.C4;
						dd.Premium = mainControl1.Premium;
						currentSet.Documents.Add(dd);
						ok = true;
					}
				}
				// An unsplittable letter is kept whole and marked notSplited, so grouping leaves
				// it alone and ClearDocuments does not dispose its PDF.
				if(!ok)
				{
					d.notSplited = true;
					currentSet.Documents.Add(d);
				}
				if(!ok)
				{
					if(dpages.Count == 1)
					{
						Program.MessageBox(Properties.Resources.noSplit, Program.messageBoxIcon.error, false, false);
						showed = true;
					}
					else
					{
						failedSplits++;
					}
				}
				// Runs after each letter and regroups every letter collected so far. The first
				// letter of each address absorbs the pages and first interval of the others, whose
				// PDFs are disposed, and the letters kept whole are appended after the groups.
				if(group)
				{
					Dictionary<string, List<Doc>> mergeGroups = new Dictionary<string, List<Doc>>();
					var rest = new List<Doc>();
					foreach(var d1 in currentSet.Documents)
					{
						if(d1.notSplited)
						{
							rest.Add(d1);
						}
						else
						{
							if(!mergeGroups.ContainsKey(d1.Address.ToLower()))
							{
								mergeGroups.Add(d1.Address.ToLower(), new List<Doc>());
							}
							mergeGroups[d1.Address.ToLower()].Add(d1);
						}
					}
					currentSet.Documents.Clear();
					foreach(string key in mergeGroups.Keys)
					{
						if(mergeGroups[key].Count > 1)
						{
							Doc d1 = mergeGroups[key][0];
							for(int k = 1; k < mergeGroups[key].Count; k++)
							{
								Doc d2 = mergeGroups[key][k];
								for(int k1 = 0; k1 < d2.VsPdf.Pages.Count; k1++)
								{
									d1.VsPdf.Pages.Add(d2.VsPdf.Pages[k1]);
								}
								// Only the first interval is appended; letters made by the splits
								// above have exactly one.
								d1.Intervals.Add(d2.Intervals[0]);
								d2.VsPdf.Dispose();
							}
						}
						currentSet.Documents.Add(mergeGroups[key][0]);
					}
					currentSet.Documents.AddRange(rest);
				}
			}
			if(failedSplits > 0)
			{
				Program.MessageBox(failedSplits.ToString() + " " +
					Properties.Resources.noSplitted, Program.messageBoxIcon.error, false, false);
			}
			// With closePdf cleared, the selection change caused by removing the rows does not
			// reset the viewer and mainControl1.
			closePdf = false;
			ClearDocuments(true);
			closePdf = true;
			for(int j = 0; j < currentSet.Documents.Count; j++)
			{
				Doc d = currentSet.Documents[j];
				DataGridViewRow r = new DataGridViewRow();
				r.CreateCells(dataGridViewDocuments);
				r.Tag = d;
				r.Cells[0].Value = (j + 1).ToString();
				r.Cells[1].Value = NormalizeAddress(d.Address);
				r.Cells[2].Value = "";
				r.Cells[3].Value = d.International;
				r.Cells[4].Value = d.C4;
				r.Cells[5].Value = d.Premium;
				DataGridViewComboBoxCell c = (DataGridViewComboBoxCell) r.Cells[6];
				// The registration level doubles as the combo item index, so it must be 0 to 3.
				c.Value = c.Items[d.Registered].ToString();
				r.Cells[6].ReadOnly = d.International;
				r.Cells[7].Value = "";
				if(d.Intervals.Count > 1)
				{
					r.Cells[8].Value = Properties.Resources.check;
					// A Tag on the status cell marks a letter made of more than one interval.
					r.Cells[8].Tag = "1";
				}
				else
				{
					r.Cells[8].Value = Properties.Resources.empty16x16;
					r.Cells[8].Tag = null;
				}
				if(dropList.Count > 0)
				{
					roundButtonReset.Enabled = true;
					toolStripMenuItemReload.Enabled = roundButtonReset.Enabled;
					dropDirty = true;
				}
				dataGridViewDocuments.Rows.Add(r);
			}
			// notSplited only lives for one split, so every letter is eligible again next time.
			foreach(Doc d in currentSet.Documents)
			{
				d.notSplited = false;
			}
			ComputePrices(false, true);
			EnablePrint();
			// n1 is the number of rows that were selected, n2 the number of letters after the
			// split.
			if(!(showed || failedSplits > 0))
			{
				MessageBox.Show(Properties.Resources.split.Replace("n1",
					n.ToString()).Replace("n2", currentSet.Documents.Count.ToString()), "BelsaRel");
			}
			return true;
		}
		string GetAreaText(Vintasoft.Imaging.Pdf.PdfDocument pdf, RectangleF rectmm)
		{
			string s = "";
			return s;
		}
		/// <summary>
		/// Treats an address as international when its last line starts with a letter but not with
		/// "de", "d-", "deutschland" or "germany", ignoring case. Example last line "France" is
		/// international, "D-12345 City" and "12345 City" are not, and a single-line address never
		/// is.
		/// </summary>
		private bool International(string address)
		{
			int i = address.LastIndexOfAny(new char [] { '\n', '\r' });
			if(i > 0)
			{
				string lastLine = address.Substring(i + 1).ToLower();
				if(Char.IsLetter(lastLine[0]))
				{
					if(!lastLine.StartsWith("de") && !lastLine.StartsWith("d-") && !lastLine.StartsWith("deutschland") &&
						!lastLine.StartsWith("germany"))
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Splits with the current method and criteria, keeping the split area and page across the
		/// call, then enables Reset, disables the split item and removes the area overlay from the
		/// viewer.
		/// </summary>
		public void Split()
		{
			Cursor = Cursors.WaitCursor;
			dataGridViewDocuments.Focus();
			var r = currentSet.SplitArea;
			int sp = currentSet.SplitPage;
			if(!Split(vsViewer1.GetOrigPdf(), mainControl1.GetSplitMethod(), mainControl1.SplitCriteria,
					mainControl1.International, mainControl1.Combine))
			{
				Cursor = Cursors.Default;
				return;
			}
			currentSet.SplitArea = r;
			currentSet.SplitPage = sp;
			roundButtonReset.Enabled = (currentSet.FilePath.Length > 0 || (dropList.Count > 0 && dropDirty));
			toolStripMenuItemReload.Enabled = roundButtonReset.Enabled;
			toolStripMenuItemSplit.Enabled = false;
			toolStripMenuItemReload.Enabled = true;
			UpdateLetterButtons();
			vsViewer1.RemoveArea();
			Cursor = Cursors.Default;
		}
		private void toolStripButtonSplit_Click(object sender, EventArgs e)
		{
			Split();
		}
		/// <summary>
		/// With files from the drop dialog, asks to delete all rows, then reads the files again
		/// with the current options. Otherwise it needs Reset to be enabled or force, clears the
		/// set and shows the source file again as one letter. Either way Reset is disabled
		/// afterwards.
		/// </summary>
		private void Reload(bool force = false, bool fromReset = false)
		{
			if(dropList.Count > 0)
			{
				if(!Delete(true))
				{
					return;
				}
				ProcessFiles(dropList, fromReset);
				Init();
				dropDirty = false;
				roundButtonReset.Enabled = false;
				toolStripMenuItemReload.Enabled = roundButtonReset.Enabled;
			}
			else
			{
				if(!(roundButtonReset.Enabled || force))
				{
					return;
				}
				currentSet.Clear();
				ShowSet(true);
				EnableSplit();
				roundButtonReset.Enabled = false;
				toolStripMenuItemReload.Enabled = false;
				Refresh();
				mainControl1.EnableCombine(true);
				ComputePrices(false, true);
			}
		}
		private void toolStripButtonReload_Click(object sender, EventArgs e)
		{
			Reload();
		}
		/// <summary>
		/// Lets the user reorder the single selected letter's intervals and rebuilds its PDF in the
		/// new order. pages lists the source page behind each current PDF position; pages1 lists
		/// them in the new order. Each new page is taken from its old position, e.g. [1-3][7-8]
		/// reordered to [7-8][1-3] takes positions 3, 4, 0, 1, 2. The address is read again because
		/// the first page may have changed.
		/// </summary>
		private void ChangeOrder()
		{
			if(dataGridViewDocuments.SelectedRows.Count == 1)
			{
				DataGridViewRow r = dataGridViewDocuments.SelectedRows[0];
				Doc d = (Doc) r.Tag;
				using(SortGroup sg = new SortGroup(d.Intervals))
				{
					int [] pages = new int[d.VsPdf.Pages.Count];
					int [] pages1 = new int[d.VsPdf.Pages.Count];
					int n = 0;
					foreach(Interval i in d.Intervals)
					{
						for(int j = i.FromPage; j <= i.ToPage; j++)
						{
							pages[n++] = j;
						}
					}
					if(sg.ShowDialog() == DialogResult.OK)
					{
						d.Intervals = sg.GetIntervals();
						n = 0;
						foreach(Interval i in d.Intervals)
						{
							for(int j = i.FromPage; j <= i.ToPage; j++)
							{
								pages1[n++] = j;
							}
						}
						bool fl = false;
						for(n = 0; n < pages.Length; n++)
						{
							if(pages[n] != pages1[n])
							{
								fl = true;
								break;
							}
						}
						if(fl)
						{
							Cursor = Cursors.WaitCursor;
							Vintasoft.Imaging.Pdf.PdfDocument pdf = new Vintasoft.Imaging.Pdf.PdfDocument();
							for(n = 0; n < pages1.Length; n++)
							{
								for(int m = 0; m < pages.Length; m++)
								{
									if(pages1[n] == pages[m])
									{
										pdf.Pages.Add(d.VsPdf.Pages[m]);
										break;
									}
								}
							}
							d.VsPdf.Dispose();
							dataGridViewDocuments.ClearSelection();
							d.VsPdf = pdf;
							vsViewer1.SetPdf(d.VsPdf, true);
							RebuildPdf(true, true, true, true, d.GetFrontPages(), d.Registered > 0);
							d.Address = mainControl1.AddressFilter(false, VsViewer.GetText(GetAddressRect(d), d.VsPdf, 0));
							r.Cells[1].Value = NormalizeAddress(d.Address);
							r.Selected = true;
							Cursor = Cursors.Default;
						}
					}
				}
			}
		}
		private void UpdateButtons()
		{
			EnableSplit();
		}
		private void toolStripComboBoxMethod1_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateButtons();
			mainControl1.SetDirty();
		}
		/// <summary>
		/// The header of column 8 shows an image instead of text; all other cells paint normally.
		/// </summary>
		private void dataGridViewDocuments_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if(e.ColumnIndex == 8 && e.RowIndex < 0)
			{
				e.PaintBackground(e.CellBounds, false);
				e.Graphics.DrawImage(Properties.Resources.cubes, new Point(e.CellBounds.X, e.CellBounds.Y + 1));
				e.Handled = true;
			}
			else
			{
				e.Handled = false;
			}
		}
		private void toolStripButtonSplitArea1_CheckedChanged(object sender, EventArgs e)
		{
		}
		private void toolStripTextBoxText1_TextChanged(object sender, EventArgs e)
		{
			EnableSplit();
			mainControl1.SetDirty();
		}
		private void toolStripMenuItemSplit_Click(object sender, EventArgs e)
		{
			Split();
		}
		private void toolStripMenuItemReload_Click(object sender, EventArgs e)
		{
			Reload(false, true);
		}
		/// <summary>
		/// Suppresses the menu when the grid is empty. Splitting at the current page needs one
		/// selected letter with more than one page and the viewer past page 1; the other items copy
		/// the state of their buttons.
		/// </summary>
		private void contextMenuStripList_Opening(object sender, CancelEventArgs e)
		{
			if(dataGridViewDocuments.RowCount == 0)
			{
				e.Cancel = true;
			}
			bool splitEnabled = false;
			if(dataGridViewDocuments.SelectedRows.Count == 1)
			{
				Doc d = (Doc) dataGridViewDocuments.SelectedRows[0].Tag;
				Vintasoft.Imaging.Pdf.PdfDocument pdf = null;
				if(d != null)
				{
					pdf = d.VsPdf;
				}
				else
				{
					pdf = vsViewer1.GetOrigPdf();
				}
				if(pdf.Pages.Count > 1 && vsViewer1.GetCurrentPage() > 1)
				{
					splitEnabled = true;
				}
			}
			splitToolStripMenuItem.Enabled = splitEnabled;
			toolStripMenuItemSplit.Enabled = mainControl1.IsSplitEnabled();
			mergeToolStripMenuItem.Enabled = roundButtonMerge.Enabled;
			deleteToolStripMenuItem.Enabled = roundButtonDelete.Enabled;
			toolStripMenuItemReload.Enabled = roundButtonReset.Enabled;
		}
		/// <summary>
		/// Numbers the rows 1 to n in their current order; run after sorting, splitting and
		/// deleting.
		/// </summary>
		void Reorder()
		{
			for(int i = 1; i <= dataGridViewDocuments.RowCount; i++)
			{
				dataGridViewDocuments.Rows[i - 1].Cells[0].Value = i.ToString();
			}
		}
		private void dataGridViewDocuments_Sorted(object sender, EventArgs e)
		{
			Reorder();
		}
		private void roundButtonCancel_Click(object sender, EventArgs e)
		{
			if(cancelling || mainControl1.IsCancelDisabled())
			{
				return;
			}
			cancelling = true;
			vsViewer1.ClosePdf();
			Close();
		}
		/// <summary>
		/// The three check boxes act as radio buttons: each handler reacts only to becoming
		/// checked, so unchecking the other two here does not run ChangeList again.
		/// </summary>
		private void redCheckBoxAll_CheckedChanged(object sender, EventArgs e)
		{
			if(redCheckBoxAll.Checked)
			{
				redCheckBoxNational.Checked = false;
				redCheckBoxInternational.Checked = false;
				ChangeList();
			}
		}
		private void redCheckBoxNational_CheckedChanged(object sender, EventArgs e)
		{
			if(redCheckBoxNational.Checked)
			{
				redCheckBoxAll.Checked = false;
				redCheckBoxInternational.Checked = false;
				ChangeList();
			}
		}
		private void redCheckBoxInternational_CheckedChanged(object sender, EventArgs e)
		{
			if(redCheckBoxInternational.Checked)
			{
				redCheckBoxNational.Checked = false;
				redCheckBoxAll.Checked = false;
				ChangeList();
			}
		}
		/// <summary>
		/// Filters rows by the international column; it only acts once a split or drop has enabled
		/// Reset.
		/// </summary>
		private void ChangeList()
		{
			if(roundButtonReset.Enabled)
			{
				foreach(DataGridViewRow r in dataGridViewDocuments.Rows)
				{
					bool intl = (bool) r.Cells[3].Value;
					r.Visible = redCheckBoxAll.Checked || (intl && redCheckBoxInternational.Checked) ||
						(!intl && redCheckBoxNational.Checked);
				}
			}
		}
		private void roundButtonSplitPage_Click(object sender, EventArgs e)
		{
			SplitCurrent();
		}
		private void roundButtonReset_Click(object sender, EventArgs e)
		{
			Reload(false, true);
		}
		private void roundButtonOrder_Click(object sender, EventArgs e)
		{
			ChangeOrder();
		}
		public RectangleF SplitArea
		{
			get
			{
				return currentSet.SplitArea;
			}
			set
			{
				currentSet.SplitArea = value;
			}
		}
		/// <summary>
		/// Methods above 1 need a split area. An empty one gets a default of 50, 50, 80, 30; an
		/// existing one is kept at least 10 by 5 after too-small sizes, moved to non-negative
		/// coordinates, and pulled back into a 210 by 297 frame. Example (200, 290, 20, 10) ends at
		/// X 190 and Y 283. Methods 0 and 1 remove the overlay and reset the split page.
		/// </summary>
		private void mainControl1_MethodChanged(int method)
		{
			UpdateButtons();
			if(method > 1)
			{
				if(currentSet.SplitArea.IsEmpty)
				{
					currentSet.SplitArea = new RectangleF(50, 50, 80, 30);
				}
				else
				{
					RectangleF r = currentSet.SplitArea;
					if(r.Width < 5)
					{
						r.Width = 10;
					}
					if(r.Height < 3)
					{
						r.Height = 5;
					}
					if(r.X < 0)
					{
						r.X = 0;
					}
					if(r.Y < 0)
					{
						r.Y = 0;
					}
					if(r.Right > 210)
					{
						r.X = 210 - r.Width;
					}
					if(r.Bottom > 297)
					{
						r.Y = 293 - r.Height;
					}
					currentSet.SplitArea = r;
				}
				vsViewer1.AddArea(currentSet.SplitArea);
				vsViewer1.CloseTextSelection();
			}
			else
			{
				vsViewer1.RemoveArea();
				currentSet.SplitPage = 0;
			}
			mainControl1.SetDirty();
		}
		private void mainControl1_CriteriaChanged(string text)
		{
			UpdateButtons();
		}
		/// <summary>
		/// Deletes either every row or the visible selected rows after a confirmation; hidden
		/// selected rows are deselected and kept. Each removed letter is disposed and dropped from
		/// the set. In queue mode a single-letter delete also deletes its source file and the
		/// original path. Returns false only when the user declines; with an empty grid it returns
		/// true without asking.
		/// </summary>
		private bool Delete(bool all)
		{
			if(dataGridViewDocuments.Rows.Count > 0)
			{
				if(Program.MessageBox
				   (
					   (all ? Properties.Resources.reload : Properties.Resources.confirm),
					   Program.messageBoxIcon.question, false, false
				   ) == DialogResult.OK
				  )
				{
					var rows = new List<DataGridViewRow>();
					if(all)
					{
						foreach(DataGridViewRow r in dataGridViewDocuments.Rows)
						{
							rows.Add(r);
						}
					}
					else
					{
						foreach(DataGridViewRow r in dataGridViewDocuments.SelectedRows)
						{
							if(r.Visible)
							{
								rows.Add(r);
							}
							else
							{
								r.Selected = false;
							}
						}
					}
					foreach(DataGridViewRow r in rows)
					{
						dataGridViewDocuments.Rows.Remove(r);
						if(dropList.Count > 0)
						{
							roundButtonReset.Enabled = true;
							toolStripMenuItemReload.Enabled = roundButtonReset.Enabled;
							dropDirty = true;
						}
						Doc d = r.Tag as Doc;
						string fp = d.FilePath;
						d.Dispose();
						try
						{
							if(cmdQueue && !all && fp.Length > 0 && File.Exists(fp))
							{
								File.Delete(fp);
							}
						}
						catch
						{
						}
						currentSet.Documents.Remove(d);
					}
					try
					{
						if(cmdQueue && !all && currentSet.OrigPath.Length > 0 && File.Exists(currentSet.OrigPath))
						{
							File.Delete(currentSet.OrigPath);
						}
					}
					catch
					{
					}
					Reorder();
					if(dataGridViewDocuments.Rows.Count == 0)
					{
						vsViewer1.ClosePdf();
						vsViewer1.Clear();
						vsViewer1.RemoveArea();
						mainControl1.Clear();
					}
					roundButtonPrint.Enabled = dataGridViewDocuments.Rows.Count > 0;
					ComputePrices(false, true);
				}
				else
				{
					return false;
				}
			}
			return true;
		}
		private void roundButtonDelete_Click(object sender, EventArgs e)
		{
			Delete(false);
		}

		/// <summary>
		/// Merges the selected letters into the first one in the order chosen in the Order dialog,
		/// which opens in grid order at its saved position and size. The others' pages and
		/// intervals are appended to the first and their rows removed and disposed. Options that
		/// the merged sheet count no longer allows are cleared: C4 above 8, international above
		/// 190, premium above 90.
		/// </summary>
		private void Merge()
		{
			if(dataGridViewDocuments.SelectedRows.Count > 1)
			{
				int count = dataGridViewDocuments.SelectedRows.Count;
				List<DataGridViewRow> rows = new List<DataGridViewRow>();
				List<int> selectedIndices = new List<int>();
				foreach(DataGridViewRow r1 in dataGridViewDocuments.SelectedRows)
				{
					selectedIndices.Add(r1.Index);
				}
				selectedIndices.Sort();
				var selectedRows = new List<DataGridViewRow>();
				for(int i = 0; i < selectedIndices.Count; i++)
				{
					selectedRows.Add(dataGridViewDocuments.Rows[selectedIndices[i]]);
				}
				using(Order o = new Order(selectedRows))
				{
					if(mergeLocation.IsEmpty)
					{
						mergeLocation = new Point(Location.X + (Size.Width - o.Size.Width) / 2,
							Location.Y + (Size.Height - o.Size.Height) / 2
						);
					}
					if(mergeSize.IsEmpty)
					{
						mergeSize = o.Size;
					}
					o.Location = mergeLocation;
					o.Size = mergeSize;
					if(o.ShowDialog() == DialogResult.OK)
					{
						mergeLocation = o.Location;
						mergeSize = o.Size;
						selectedRows = o.Result;
					}
					else
					{
						return;
					}
				}
				Doc to = (Doc) selectedRows[0].Tag;
				for(int i = 1; i < selectedRows.Count; i++)
				{
					DataGridViewRow r1 = selectedRows[i];
					rows.Add(r1);
					Doc d = (Doc) r1.Tag;
					to.VsPdf.Pages.AddRange(d.VsPdf.Pages.ToArray());
					to.Intervals.AddRange(d.Intervals);
				}
				foreach(DataGridViewRow r1 in rows)
				{
					dataGridViewDocuments.Rows.Remove(r1);
					if(dropList.Count > 0)
					{
						roundButtonReset.Enabled = true;
						toolStripMenuItemReload.Enabled = roundButtonReset.Enabled;
						dropDirty = true;
					}
					Doc d = r1.Tag as Doc;
					d.Dispose();
					currentSet.Documents.Remove(d);
				}
				// SelectedRows[0] here is the row left selected after the others were removed; its
				// check image marks a combined letter.
				dataGridViewDocuments.SelectedRows[0].Cells[8].Value = Properties.Resources.check;
				Reorder();
				int np = to.VsPdf.Pages.Count;
				if(mainControl1.Duplex)
				{
					// Example: 17 duplex pages make 9 sheets.
					np = (np + 1) / 2;
				}
				if(to.C4)
				{
					if(np > 8)
					{
						to.C4 = false;
						dataGridViewDocuments.SelectedRows[0].Cells[4].Value = false;
						mainControl1.C4 = false;
					}
				}
				if(to.International)
				{
					if(np > 190)
					{
						to.International = false;
						dataGridViewDocuments.SelectedRows[0].Cells[3].Value = false;
						mainControl1.International = false;
					}
				}
				if(to.Premium)
				{
					if(np > 90)
					{
						to.Premium = false;
						dataGridViewDocuments.SelectedRows[0].Cells[5].Value = false;
						mainControl1.Premium = false;
					}
				}
				ComputePrices(false, true);
				EnablePrint();
				MessageBox.Show(Properties.Resources.merge.Replace("n1", count.ToString()), "BelsaRel");
			}
		}
		private void roundButtonMerge_Click(object sender, EventArgs e)
		{
			Merge();
		}
		internal bool IsSplitted()
		{
			return roundButtonReset.Enabled;
		}
		internal void SetInternational(bool value)
		{
			if(dataGridViewDocuments.SelectedRows.Count == 1)
			{
				dataGridViewDocuments.SelectedRows[0].Cells[3].Value = value;
				if(dataGridViewDocuments.SelectedRows[0].Tag != null)
				{
					((Doc) dataGridViewDocuments.SelectedRows[0].Tag).International = value;
				}
			}
		}
		/// <summary>
		/// Cuts the selected letter before the page shown in the viewer, e.g. page 4 of 10 gives
		/// [1-3] and [4-10]. A row without a Doc gets a temporary one covering the viewer's whole
		/// original PDF.
		/// </summary>
		private void SplitCurrent()
		{
			if(dataGridViewDocuments.SelectedRows.Count == 1 && vsViewer1.GetCurrentPage() > 1)
			{
				Doc d = (Doc) dataGridViewDocuments.SelectedRows[0].Tag;
				if(d == null)
				{
					d = new Doc(mainControl1);
					d.VsPdf = vsViewer1.GetOrigPdf();
					d.Address = mainControl1.Address;
					d.International = International(d.Address);
					d.Intervals.Add(new Interval(1, d.VsPdf.Pages.Count));
				}
				Split(d, new int [] { vsViewer1.GetCurrentPage() });
			}
		}
		private void splitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SplitCurrent();
		}
		private void dataGridViewDocuments_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			labelLang.Text = dataGridViewDocuments.Rows.Count.ToString();
		}
		private void dataGridViewDocuments_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
		{
			labelLang.Text = dataGridViewDocuments.Rows.Count.ToString();
		}
		private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Refresh();
		}

		private void mergeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Merge();
		}

		private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Delete(false);
		}
		/// <summary>
		/// When combining is switched on, rows whose addresses match ignoring case are merged into
		/// the first of each group and the grid is rebuilt; if no address occurs twice nothing
		/// changes.
		/// </summary>
		private void mainControl1_CombineChanged()
		{
			Dictionary<string, List<Doc>> mergeGroups = new Dictionary<string, List<Doc>>();
			foreach(DataGridViewRow r in dataGridViewDocuments.Rows)
			{
				var d = r.Tag as Doc;
				if(!mergeGroups.ContainsKey(d.Address.ToLower()))
				{
					mergeGroups.Add(d.Address.ToLower(), new List<Doc>());
				}
				mergeGroups[d.Address.ToLower()].Add(d);
			}
			bool need = false;
			foreach(string key in mergeGroups.Keys)
			{
				if(mergeGroups[key].Count > 1)
				{
					need = true;
					break;
				}
			}
			if(!need)
			{
				return;
			}
			currentSet.Documents.Clear();
			foreach(string key in mergeGroups.Keys)
			{
				if(mergeGroups[key].Count > 1)
				{
					Doc d1 = mergeGroups[key][0];
					for(int k = 1; k < mergeGroups[key].Count; k++)
					{
						Doc d2 = mergeGroups[key][k];
						for(int k1 = 0; k1 < d2.VsPdf.Pages.Count; k1++)
						{
							d1.VsPdf.Pages.Add(d2.VsPdf.Pages[k1]);
						}
						d1.Intervals.Add(d2.Intervals[0]);
						d2.VsPdf.Dispose();
					}
				}
				currentSet.Documents.Add(mergeGroups[key][0]);
			}
			dataGridViewDocuments.Rows.Clear();
			for(int j = 0; j < currentSet.Documents.Count; j++)
			{
				Doc d = currentSet.Documents[j];
				DataGridViewRow r = new DataGridViewRow();
				r.CreateCells(dataGridViewDocuments);
				r.Tag = d;
				r.Cells[0].Value = (j + 1).ToString();
				r.Cells[1].Value = NormalizeAddress(d.Address);
				r.Cells[2].Value = "";
				r.Cells[3].Value = d.International;
				r.Cells[4].Value = d.C4;
				r.Cells[5].Value = d.Premium;
				DataGridViewComboBoxCell c = (DataGridViewComboBoxCell) r.Cells[6];
				c.Value = c.Items[d.Registered].ToString();
				r.Cells[7].Value = "";
				if(d.Intervals.Count > 1)
				{
					r.Cells[8].Value = Properties.Resources.check;
					r.Cells[8].Tag = "1";
				}
				else
				{
					r.Cells[8].Value = Properties.Resources.empty16x16;
					r.Cells[8].Tag = null;
				}
				dataGridViewDocuments.Rows.Add(r);
				if(dropList.Count > 0)
				{
					roundButtonReset.Enabled = true;
					toolStripMenuItemReload.Enabled = roundButtonReset.Enabled;
					dropDirty = true;
				}
			}
			ComputePrices(false, true);
			EnablePrint();
		}
		/// <summary>
		/// Same test as the list menu uses: one selected letter with more than one page and the
		/// viewer past page 1.
		/// </summary>
		internal bool IsSplitEnabled()
		{
			bool splitEnabled = false;
			if(dataGridViewDocuments.SelectedRows.Count == 1)
			{
				Doc d = (Doc) dataGridViewDocuments.SelectedRows[0].Tag;
				Vintasoft.Imaging.Pdf.PdfDocument pdf = null;
				if(d != null)
				{
					pdf = d.VsPdf;
				}
				else
				{
					pdf = vsViewer1.GetOrigPdf();
				}
				if(pdf.Pages.Count > 1 && vsViewer1.GetCurrentPage() > 1)
				{
					splitEnabled = true;
				}
			}
			return splitEnabled;
		}
		/// <summary>
		/// A drop is offered only while the grid is empty and at least one dragged path ends in
		/// .pdf; otherwise the effect stays None.
		/// </summary>
		private void dataGridViewDocuments_DragEnter(object sender, DragEventArgs e)
		{
			if(dataGridViewDocuments.Rows.Count == 0)
			{
				if(e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					System.Array dropfiles = (System.Array) e.Data.GetData(DataFormats.FileDrop);
					if(dropfiles != null)
					{
						string [] strArr = (string []) e.Data.GetData(DataFormats.FileDrop, false);
						foreach(string sv in strArr)
						{
							if(Path.GetExtension(sv).ToLower() == ".pdf")
							{
								e.Effect = DragDropEffects.Copy;
								break;
							}
						}
					}
				}
			}
		}
		private void dataGridViewDocuments_DragOver(object sender, DragEventArgs e)
		{
			if(dataGridViewDocuments.Rows.Count == 0)
			{
				if(e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					System.Array dropfiles = (System.Array) e.Data.GetData(DataFormats.FileDrop);
					if(dropfiles != null)
					{
						string [] strArr = (string [])e.Data.GetData(DataFormats.FileDrop, false);
						foreach(string sv in strArr)
						{
							if(Path.GetExtension(sv).ToLower() == ".pdf")
							{
								e.Effect = DragDropEffects.Copy;
								break;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Turns files into letters. fromReset reads every file straight into one letter each with
		/// the current options and numbers the intervals across files, e.g. files of 3 and 5 pages
		/// get [1-3] and [4-8]. Otherwise the DD dialog chooses the files: in separate mode each
		/// file is a letter with options reset and, unless dropped, letters are combined by
		/// address; else all files are joined into one temporary PDF that is shown through Reload.
		/// </summary>
		void ProcessFiles(List<string> files, bool fromReset = false, bool fromDD = false)
		{
			if(fromReset)
			{
				int np = 1;
				foreach(string file in files)
				{
					Vintasoft.Imaging.Pdf.PdfDocument pdf = new Vintasoft.Imaging.Pdf.PdfDocument(file, true);
					int np1 = np + pdf.Pages.Count - 1;
					Doc d = new Doc(mainControl1);
					d.FilePath = file;
					d.Intervals.Add(new Interval(np, np1));
					d.VsPdf = pdf;
					d.Registered = mainControl1.Registered;
					d.Address = mainControl1.AddressFilter(false, VsViewer.GetText(GetAddressRect(d), d.VsPdf, 0));
					d.International = International(d.Address);
					d.C4 = mainControl1.C4;
					d.Premium = mainControl1.Premium;
					currentSet.Documents.Add(d);
					np = np1 + 1;
				}
				vsViewer1.ClosePdf();
				ClearDocuments(false);
				for(int j = 0; j < currentSet.Documents.Count; j++)
				{
					Doc d = currentSet.Documents[j];
					DataGridViewRow r = new DataGridViewRow();
					r.CreateCells(dataGridViewDocuments);
					r.Tag = d;
					r.Cells[0].Value = (j + 1).ToString();
					r.Cells[1].Value = NormalizeAddress(d.Address);
					r.Cells[2].Value = "";
					r.Cells[3].Value = d.International;
					r.Cells[4].Value = d.C4;
					r.Cells[5].Value = d.Premium;
					DataGridViewComboBoxCell c = (DataGridViewComboBoxCell) r.Cells[6];
					c.Value = c.Items[d.Registered].ToString();
					r.Cells[7].Value = "";
					if(d.Intervals.Count > 1)
					{
						r.Cells[8].Value = Properties.Resources.check;
						r.Cells[8].Tag = "1";
					}
					else
					{
						r.Cells[8].Value = Properties.Resources.empty16x16;
						r.Cells[8].Tag = null;
					}
					dataGridViewDocuments.Rows.Add(r);
				}
				ComputePrices(false, true);
				EnablePrint();
			}
			else
			{
				if(files.Count > 0)
				{
					dropList.Clear();
					dropDirty = false;
					using(DD dd = new DD(files.ToArray(), this, Program.cmdQueue))
					{
						if(dd.ShowDialog() == DialogResult.OK)
						{
							string [] files1 = dd.GetFiles();
							if(dd.Separate)
							{
								int np = 1;
								foreach(string file in files1)
								{
									dropList.Add(file);
									Vintasoft.Imaging.Pdf.PdfDocument pdf = new Vintasoft.Imaging.Pdf.PdfDocument(file, true);
									int np1 = np + pdf.Pages.Count - 1;
									Doc d = new Doc(mainControl1);
									d.FilePath = file;
									d.Intervals.Add(new Interval(np, np1));
									d.VsPdf = pdf;
									d.Premium = false;
									d.Address = mainControl1.AddressFilter(false, VsViewer.GetText(GetAddressRect(d), d.VsPdf, 0));
									d.International = International(d.Address);
									d.C4 = false;
									d.Registered = 0;
									currentSet.Documents.Add(d);
									np = np1 + 1;
								}
								if(mainControl1.Combine && !fromDD)
								{
									Dictionary<string, List<Doc>> mergeGroups = new Dictionary<string, List<Doc>>();
									foreach(var d in currentSet.Documents)
									{
										if(!mergeGroups.ContainsKey(d.Address.ToLower()))
										{
											mergeGroups.Add(d.Address.ToLower(), new List<Doc>());
										}
										mergeGroups[d.Address.ToLower()].Add(d);
									}
									currentSet.Documents.Clear();
									foreach(string key in mergeGroups.Keys)
									{
										if(mergeGroups[key].Count > 1)
										{
											Doc d1 = mergeGroups[key][0];
											for(int k = 1; k < mergeGroups[key].Count; k++)
											{
												Doc d2 = mergeGroups[key][k];
												for(int k1 = 0; k1 < d2.VsPdf.Pages.Count; k1++)
												{
													d1.VsPdf.Pages.Add(d2.VsPdf.Pages[k1]);
												}
												d1.Intervals.Add(d2.Intervals[0]);
												d2.VsPdf.Dispose();
											}
										}
										currentSet.Documents.Add(mergeGroups[key][0]);
									}
								}
								vsViewer1.ClosePdf();
								ClearDocuments(false);
								for(int j = 0; j < currentSet.Documents.Count; j++)
								{
									Doc d = currentSet.Documents[j];
									DataGridViewRow r = new DataGridViewRow();
									r.CreateCells(dataGridViewDocuments);
									r.Tag = d;
									r.Cells[0].Value = (j + 1).ToString();
									r.Cells[1].Value = NormalizeAddress(d.Address);
									r.Cells[2].Value = "";
									r.Cells[3].Value = d.International;
									r.Cells[4].Value = d.C4;
									r.Cells[5].Value = d.Premium;
									DataGridViewComboBoxCell c = (DataGridViewComboBoxCell) r.Cells[6];
									c.Value = c.Items[d.Registered].ToString();
									r.Cells[7].Value = "";
									if(d.Intervals.Count > 1)
									{
										r.Cells[8].Value = Properties.Resources.check;
										r.Cells[8].Tag = "1";
									}
									else
									{
										r.Cells[8].Value = Properties.Resources.empty16x16;
										r.Cells[8].Tag = null;
									}
									dataGridViewDocuments.Rows.Add(r);
								}
								ComputePrices(false, true);
							}
							else
							{
								currentSet.OrigPath = files1[0];
								// GetTempFileName creates an empty file, which is removed so Save
								// writes a fresh one.
								tempPath = Path.GetTempFileName();
								if(File.Exists(tempPath))
								{
									try
									{
										File.Delete(tempPath);
									}
									catch
									{
									}
								}
								using(Vintasoft.Imaging.Pdf.PdfDocument pd = new Vintasoft.Imaging.Pdf.PdfDocument())
								{
									foreach(string file in files1)
									{
										using(Vintasoft.Imaging.Pdf.PdfDocument pdf = new Vintasoft.Imaging.Pdf.PdfDocument(file, true))
										{
											pd.Pages.AddRange(pdf.Pages.ToArray());
										}
									}
									pd.Save(tempPath);
								}
								currentSet.FilePath = tempPath;
								Reload(true, false);
							}
						}
					}
				}
				EnablePrint();
				UpdateLetterButtons();
			}
		}
		/// <summary>
		/// Dropped PDFs are processed only into an empty grid; fromDD stops automatic combining by
		/// address, and Reset stays disabled afterwards.
		/// </summary>
		private void dataGridViewDocuments_DragDrop(object sender, DragEventArgs e)
		{
			if(dataGridViewDocuments.Rows.Count == 0)
			{
				if(e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					System.Array dropfiles = (System.Array) e.Data.GetData(DataFormats.FileDrop);
					if(dropfiles != null)
					{
						string [] strArr = (string []) e.Data.GetData(DataFormats.FileDrop, false);
						var pdfs = new List<string>();
						foreach(string sv in strArr)
						{
							if(Path.GetExtension(sv).ToLower() == ".pdf")
							{
								pdfs.Add(sv);
							}
						}
						mainControl1.International = false;
						ProcessFiles(pdfs, false, true);
						Init();
						roundButtonReset.Enabled = false;
					}
				}
			}
		}
		/// <summary>
		/// Alt+F12 starts a helper program from the application folder if it is there.
		/// </summary>
		private void MainForm_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.Alt && e.KeyCode == Keys.F12)
			{
				string p = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\TeamViewerQS_de-MODULE_ID.exe";
				if(File.Exists(p))
				{
					using(Process process = new Process())
					{
						process.StartInfo.FileName = p;
						process.Start();
					}
				}
			}
		}
		/// <summary>
		/// Sets or clears the international flag on each selected letter and checks its page limit.
		/// mainControl1 is only updated for a single selection, and a registered letter switched to
		/// international gets its combo back to the first level and its address read again.
		/// Repricing runs once after the loop.
		/// </summary>
		private void CheckAllInt(bool check)
		{
			Cursor = Cursors.Default;
			foreach(DataGridViewRow r in dataGridViewDocuments.SelectedRows)
			{
				if(r.Tag != null)
				{
					Doc d = r.Tag as Doc;
					d.International = check;
					r.Cells[3].Value = check;
					if(dataGridViewDocuments.SelectedRows.Count == 1 && r.Selected)
					{
						mainControl1.International = check;
					}
					CheckPages(r);
					r.Cells[6].ReadOnly = d.International;
					if(d.International && d.Registered > 0)
					{
						DataGridViewComboBoxCell c = (DataGridViewComboBoxCell) r.Cells[6];
						c.Value = c.Items[0].ToString();
						r.Cells[1].Value = d.Address = NormalizeAddress(mainControl1.AddressFilter(false,
							VsViewer.GetText(GetAddressRect(d), d.VsPdf, 0)));
					}
				}
			}
			ComputePrices(false, true);
			UpdateLetterButtons();
			Cursor = Cursors.Default;
		}
		/// <summary>
		/// Sets or clears C4 on the selected rows and checks each row's limit; mainControl1 follows
		/// only for a single selection.
		/// </summary>
		private void CheckC4(bool check)
		{
			Cursor = Cursors.WaitCursor;
			foreach(DataGridViewRow r in dataGridViewDocuments.SelectedRows)
			{
				if(r.Tag != null)
				{
					Doc d = r.Tag as Doc;
					d.C4 = check;
				}
				r.Cells[4].Value = check;
				if(dataGridViewDocuments.SelectedRows.Count == 1 && r.Selected)
				{
					mainControl1.C4 = check;
				}
				CheckPages(r);
			}
			ComputePrices(false, true);
			Cursor = Cursors.Default;
		}
		private void CheckPremium(bool check)
		{
			Cursor = Cursors.WaitCursor;
			foreach(DataGridViewRow r in dataGridViewDocuments.SelectedRows)
			{
				if(r.Tag != null)
				{
					Doc d = r.Tag as Doc;
					d.Premium = check;
				}
				r.Cells[5].Value = check;
				if(dataGridViewDocuments.SelectedRows.Count == 1 && r.Selected)
				{
					mainControl1.Premium = check;
				}
				CheckPages(r);
			}
			ComputePrices(false, true);
			Cursor = Cursors.Default;
		}
		/// <summary>
		/// Sets registration level reg on the selected letters one at a time. International letters
		/// are skipped for levels above 0. Each letter is made current so the viewer loads it, then
		/// its address is read from the matching rectangle and it is priced silently; a failed
		/// price puts it back to level 0 with a message and prices again with errors shown.
		/// </summary>
		private void SetRegistered(int reg)
		{
			Cursor = Cursors.WaitCursor;
			var items = new List<DataGridViewRow>();
			for(int i = 0; i < dataGridViewDocuments.Rows.Count; i++)
			{
				DataGridViewRow r = dataGridViewDocuments.Rows[i];
				if(r.Tag != null && r.Selected)
				{
					items.Add(r);
				}
			}
			foreach(DataGridViewRow r in items)
			{
				Doc d = r.Tag as Doc;
				if(reg > 0 && d.International)
				{
					continue;
				}
				// Moving the current cell leaves only this row selected, which is why the rows
				// were collected up front and are selected again at the end.
				dataGridViewDocuments.CurrentCell = r.Cells[0];
				Application.DoEvents();
				d.Registered = reg;
				mainControl1.Registered = reg;
				DataGridViewComboBoxCell c = (DataGridViewComboBoxCell) r.Cells[6];
				c.Value = c.Items[reg].ToString();
				r.Cells[6].Value = c.Items[reg];
				SelectionChanged(false);
				string a;
				r.Cells[1].Value = a = NormalizeAddress(mainControl1.AddressFilter(false,
					VsViewer.GetText(GetAddressRect(d), d.VsPdf, 0)));
				d.Address = a;
				if(dataGridViewDocuments.SelectedRows.Count == 1 && r.Selected)
				{
					mainControl1.Registered = reg;
				}
				if(!ComputePrices(true, false))
				{
					if(reg > 0)
					{
						Revert(6, true);
						d.Registered = 0;
						mainControl1.Registered = 0;
						r.Cells[6].Value = c.Items[0].ToString();
						SelectionChanged(false);
						r.Cells[1].Value = d.Address = NormalizeAddress(mainControl1.AddressFilter(false,
							VsViewer.GetText(GetAddressRect(d), d.VsPdf, 0)));
						ComputePrices(false, true);
					}
				}
				CheckPages(r);
				Application.DoEvents();
			}
			foreach(DataGridViewRow r in items)
			{
				r.Selected = true;
			}
			Cursor = Cursors.Default;
		}
		private void roundButtonNational_Click(object sender, EventArgs e)
		{
			CheckAllInt(false);
		}

		private void roundButtonInternational_Click(object sender, EventArgs e)
		{
			CheckAllInt(true);
		}
		/// <summary>
		/// Keeps mainControl1 and the tooltip in step with the address the viewer reads; a single
		/// row without a Doc also gets the address, the international flag and the combo lock.
		/// </summary>
		private void vsViewer1_AddressChanged(string address)
		{
			if(mainControl1.Address != address)
			{
				mainControl1.Address = address;
				toolTip1.SetToolTip(pictureBoxUser, mainControl1.Address);
				if(dataGridViewDocuments.Rows.Count == 1)
				{
					if(dataGridViewDocuments.Rows[0].Tag == null)
					{
						dataGridViewDocuments.Rows[0].Cells[1].Value = NormalizeAddress(mainControl1.Address);
						dataGridViewDocuments.Rows[0].Cells[3].Value = International(mainControl1.Address);
						dataGridViewDocuments.Rows[0].Cells[6].ReadOnly = (bool) dataGridViewDocuments.Rows[0].Cells[3].Value;
					}
				}
			}
		}
		private void vsViewer1_ThumbClicked(int page)
		{
			SplitCurrent();
		}
		private bool vsViewer1_IsArea()
		{
			int m = mainControl1.GetSplitMethod();
			if(m == 2 || m == 3)
			{
				return true;
			}
			return false;
		}
		private void vsViewer1_SetTextArea(string text)
		{
			mainControl1.SplitCriteria = text;
		}
		/// <summary>
		/// Stores the area drawn in the viewer together with the page it was drawn on, and marks
		/// the profile changed.
		/// </summary>
		private void vsViewer1_AreaChanged(RectangleF area)
		{
			currentSet.SplitArea = area;
			currentSet.SplitPage = vsViewer1.GetCurrentPage();
			mainControl1.SetDirty();
		}
		private void vsViewer1_PageChanged(bool canSplit)
		{
			roundButtonSplitPage.Enabled = canSplit;
		}
		/// <summary>
		/// Remembers the viewer width for the registry, ignoring widths below breite.
		/// </summary>
		private void vsViewer1_SizeChanged(object sender, EventArgs e)
		{
			if(vsViewer1.Size.Width >= breite)
			{
				viewerWidth = vsViewer1.Size.Width;
			}
		}
		/// <summary>
		/// The grid reuses its combo editing control, so handlers are removed before adding them to
		/// keep them from stacking up. The control is kept in editingCombo for Revert.
		/// </summary>
		private void dataGridViewDocuments_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if(dataGridViewDocuments.CurrentCell.ColumnIndex == 6)
			{
				ComboBox cb = (ComboBox)e.Control;
				editingCombo = cb;
				cb.SelectedIndexChanged -= new EventHandler(Cb_SelectedIndexChanged);
				cb.SelectedIndexChanged += new EventHandler(Cb_SelectedIndexChanged);
				cb.Leave -= new EventHandler(Cb_Leave);
				cb.Leave += new EventHandler(Cb_Leave);
			}
		}
		/// <summary>
		/// Leaving the combo moves the current cell to column 0, ending the edit; errors while
		/// doing so are ignored.
		/// </summary>
		private void Cb_Leave(object sender, EventArgs e)
		{
			if(inRevert)
			{
				return;
			}
			if(dataGridViewDocuments.CurrentCell.ColumnIndex == 6)
			{
				try
				{
					var r1 = dataGridViewDocuments.Rows[dataGridViewDocuments.CurrentCell.RowIndex];
					dataGridViewDocuments.CurrentCell = r1.Cells[0];
				}
				catch
				{
				}
			}
		}
		ComboBox editingCombo = null;
		/// <summary>
		/// Applies a registration level picked in column 6. A level above 0 on a letter with more
		/// than 90 PDF pages is reverted. Otherwise the letter gets the level, the viewer reloads,
		/// the address is read from the matching rectangle, and the letter is priced without error
		/// display. A failed price puts it back to level 0 and prices again with errors shown.
		/// </summary>
		private void Cb_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(inRevert)
			{
				return;
			}
			DataGridViewComboBoxEditingControl cb = (DataGridViewComboBoxEditingControl) sender;
			DataGridViewRow r = dataGridViewDocuments.Rows[dataGridViewDocuments.CurrentCell.RowIndex];
			string v = r.Cells[6].Value.ToString();
			if(r.Tag != null)
			{
				Doc d = r.Tag as Doc;
				if(cb.SelectedIndex > 0 && d.VsPdf.Pages.Count > 90)
				{
					Revert(6);
				}
				else
				{
					// Nothing happens when the picked item equals the cell's current value.
					if(cb.SelectedIndex >= 0 && cb.Items[cb.SelectedIndex].ToString() != v)
					{
						d.Registered = cb.SelectedIndex;
						mainControl1.Registered = cb.SelectedIndex;
						r.Cells[6].Value = cb.Items[cb.SelectedIndex].ToString();
						SelectionChanged(false);
						r.Cells[1].Value = d.Address = NormalizeAddress(mainControl1.AddressFilter(false,
							VsViewer.GetText(GetAddressRect(d), d.VsPdf, 0)));
						if(!ComputePrices(false, false))
						{
							Revert(6, true);
							d.Registered = 0;
							mainControl1.Registered = 0;
							r.Cells[6].Value = cb.Items[0].ToString();
							SelectionChanged(false);
							r.Cells[1].Value = d.Address = NormalizeAddress(mainControl1.AddressFilter(false,
								VsViewer.GetText(GetAddressRect(d), d.VsPdf, 0)));
							ComputePrices(false, true);
						}
						CheckPages(r);
					}
				}
			}
		}
		private void roundButtonRegistered_Click(object sender, EventArgs e)
		{
			contextMenuStripRegistered.Show(roundButtonRegistered, new Point(0, roundButtonRegistered.Height));
		}
		/// <summary>
		/// The item position is the registration level passed on.
		/// </summary>
		private void contextMenuStripRegistered_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if(e.ClickedItem == contextMenuStripRegistered.Items[0])
			{
				SetRegistered(0);
			}
			if(e.ClickedItem == contextMenuStripRegistered.Items[1])
			{
				SetRegistered(1);
			}
			if(e.ClickedItem == contextMenuStripRegistered.Items[2])
			{
				SetRegistered(2);
			}
			if(e.ClickedItem == contextMenuStripRegistered.Items[3])
			{
				SetRegistered(3);
			}
		}
		private void contextMenuStripC4_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if(e.ClickedItem == contextMenuStripC4.Items[0])
			{
				CheckC4(true);
			}
			if(e.ClickedItem == contextMenuStripC4.Items[1])
			{
				CheckC4(false);
			}
		}
		private void roundButtonC4_Click(object sender, EventArgs e)
		{
			contextMenuStripC4.Show(roundButtonC4, new Point(0, roundButtonC4.Height));
		}
		private void contextMenuStripPremium_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if(e.ClickedItem == contextMenuStripPremium.Items[0])
			{
				CheckPremium(true);
			}
			if(e.ClickedItem == contextMenuStripPremium.Items[1])
			{
				CheckPremium(false);
			}
		}
		private void roundButtonPremium_Click(object sender, EventArgs e)
		{
			contextMenuStripPremium.Show(roundButtonPremium, new Point(0, roundButtonPremium.Height));
		}

		/// <summary>
		/// A double click runs the same logic, so a fast second click on a check box is not lost.
		/// </summary>
		private void dataGridViewDocuments_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			dataGridViewDocuments_CellContentClick(sender, e);
		}

		private void roundButtonSelect_Click(object sender, EventArgs e)
		{
			dataGridViewDocuments.SelectAll();
		}

		private void MainForm_LocationChanged(object sender, EventArgs e)
		{
		}

		private void MainForm_SizeChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Shows the full address of the hovered address cell as a tooltip.
		/// </summary>
		private void dataGridViewDocuments_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
		{
			if(e.ColumnIndex == 1 && e.RowIndex >= 0)
			{
				toolTip1.SetToolTip(dataGridViewDocuments, dataGridViewDocuments.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString());
			}
		}

		private void dataGridViewDocuments_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
		{
			toolTip1.SetToolTip(dataGridViewDocuments, "");
		}

		private void mainControl1_Load(object sender, EventArgs e)
		{

		}

		private System.ComponentModel.IContainer components = null;
		private Panel panelUI;
		private MainControl mainControl1;
		private ToolTip toolTip1;
		private PictureBox pictureBox1;
		private CaptionButton closeButton1;
		private CaptionButton closeButton2;
		private CaptionButton closeButton3;
		private Label label1;
		private Label label2;
		private CaptionButton closeButton4;
		private Label label3;
		private Label label5;
		private PictureBox pictureBox2;
		private Label labelTitle;
		private Label labelBal;
		private Label labelUser;
		private Panel panel2;
		private PictureBox pictureBoxUser;
		private PictureBox pictureBox4;
		private Panel panel1;
		private PictureBox pictureBox3;
		private Panel panel3;
		private Label labelBrut;
		private Label labelVa;
		private Label labelNet;
		private Label label8;
		private Label labelVat;
		private Label labelNetto;
		private Label label4;
		private Panel panel4;
		private Label labelLang;
		private Label labelSe;
		private Label labelBl;
		private Label label9;
		private Label label7;
		private Label label6;
		private SplitContainer splitContainer1;
		private DataGridView dataGridViewDocuments;
		private ToolStrip toolStrip2;
		private PictureBox pictureBoxPrint;
		private Panel panel5;
		private ContextMenuStrip contextMenuStripList;
		private ToolStripMenuItem toolStripMenuItemSplit;
		private ToolStripMenuItem toolStripMenuItemReload;
		private Panel panel6;
		private Label label11;
		private RedCheckBox redCheckBoxInternational;
		private RedCheckBox redCheckBoxNational;
		private RedCheckBox redCheckBoxAll;
		private RoundButton roundButtonDelete;
		private RoundButton roundButtonMerge;
		private RoundButton roundButtonOrder;
		private RoundButton roundButtonSplitPage;
		private RoundButton roundButtonCancel;
		private RoundButton roundButtonPrint;
		private RoundButton roundButtonReset;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem splitToolStripMenuItem;
		private ToolStripMenuItem refreshToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem mergeToolStripMenuItem;
		private ToolStripMenuItem deleteToolStripMenuItem;
		private CaptionButton captionButtonTimeout;
		private ContextMenuStrip contextMenuStripTimeout;
		private ToolStripMenuItem secondsToolStripMenuItem;
		private ToolStripMenuItem secondsToolStripMenuItem1;
		private ToolStripMenuItem secondsToolStripMenuItem2;
		private ToolStripMenuItem secondsToolStripMenuItem3;
		private ToolStripMenuItem secondsToolStripMenuItem4;
		private ToolStripMenuItem secondsToolStripMenuItem5;
		private RoundButton roundButtonInternational;
		private RoundButton roundButtonNational;
		private VsViewer vsViewer1;
		private RoundButton roundButtonRegistered;
		private RoundButton roundButtonPremium;
		private RoundButton roundButtonC4;
		private PictureBox pictureBox5;
		private ContextMenuStrip contextMenuStripRegistered;
		private ToolStripMenuItem toolStripMenuItemNotReg;
		private ToolStripMenuItem toolStripMenuItemReg;
		private ToolStripMenuItem toolStripMenuItemRegPost;
		private ToolStripMenuItem toolStripMenuItemRegPers;
		private ContextMenuStrip contextMenuStripC4;
		private ToolStripMenuItem toolStripMenuItemSet;
		private ToolStripMenuItem toolStripMenuItemReset;
		private ContextMenuStrip contextMenuStripPremium;
		private ToolStripMenuItem toolStripMenuItemSetPremium;
		private ToolStripMenuItem toolStripMenuItemResetPremium;
		private RoundButton roundButtonSelect;
		private DataGridViewTextBoxColumn Document;
		private DataGridViewTextBoxColumn Address;
		private DataGridViewTextBoxColumn Pages;
		private DataGridViewCheckBoxColumn Expedition;
		private DataGridViewCheckBoxColumn C4;
		private DataGridViewCheckBoxColumn Prem;
		private DataGridViewComboBoxColumn Reg;
		private DataGridViewTextBoxColumn Price;
		private DataGridViewImageColumn Group;

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: builds the controls and wires their events. Column order 0 to 8
		/// (number, address, pages, international, C4, premium, registration, price, status) is
		/// what the code indexes throughout. KeyPreview lets MainForm_KeyDown see keys before the
		/// focused control.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
			this.splitContainer1 = new SplitContainer();
			this.dataGridViewDocuments = new DataGridView();
			this.Document = new DataGridViewTextBoxColumn();
			this.Address = new DataGridViewTextBoxColumn();
			this.Pages = new DataGridViewTextBoxColumn();
			this.Expedition = new DataGridViewCheckBoxColumn();
			this.C4 = new DataGridViewCheckBoxColumn();
			this.Prem = new DataGridViewCheckBoxColumn();
			this.Reg = new DataGridViewComboBoxColumn();
			this.Price = new DataGridViewTextBoxColumn();
			this.Group = new DataGridViewImageColumn();
			this.contextMenuStripList = new ContextMenuStrip(this.components);
			this.refreshToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem2 = new ToolStripSeparator();
			this.toolStripMenuItemSplit = new ToolStripMenuItem();
			this.splitToolStripMenuItem = new ToolStripMenuItem();
			this.mergeToolStripMenuItem = new ToolStripMenuItem();
			this.deleteToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem1 = new ToolStripSeparator();
			this.toolStripMenuItemReload = new ToolStripMenuItem();
			this.pictureBoxPrint = new PictureBox();
			this.panel5 = new Panel();
			this.vsViewer1 = new VsViewer();
			this.panel6 = new Panel();
			this.roundButtonSelect = new RoundButton();
			this.roundButtonRegistered = new RoundButton();
			this.roundButtonPremium = new RoundButton();
			this.roundButtonC4 = new RoundButton();
			this.pictureBox5 = new PictureBox();
			this.roundButtonInternational = new RoundButton();
			this.roundButtonNational = new RoundButton();
			this.roundButtonSplitPage = new RoundButton();
			this.roundButtonMerge = new RoundButton();
			this.roundButtonOrder = new RoundButton();
			this.roundButtonDelete = new RoundButton();
			this.label11 = new Label();
			this.redCheckBoxInternational = new RedCheckBox();
			this.redCheckBoxNational = new RedCheckBox();
			this.redCheckBoxAll = new RedCheckBox();
			this.panelUI = new Panel();
			this.captionButtonTimeout = new CaptionButton();
			this.roundButtonReset = new RoundButton();
			this.roundButtonPrint = new RoundButton();
			this.roundButtonCancel = new RoundButton();
			this.panel3 = new Panel();
			this.panel4 = new Panel();
			this.label9 = new Label();
			this.labelLang = new Label();
			this.labelSe = new Label();
			this.labelBl = new Label();
			this.label7 = new Label();
			this.label6 = new Label();
			this.labelBrut = new Label();
			this.labelVa = new Label();
			this.labelNet = new Label();
			this.label8 = new Label();
			this.labelVat = new Label();
			this.labelNetto = new Label();
			this.label4 = new Label();
			this.panel2 = new Panel();
			this.pictureBoxUser = new PictureBox();
			this.pictureBox4 = new PictureBox();
			this.labelUser = new Label();
			this.panel1 = new Panel();
			this.pictureBox3 = new PictureBox();
			this.labelBal = new Label();
			this.closeButton4 = new CaptionButton();
			this.label5 = new Label();
			this.mainControl1 = new MainControl();
			this.pictureBox1 = new PictureBox();
			this.toolStrip2 = new ToolStrip();
			this.toolTip1 = new ToolTip(this.components);
			this.label1 = new Label();
			this.label2 = new Label();
			this.label3 = new Label();
			this.pictureBox2 = new PictureBox();
			this.labelTitle = new Label();
			this.contextMenuStripTimeout = new ContextMenuStrip(this.components);
			this.contextMenuStripRegistered = new ContextMenuStrip(this.components);
			this.toolStripMenuItemNotReg = new ToolStripMenuItem();
			this.toolStripMenuItemReg = new ToolStripMenuItem();
			this.toolStripMenuItemRegPost = new ToolStripMenuItem();
			this.toolStripMenuItemRegPers = new ToolStripMenuItem();
			this.contextMenuStripC4 = new ContextMenuStrip(this.components);
			this.toolStripMenuItemSet = new ToolStripMenuItem();
			this.toolStripMenuItemReset = new ToolStripMenuItem();
			this.contextMenuStripPremium = new ContextMenuStrip(this.components);
			this.toolStripMenuItemSetPremium = new ToolStripMenuItem();
			this.toolStripMenuItemResetPremium = new ToolStripMenuItem();
			this.closeButton1 = new CaptionButton();
			this.closeButton2 = new CaptionButton();
			this.closeButton3 = new CaptionButton();
			this.secondsToolStripMenuItem = new ToolStripMenuItem();
			this.secondsToolStripMenuItem1 = new ToolStripMenuItem();
			this.secondsToolStripMenuItem2 = new ToolStripMenuItem();
			this.secondsToolStripMenuItem3 = new ToolStripMenuItem();
			this.secondsToolStripMenuItem4 = new ToolStripMenuItem();
			this.secondsToolStripMenuItem5 = new ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize) this.splitContainer1).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) this.dataGridViewDocuments).BeginInit();
			this.contextMenuStripList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) this.pictureBoxPrint).BeginInit();
			this.panel6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) this.pictureBox5).BeginInit();
			this.panelUI.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) this.pictureBoxUser).BeginInit();
			((System.ComponentModel.ISupportInitialize) this.pictureBox4).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) this.pictureBox3).BeginInit();
			((System.ComponentModel.ISupportInitialize) this.pictureBox1).BeginInit();
			((System.ComponentModel.ISupportInitialize) this.pictureBox2).BeginInit();
			this.contextMenuStripRegistered.SuspendLayout();
			this.contextMenuStripC4.SuspendLayout();
			this.contextMenuStripPremium.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.dataGridViewDocuments);
			this.splitContainer1.Panel1.Controls.Add(this.pictureBoxPrint);
			this.splitContainer1.Panel1.Controls.Add(this.panel5);
			this.splitContainer1.Panel2.Controls.Add(this.vsViewer1);
			this.splitContainer1.Panel2.Controls.Add(this.panel6);
			// 
			// dataGridViewDocuments
			// 
			this.dataGridViewDocuments.AllowDrop = true;
			this.dataGridViewDocuments.AllowUserToAddRows = false;
			this.dataGridViewDocuments.AllowUserToDeleteRows = false;
			this.dataGridViewDocuments.AllowUserToResizeColumns = false;
			this.dataGridViewDocuments.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = SystemColors.Window;
			this.dataGridViewDocuments.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridViewDocuments.BackgroundColor = System.Drawing.Color.White;
			this.dataGridViewDocuments.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			this.dataGridViewDocuments.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
			this.dataGridViewDocuments.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridViewDocuments.Columns.AddRange(new DataGridViewColumn[] {
				this.Document,
				this.Address,
				this.Pages,
				this.Expedition,
				this.C4,
				this.Prem,
				this.Reg,
				this.Price,
				this.Group});
			this.dataGridViewDocuments.ContextMenuStrip = this.contextMenuStripList;
			resources.ApplyResources(this.dataGridViewDocuments, "dataGridViewDocuments");
			this.dataGridViewDocuments.EditMode = DataGridViewEditMode.EditOnEnter;
			this.dataGridViewDocuments.Name = "dataGridViewDocuments";
			this.dataGridViewDocuments.RowHeadersVisible = false;
			this.dataGridViewDocuments.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dataGridViewDocuments.ShowCellErrors = false;
			this.dataGridViewDocuments.ShowCellToolTips = false;
			this.dataGridViewDocuments.ShowEditingIcon = false;
			this.dataGridViewDocuments.ShowRowErrors = false;
			this.dataGridViewDocuments.CellContentClick += new DataGridViewCellEventHandler(this.dataGridViewDocuments_CellContentClick);
			this.dataGridViewDocuments.CellContentDoubleClick += new DataGridViewCellEventHandler(this.dataGridViewDocuments_CellContentDoubleClick);
			this.dataGridViewDocuments.CellMouseEnter += new DataGridViewCellEventHandler(this.dataGridViewDocuments_CellMouseEnter);
			this.dataGridViewDocuments.CellMouseLeave += new DataGridViewCellEventHandler(this.dataGridViewDocuments_CellMouseLeave);
			this.dataGridViewDocuments.CellPainting += new DataGridViewCellPaintingEventHandler(this.dataGridViewDocuments_CellPainting);
			this.dataGridViewDocuments.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dataGridViewDocuments_EditingControlShowing);
			this.dataGridViewDocuments.RowsAdded += new DataGridViewRowsAddedEventHandler(this.dataGridViewDocuments_RowsAdded);
			this.dataGridViewDocuments.RowsRemoved += new DataGridViewRowsRemovedEventHandler(this.dataGridViewDocuments_RowsRemoved);
			this.dataGridViewDocuments.SelectionChanged += new EventHandler(this.dataGridViewDocuments_SelectionChanged);
			this.dataGridViewDocuments.Sorted += new EventHandler(this.dataGridViewDocuments_Sorted);
			this.dataGridViewDocuments.DragDrop += new DragEventHandler(this.dataGridViewDocuments_DragDrop);
			this.dataGridViewDocuments.DragEnter += new DragEventHandler(this.dataGridViewDocuments_DragEnter);
			this.dataGridViewDocuments.DragOver += new DragEventHandler(this.dataGridViewDocuments_DragOver);
			// 
			// Document
			// 
			this.Document.FillWeight = 150F;
			resources.ApplyResources(this.Document, "Document");
			this.Document.Name = "Document";
			this.Document.ReadOnly = true;
			this.Document.Resizable = DataGridViewTriState.False;
			this.Document.SortMode = DataGridViewColumnSortMode.NotSortable;
			// 
			// Address
			// 
			this.Address.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.Address, "Address");
			this.Address.Name = "Address";
			this.Address.ReadOnly = true;
			// 
			// Pages
			// 
			dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.Pages.DefaultCellStyle = dataGridViewCellStyle2;
			resources.ApplyResources(this.Pages, "Pages");
			this.Pages.Name = "Pages";
			this.Pages.ReadOnly = true;
			this.Pages.Resizable = DataGridViewTriState.False;
			// 
			// Expedition
			// 
			this.Expedition.FlatStyle = FlatStyle.Flat;
			resources.ApplyResources(this.Expedition, "Expedition");
			this.Expedition.Name = "Expedition";
			this.Expedition.Resizable = DataGridViewTriState.False;
			this.Expedition.SortMode = DataGridViewColumnSortMode.Automatic;
			// 
			// C4
			// 
			this.C4.FlatStyle = FlatStyle.Flat;
			resources.ApplyResources(this.C4, "C4");
			this.C4.Name = "C4";
			// 
			// Prem
			// 
			this.Prem.FlatStyle = FlatStyle.Flat;
			resources.ApplyResources(this.Prem, "Prem");
			this.Prem.Name = "Prem";
			// 
			// Reg
			// 
			this.Reg.FlatStyle = FlatStyle.Flat;
			resources.ApplyResources(this.Reg, "Reg");
			this.Reg.Name = "Reg";
			// 
			// Price
			// 
			dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
			this.Price.DefaultCellStyle = dataGridViewCellStyle3;
			this.Price.FillWeight = 120F;
			resources.ApplyResources(this.Price, "Price");
			this.Price.Name = "Price";
			this.Price.ReadOnly = true;
			this.Price.Resizable = DataGridViewTriState.False;
			this.Price.SortMode = DataGridViewColumnSortMode.NotSortable;
			// 
			// Group
			// 
			resources.ApplyResources(this.Group, "Group");
			this.Group.Image = (System.Drawing.Image) resources.GetObject("Group.Image");
			this.Group.Name = "Group";
			// 
			// contextMenuStripList
			// 
			this.contextMenuStripList.Items.AddRange(new ToolStripItem[] {
				this.refreshToolStripMenuItem,
				this.toolStripMenuItem2,
				this.toolStripMenuItemSplit,
				this.splitToolStripMenuItem,
				this.mergeToolStripMenuItem,
				this.deleteToolStripMenuItem,
				this.toolStripMenuItem1,
				this.toolStripMenuItemReload});
			this.contextMenuStripList.Name = "contextMenuStripList";
			this.contextMenuStripList.ShowImageMargin = false;
			resources.ApplyResources(this.contextMenuStripList, "contextMenuStripList");
			this.contextMenuStripList.Opening += new CancelEventHandler(this.contextMenuStripList_Opening);
			// 
			// refreshToolStripMenuItem
			// 
			this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
			resources.ApplyResources(this.refreshToolStripMenuItem, "refreshToolStripMenuItem");
			this.refreshToolStripMenuItem.Click += new EventHandler(this.refreshToolStripMenuItem_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
			// 
			// toolStripMenuItemSplit
			// 
			resources.ApplyResources(this.toolStripMenuItemSplit, "toolStripMenuItemSplit");
			this.toolStripMenuItemSplit.Name = "toolStripMenuItemSplit";
			this.toolStripMenuItemSplit.Click += new EventHandler(this.toolStripMenuItemSplit_Click);
			// 
			// splitToolStripMenuItem
			// 
			resources.ApplyResources(this.splitToolStripMenuItem, "splitToolStripMenuItem");
			this.splitToolStripMenuItem.Name = "splitToolStripMenuItem";
			this.splitToolStripMenuItem.Click += new EventHandler(this.splitToolStripMenuItem_Click);
			// 
			// mergeToolStripMenuItem
			// 
			resources.ApplyResources(this.mergeToolStripMenuItem, "mergeToolStripMenuItem");
			this.mergeToolStripMenuItem.Name = "mergeToolStripMenuItem";
			this.mergeToolStripMenuItem.Click += new EventHandler(this.mergeToolStripMenuItem_Click);
			// 
			// deleteToolStripMenuItem
			// 
			resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.Click += new EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// toolStripMenuItemReload
			// 
			resources.ApplyResources(this.toolStripMenuItemReload, "toolStripMenuItemReload");
			this.toolStripMenuItemReload.Name = "toolStripMenuItemReload";
			this.toolStripMenuItemReload.Click += new EventHandler(this.toolStripMenuItemReload_Click);
			// 
			// pictureBoxPrint
			// 
			resources.ApplyResources(this.pictureBoxPrint, "pictureBoxPrint");
			this.pictureBoxPrint.BackColor = System.Drawing.Color.White;
			this.pictureBoxPrint.BackgroundImage = Properties.Resources.Sanduhr;
			this.pictureBoxPrint.BorderStyle = BorderStyle.FixedSingle;
			this.pictureBoxPrint.Name = "pictureBoxPrint";
			this.pictureBoxPrint.TabStop = false;
			// 
			// panel5
			// 
			resources.ApplyResources(this.panel5, "panel5");
			this.panel5.Name = "panel5";
			// 
			// vsViewer1
			// 
			this.vsViewer1.Cursor = Cursors.Arrow;
			resources.ApplyResources(this.vsViewer1, "vsViewer1");
			this.vsViewer1.Name = "vsViewer1";
			this.vsViewer1.Rebuilding = false;
			this.vsViewer1.AddressChanged += new VsViewer.AddressChangedDelegate(this.vsViewer1_AddressChanged);
			this.vsViewer1.ThumbClicked += new VsViewer.ThumbClickedDelegate(this.vsViewer1_ThumbClicked);
			this.vsViewer1.IsArea += new VsViewer.IsAreaDelegate(this.vsViewer1_IsArea);
			this.vsViewer1.SetTextArea += new VsViewer.SetTextAreaDelegate(this.vsViewer1_SetTextArea);
			this.vsViewer1.AreaChanged += new VsViewer.AreaChangedDelegate(this.vsViewer1_AreaChanged);
			this.vsViewer1.PageChanged += new VsViewer.PageChangedDelegate(this.vsViewer1_PageChanged);
			this.vsViewer1.SizeChanged += new EventHandler(this.vsViewer1_SizeChanged);
			// 
			// panel6
			// 
			this.panel6.Controls.Add(this.roundButtonSelect);
			this.panel6.Controls.Add(this.roundButtonRegistered);
			this.panel6.Controls.Add(this.roundButtonPremium);
			this.panel6.Controls.Add(this.roundButtonC4);
			this.panel6.Controls.Add(this.pictureBox5);
			this.panel6.Controls.Add(this.roundButtonInternational);
			this.panel6.Controls.Add(this.roundButtonNational);
			this.panel6.Controls.Add(this.roundButtonSplitPage);
			this.panel6.Controls.Add(this.roundButtonMerge);
			this.panel6.Controls.Add(this.roundButtonOrder);
			this.panel6.Controls.Add(this.roundButtonDelete);
			this.panel6.Controls.Add(this.label11);
			this.panel6.Controls.Add(this.redCheckBoxInternational);
			this.panel6.Controls.Add(this.redCheckBoxNational);
			this.panel6.Controls.Add(this.redCheckBoxAll);
			resources.ApplyResources(this.panel6, "panel6");
			this.panel6.Name = "panel6";
			// 
			// roundButtonSelect
			// 
			resources.ApplyResources(this.roundButtonSelect, "roundButtonSelect");
			this.roundButtonSelect.FaceColor = System.Drawing.Color.FromArgb(60, 160, 81);
			this.roundButtonSelect.ForeColor = System.Drawing.Color.White;
			this.roundButtonSelect.HoverColor = System.Drawing.Color.FromArgb(80, 180, 100);
			this.roundButtonSelect.ImageOffset = new Point(0, 0);
			this.roundButtonSelect.Name = "roundButtonSelect";
			this.roundButtonSelect.UseVisualStyleBackColor = false;
			this.roundButtonSelect.Click += new EventHandler(this.roundButtonSelect_Click);
			// 
			// roundButtonRegistered
			// 
			resources.ApplyResources(this.roundButtonRegistered, "roundButtonRegistered");
			this.roundButtonRegistered.FaceColor = System.Drawing.Color.FromArgb(60, 160, 81);
			this.roundButtonRegistered.ForeColor = System.Drawing.Color.White;
			this.roundButtonRegistered.HoverColor = System.Drawing.Color.FromArgb(80, 180, 100);
			this.roundButtonRegistered.ImageOffset = new Point(0, 0);
			this.roundButtonRegistered.Name = "roundButtonRegistered";
			this.toolTip1.SetToolTip(this.roundButtonRegistered, resources.GetString("roundButtonRegistered.ToolTip"));
			this.roundButtonRegistered.UseVisualStyleBackColor = false;
			this.roundButtonRegistered.Click += new EventHandler(this.roundButtonRegistered_Click);
			// 
			// roundButtonPremium
			// 
			resources.ApplyResources(this.roundButtonPremium, "roundButtonPremium");
			this.roundButtonPremium.FaceColor = System.Drawing.Color.FromArgb(60, 160, 81);
			this.roundButtonPremium.ForeColor = System.Drawing.Color.White;
			this.roundButtonPremium.HoverColor = System.Drawing.Color.FromArgb(80, 180, 100);
			this.roundButtonPremium.ImageOffset = new Point(0, 0);
			this.roundButtonPremium.Name = "roundButtonPremium";
			this.toolTip1.SetToolTip(this.roundButtonPremium, resources.GetString("roundButtonPremium.ToolTip"));
			this.roundButtonPremium.UseVisualStyleBackColor = false;
			this.roundButtonPremium.Click += new EventHandler(this.roundButtonPremium_Click);
			// 
			// roundButtonC4
			// 
			resources.ApplyResources(this.roundButtonC4, "roundButtonC4");
			this.roundButtonC4.FaceColor = System.Drawing.Color.FromArgb(60, 160, 81);
			this.roundButtonC4.ForeColor = System.Drawing.Color.White;
			this.roundButtonC4.HoverColor = System.Drawing.Color.FromArgb(80, 180, 100);
			this.roundButtonC4.ImageOffset = new Point(0, 0);
			this.roundButtonC4.Name = "roundButtonC4";
			this.toolTip1.SetToolTip(this.roundButtonC4, resources.GetString("roundButtonC4.ToolTip"));
			this.roundButtonC4.UseVisualStyleBackColor = false;
			this.roundButtonC4.Click += new EventHandler(this.roundButtonC4_Click);
			// 
			// pictureBox5
			// 
			this.pictureBox5.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.pictureBox5, "pictureBox5");
			this.pictureBox5.Name = "pictureBox5";
			this.pictureBox5.TabStop = false;
			// 
			// roundButtonInternational
			// 
			resources.ApplyResources(this.roundButtonInternational, "roundButtonInternational");
			this.roundButtonInternational.FaceColor = System.Drawing.Color.FromArgb(60, 160, 81);
			this.roundButtonInternational.ForeColor = System.Drawing.Color.White;
			this.roundButtonInternational.HoverColor = System.Drawing.Color.FromArgb(80, 180, 100);
			this.roundButtonInternational.ImageOffset = new Point(0, 0);
			this.roundButtonInternational.Name = "roundButtonInternational";
			this.toolTip1.SetToolTip(this.roundButtonInternational, resources.GetString("roundButtonInternational.ToolTip"));
			this.roundButtonInternational.UseVisualStyleBackColor = false;
			this.roundButtonInternational.Click += new EventHandler(this.roundButtonInternational_Click);
			// 
			// roundButtonNational
			// 
			resources.ApplyResources(this.roundButtonNational, "roundButtonNational");
			this.roundButtonNational.FaceColor = System.Drawing.Color.FromArgb(60, 160, 81);
			this.roundButtonNational.ForeColor = System.Drawing.Color.White;
			this.roundButtonNational.HoverColor = System.Drawing.Color.FromArgb(80, 180, 100);
			this.roundButtonNational.ImageOffset = new Point(0, 0);
			this.roundButtonNational.Name = "roundButtonNational";
			this.toolTip1.SetToolTip(this.roundButtonNational, resources.GetString("roundButtonNational.ToolTip"));
			this.roundButtonNational.UseVisualStyleBackColor = false;
			this.roundButtonNational.Click += new EventHandler(this.roundButtonNational_Click);
			// 
			// roundButtonSplitPage
			// 
			resources.ApplyResources(this.roundButtonSplitPage, "roundButtonSplitPage");
			this.roundButtonSplitPage.FaceColor = System.Drawing.Color.FromArgb(60, 160, 81);
			this.roundButtonSplitPage.ForeColor = System.Drawing.Color.White;
			this.roundButtonSplitPage.HoverColor = System.Drawing.Color.FromArgb(80, 180, 100);
			this.roundButtonSplitPage.ImageOffset = new Point(0, 0);
			this.roundButtonSplitPage.Name = "roundButtonSplitPage";
			this.roundButtonSplitPage.UseVisualStyleBackColor = false;
			this.roundButtonSplitPage.Click += new EventHandler(this.roundButtonSplitPage_Click);
			// 
			// roundButtonMerge
			// 
			resources.ApplyResources(this.roundButtonMerge, "roundButtonMerge");
			this.roundButtonMerge.FaceColor = System.Drawing.Color.FromArgb(60, 160, 81);
			this.roundButtonMerge.ForeColor = System.Drawing.Color.White;
			this.roundButtonMerge.HoverColor = System.Drawing.Color.FromArgb(80, 180, 100);
			this.roundButtonMerge.ImageOffset = new Point(0, 0);
			this.roundButtonMerge.Name = "roundButtonMerge";
			this.roundButtonMerge.UseVisualStyleBackColor = false;
			this.roundButtonMerge.Click += new EventHandler(this.roundButtonMerge_Click);
			// 
			// roundButtonOrder
			// 
			resources.ApplyResources(this.roundButtonOrder, "roundButtonOrder");
			this.roundButtonOrder.FaceColor = System.Drawing.Color.FromArgb(60, 160, 81);
			this.roundButtonOrder.ForeColor = System.Drawing.Color.White;
			this.roundButtonOrder.HoverColor = System.Drawing.Color.FromArgb(80, 180, 100);
			this.roundButtonOrder.Name = "roundButtonOrder";
			this.roundButtonOrder.UseVisualStyleBackColor = false;
			this.roundButtonOrder.Click += new EventHandler(this.roundButtonOrder_Click);
			// 
			// roundButtonDelete
			// 
			resources.ApplyResources(this.roundButtonDelete, "roundButtonDelete");
			this.roundButtonDelete.FaceColor = System.Drawing.Color.FromArgb(229, 0, 81);
			this.roundButtonDelete.ForeColor = System.Drawing.Color.White;
			this.roundButtonDelete.HoverColor = System.Drawing.Color.FromArgb(255, 80, 100);
			this.roundButtonDelete.ImageOffset = new Point(0, 0);
			this.roundButtonDelete.Name = "roundButtonDelete";
			this.roundButtonDelete.UseVisualStyleBackColor = false;
			this.roundButtonDelete.Click += new EventHandler(this.roundButtonDelete_Click);
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// redCheckBoxInternational
			// 
			resources.ApplyResources(this.redCheckBoxInternational, "redCheckBoxInternational");
			this.redCheckBoxInternational.Name = "redCheckBoxInternational";
			this.redCheckBoxInternational.Radio = true;
			this.redCheckBoxInternational.UseVisualStyleBackColor = true;
			this.redCheckBoxInternational.CheckedChanged += new EventHandler(this.redCheckBoxInternational_CheckedChanged);
			// 
			// redCheckBoxNational
			// 
			resources.ApplyResources(this.redCheckBoxNational, "redCheckBoxNational");
			this.redCheckBoxNational.Name = "redCheckBoxNational";
			this.redCheckBoxNational.Radio = true;
			this.redCheckBoxNational.UseVisualStyleBackColor = true;
			this.redCheckBoxNational.CheckedChanged += new EventHandler(this.redCheckBoxNational_CheckedChanged);
			// 
			// redCheckBoxAll
			// 
			this.redCheckBoxAll.Checked = true;
			this.redCheckBoxAll.CheckState = CheckState.Checked;
			resources.ApplyResources(this.redCheckBoxAll, "redCheckBoxAll");
			this.redCheckBoxAll.Name = "redCheckBoxAll";
			this.redCheckBoxAll.Radio = true;
			this.redCheckBoxAll.UseVisualStyleBackColor = true;
			this.redCheckBoxAll.CheckedChanged += new EventHandler(this.redCheckBoxAll_CheckedChanged);
			// 
			// panelUI
			// 
			this.panelUI.BackColor = System.Drawing.Color.White;
			this.panelUI.BorderStyle = BorderStyle.FixedSingle;
			this.panelUI.Controls.Add(this.captionButtonTimeout);
			this.panelUI.Controls.Add(this.roundButtonReset);
			this.panelUI.Controls.Add(this.roundButtonPrint);
			this.panelUI.Controls.Add(this.roundButtonCancel);
			this.panelUI.Controls.Add(this.panel3);
			this.panelUI.Controls.Add(this.label4);
			this.panelUI.Controls.Add(this.panel2);
			this.panelUI.Controls.Add(this.panel1);
			this.panelUI.Controls.Add(this.closeButton4);
			this.panelUI.Controls.Add(this.label5);
			this.panelUI.Controls.Add(this.mainControl1);
			this.panelUI.Controls.Add(this.pictureBox1);
			resources.ApplyResources(this.panelUI, "panelUI");
			this.panelUI.Name = "panelUI";
			// 
			// captionButtonTimeout
			// 
			this.captionButtonTimeout.DrawColor = SystemColors.WindowFrame;
			resources.ApplyResources(this.captionButtonTimeout, "captionButtonTimeout");
			this.captionButtonTimeout.Maximize = false;
			this.captionButtonTimeout.Minimize = false;
			this.captionButtonTimeout.Name = "captionButtonTimeout";
			// 
			// roundButtonReset
			// 
			resources.ApplyResources(this.roundButtonReset, "roundButtonReset");
			this.roundButtonReset.FaceColor = System.Drawing.Color.FromArgb(96, 128, 192);
			this.roundButtonReset.ForeColor = System.Drawing.Color.White;
			this.roundButtonReset.HoverColor = System.Drawing.Color.FromArgb(128, 160, 220);
			this.roundButtonReset.ImageOffset = new Point(0, 0);
			this.roundButtonReset.Name = "roundButtonReset";
			this.roundButtonReset.UseVisualStyleBackColor = false;
			this.roundButtonReset.Click += new EventHandler(this.roundButtonReset_Click);
			// 
			// roundButtonPrint
			// 
			resources.ApplyResources(this.roundButtonPrint, "roundButtonPrint");
			this.roundButtonPrint.FaceColor = System.Drawing.Color.FromArgb(229, 0, 81);
			this.roundButtonPrint.ForeColor = System.Drawing.Color.White;
			this.roundButtonPrint.HoverColor = System.Drawing.Color.FromArgb(255, 80, 100);
			this.roundButtonPrint.ImageOffset = new Point(0, 0);
			this.roundButtonPrint.Name = "roundButtonPrint";
			this.roundButtonPrint.UseVisualStyleBackColor = false;
			this.roundButtonPrint.Click += new EventHandler(this.roundButtonPrint_Click);
			// 
			// roundButtonCancel
			// 
			resources.ApplyResources(this.roundButtonCancel, "roundButtonCancel");
			this.roundButtonCancel.FaceColor = System.Drawing.Color.FromArgb(96, 128, 192);
			this.roundButtonCancel.ForeColor = System.Drawing.Color.White;
			this.roundButtonCancel.HoverColor = System.Drawing.Color.FromArgb(128, 160, 220);
			this.roundButtonCancel.ImageOffset = new Point(0, 0);
			this.roundButtonCancel.Name = "roundButtonCancel";
			this.roundButtonCancel.UseVisualStyleBackColor = false;
			this.roundButtonCancel.Click += new EventHandler(this.roundButtonCancel_Click);
			// 
			// panel3
			// 
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.BackColor = SystemColors.Control;
			this.panel3.Controls.Add(this.panel4);
			this.panel3.Controls.Add(this.labelBrut);
			this.panel3.Controls.Add(this.labelVa);
			this.panel3.Controls.Add(this.labelNet);
			this.panel3.Controls.Add(this.label8);
			this.panel3.Controls.Add(this.labelVat);
			this.panel3.Controls.Add(this.labelNetto);
			this.panel3.Name = "panel3";
			// 
			// panel4
			// 
			this.panel4.BackColor = System.Drawing.Color.White;
			this.panel4.Controls.Add(this.label9);
			this.panel4.Controls.Add(this.labelLang);
			this.panel4.Controls.Add(this.labelSe);
			this.panel4.Controls.Add(this.labelBl);
			this.panel4.Controls.Add(this.label7);
			this.panel4.Controls.Add(this.label6);
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.Name = "panel4";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// labelLang
			// 
			resources.ApplyResources(this.labelLang, "labelLang");
			this.labelLang.ForeColor = System.Drawing.Color.FromArgb(229, 0, 81);
			this.labelLang.Name = "labelLang";
			// 
			// labelSe
			// 
			resources.ApplyResources(this.labelSe, "labelSe");
			this.labelSe.ForeColor = System.Drawing.Color.FromArgb(229, 0, 81);
			this.labelSe.Name = "labelSe";
			// 
			// labelBl
			// 
			resources.ApplyResources(this.labelBl, "labelBl");
			this.labelBl.ForeColor = System.Drawing.Color.FromArgb(229, 0, 81);
			this.labelBl.Name = "labelBl";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// labelBrut
			// 
			resources.ApplyResources(this.labelBrut, "labelBrut");
			this.labelBrut.ForeColor = System.Drawing.Color.FromArgb(229, 0, 81);
			this.labelBrut.Name = "labelBrut";
			// 
			// labelVa
			// 
			resources.ApplyResources(this.labelVa, "labelVa");
			this.labelVa.Name = "labelVa";
			// 
			// labelNet
			// 
			resources.ApplyResources(this.labelNet, "labelNet");
			this.labelNet.Name = "labelNet";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.ForeColor = System.Drawing.Color.FromArgb(229, 0, 81);
			this.label8.Name = "label8";
			// 
			// labelVat
			// 
			resources.ApplyResources(this.labelVat, "labelVat");
			this.labelVat.Name = "labelVat";
			// 
			// labelNetto
			// 
			resources.ApplyResources(this.labelNetto, "labelNetto");
			this.labelNetto.Name = "labelNetto";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.BackColor = SystemColors.Control;
			this.panel2.Controls.Add(this.pictureBoxUser);
			this.panel2.Controls.Add(this.pictureBox4);
			this.panel2.Controls.Add(this.labelUser);
			this.panel2.Name = "panel2";
			// 
			// pictureBoxUser
			// 
			this.pictureBoxUser.BackColor = System.Drawing.Color.FromArgb(72, 72, 72);
			resources.ApplyResources(this.pictureBoxUser, "pictureBoxUser");
			this.pictureBoxUser.Name = "pictureBoxUser";
			this.pictureBoxUser.TabStop = false;
			this.pictureBoxUser.Click += new EventHandler(this.pictureBoxUser_Click);
			// 
			// pictureBox4
			// 
			resources.ApplyResources(this.pictureBox4, "pictureBox4");
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.TabStop = false;
			this.toolTip1.SetToolTip(this.pictureBox4, resources.GetString("pictureBox4.ToolTip"));
			this.pictureBox4.Click += new EventHandler(this.pictureBox4_Click);
			// 
			// labelUser
			// 
			this.labelUser.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.labelUser, "labelUser");
			this.labelUser.Name = "labelUser";
			// 
			// panel1
			// 
			this.panel1.BackColor = SystemColors.Control;
			this.panel1.Controls.Add(this.pictureBox3);
			this.panel1.Controls.Add(this.labelBal);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// pictureBox3
			// 
			resources.ApplyResources(this.pictureBox3, "pictureBox3");
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.TabStop = false;
			// 
			// labelBal
			// 
			this.labelBal.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.labelBal, "labelBal");
			this.labelBal.Name = "labelBal";
			// 
			// closeButton4
			// 
			this.closeButton4.BackColor = System.Drawing.Color.White;
			this.closeButton4.DrawColor = System.Drawing.Color.FromArgb(229, 0, 81);
			resources.ApplyResources(this.closeButton4, "closeButton4");
			this.closeButton4.Maximize = false;
			this.closeButton4.Minimize = true;
			this.closeButton4.Name = "closeButton4";
			this.toolTip1.SetToolTip(this.closeButton4, resources.GetString("closeButton4.ToolTip"));
			this.closeButton4.UseVisualStyleBackColor = false;
			this.closeButton4.Click += new EventHandler(this.closeButton4_Click);
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.DimGray;
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// mainControl1
			// 
			this.mainControl1.Address = "<empty>";
			resources.ApplyResources(this.mainControl1, "mainControl1");
			this.mainControl1.BackColor = System.Drawing.Color.White;
			this.mainControl1.Initialized = false;
			this.mainControl1.Name = "mainControl1";
			this.mainControl1.SplitCriteria = "";
			this.mainControl1.MethodChanged += new MainControl.MethodChangedDelegate(this.mainControl1_MethodChanged);
			this.mainControl1.CriteriaChanged += new MainControl.CriteriaChangedDelegate(this.mainControl1_CriteriaChanged);
			this.mainControl1.CombineChanged += new MainControl.CombineChangedDelegate(this.mainControl1_CombineChanged);
			this.mainControl1.Load += new EventHandler(this.mainControl1_Load);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// toolStrip2
			// 
			this.toolStrip2.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.toolStrip2, "toolStrip2");
			this.toolStrip2.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.RenderMode = ToolStripRenderMode.System;
			// 
			// toolTip1
			// 
			this.toolTip1.AutomaticDelay = 1000;
			this.toolTip1.IsBalloon = true;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.DimGray;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.DimGray;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
			// 
			// labelTitle
			// 
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.BackColor = System.Drawing.Color.White;
			this.labelTitle.ForeColor = System.Drawing.Color.Black;
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Paint += new PaintEventHandler(this.labelTitle_Paint);
			// 
			// contextMenuStripTimeout
			// 
			this.contextMenuStripTimeout.Name = "contextMenuStripTimeout";
			resources.ApplyResources(this.contextMenuStripTimeout, "contextMenuStripTimeout");
			// 
			// contextMenuStripRegistered
			// 
			this.contextMenuStripRegistered.Items.AddRange(new ToolStripItem[] {
				this.toolStripMenuItemNotReg,
				this.toolStripMenuItemReg,
				this.toolStripMenuItemRegPost,
				this.toolStripMenuItemRegPers});
			this.contextMenuStripRegistered.Name = "contextMenuStripRegistered";
			this.contextMenuStripRegistered.ShowImageMargin = false;
			resources.ApplyResources(this.contextMenuStripRegistered, "contextMenuStripRegistered");
			this.contextMenuStripRegistered.ItemClicked += new ToolStripItemClickedEventHandler(this.contextMenuStripRegistered_ItemClicked);
			// 
			// toolStripMenuItemNotReg
			// 
			this.toolStripMenuItemNotReg.Name = "toolStripMenuItemNotReg";
			resources.ApplyResources(this.toolStripMenuItemNotReg, "toolStripMenuItemNotReg");
			// 
			// toolStripMenuItemReg
			// 
			this.toolStripMenuItemReg.Name = "toolStripMenuItemReg";
			resources.ApplyResources(this.toolStripMenuItemReg, "toolStripMenuItemReg");
			// 
			// toolStripMenuItemRegPost
			// 
			this.toolStripMenuItemRegPost.Name = "toolStripMenuItemRegPost";
			resources.ApplyResources(this.toolStripMenuItemRegPost, "toolStripMenuItemRegPost");
			// 
			// toolStripMenuItemRegPers
			// 
			this.toolStripMenuItemRegPers.Name = "toolStripMenuItemRegPers";
			resources.ApplyResources(this.toolStripMenuItemRegPers, "toolStripMenuItemRegPers");
			// 
			// contextMenuStripC4
			// 
			this.contextMenuStripC4.Items.AddRange(new ToolStripItem[] {
				this.toolStripMenuItemSet,
				this.toolStripMenuItemReset});
			this.contextMenuStripC4.Name = "contextMenuStrip1";
			this.contextMenuStripC4.ShowImageMargin = false;
			resources.ApplyResources(this.contextMenuStripC4, "contextMenuStripC4");
			this.contextMenuStripC4.ItemClicked += new ToolStripItemClickedEventHandler(this.contextMenuStripC4_ItemClicked);
			// 
			// toolStripMenuItemSet
			// 
			this.toolStripMenuItemSet.Name = "toolStripMenuItemSet";
			resources.ApplyResources(this.toolStripMenuItemSet, "toolStripMenuItemSet");
			// 
			// toolStripMenuItemReset
			// 
			this.toolStripMenuItemReset.Name = "toolStripMenuItemReset";
			resources.ApplyResources(this.toolStripMenuItemReset, "toolStripMenuItemReset");
			// 
			// contextMenuStripPremium
			// 
			this.contextMenuStripPremium.Items.AddRange(new ToolStripItem[] {
				this.toolStripMenuItemSetPremium,
				this.toolStripMenuItemResetPremium});
			this.contextMenuStripPremium.Name = "contextMenuStrip1";
			this.contextMenuStripPremium.ShowImageMargin = false;
			resources.ApplyResources(this.contextMenuStripPremium, "contextMenuStripPremium");
			this.contextMenuStripPremium.ItemClicked += new ToolStripItemClickedEventHandler(this.contextMenuStripPremium_ItemClicked);
			// 
			// toolStripMenuItemSetPremium
			// 
			this.toolStripMenuItemSetPremium.Name = "toolStripMenuItemSetPremium";
			resources.ApplyResources(this.toolStripMenuItemSetPremium, "toolStripMenuItemSetPremium");
			// 
			// toolStripMenuItemResetPremium
			// 
			this.toolStripMenuItemResetPremium.Name = "toolStripMenuItemResetPremium";
			resources.ApplyResources(this.toolStripMenuItemResetPremium, "toolStripMenuItemResetPremium");
			// 
			// closeButton1
			// 
			resources.ApplyResources(this.closeButton1, "closeButton1");
			this.closeButton1.BackColor = System.Drawing.Color.White;
			this.closeButton1.DrawColor = SystemColors.WindowText;
			this.closeButton1.Maximize = false;
			this.closeButton1.Minimize = false;
			this.closeButton1.Name = "closeButton1";
			this.closeButton1.UseVisualStyleBackColor = false;
			this.closeButton1.Click += new EventHandler(this.closeButton1_Click);
			// 
			// closeButton2
			// 
			resources.ApplyResources(this.closeButton2, "closeButton2");
			this.closeButton2.BackColor = System.Drawing.Color.White;
			this.closeButton2.DrawColor = SystemColors.WindowText;
			this.closeButton2.Maximize = true;
			this.closeButton2.Minimize = false;
			this.closeButton2.Name = "closeButton2";
			this.closeButton2.UseVisualStyleBackColor = false;
			this.closeButton2.Click += new EventHandler(this.closeButton2_Click);
			// 
			// closeButton3
			// 
			resources.ApplyResources(this.closeButton3, "closeButton3");
			this.closeButton3.BackColor = System.Drawing.Color.White;
			this.closeButton3.DrawColor = SystemColors.WindowText;
			this.closeButton3.Maximize = false;
			this.closeButton3.Minimize = true;
			this.closeButton3.Name = "closeButton3";
			this.closeButton3.UseVisualStyleBackColor = false;
			this.closeButton3.Click += new EventHandler(this.closeButton3_Click);
			// 
			// secondsToolStripMenuItem
			// 
			this.secondsToolStripMenuItem.Name = "secondsToolStripMenuItem";
			resources.ApplyResources(this.secondsToolStripMenuItem, "secondsToolStripMenuItem");
			// 
			// secondsToolStripMenuItem1
			// 
			this.secondsToolStripMenuItem1.Name = "secondsToolStripMenuItem1";
			resources.ApplyResources(this.secondsToolStripMenuItem1, "secondsToolStripMenuItem1");
			// 
			// secondsToolStripMenuItem2
			// 
			this.secondsToolStripMenuItem2.Name = "secondsToolStripMenuItem2";
			resources.ApplyResources(this.secondsToolStripMenuItem2, "secondsToolStripMenuItem2");
			// 
			// secondsToolStripMenuItem3
			// 
			this.secondsToolStripMenuItem3.Name = "secondsToolStripMenuItem3";
			resources.ApplyResources(this.secondsToolStripMenuItem3, "secondsToolStripMenuItem3");
			// 
			// secondsToolStripMenuItem4
			// 
			this.secondsToolStripMenuItem4.Name = "secondsToolStripMenuItem4";
			resources.ApplyResources(this.secondsToolStripMenuItem4, "secondsToolStripMenuItem4");
			// 
			// secondsToolStripMenuItem5
			// 
			this.secondsToolStripMenuItem5.Name = "secondsToolStripMenuItem5";
			resources.ApplyResources(this.secondsToolStripMenuItem5, "secondsToolStripMenuItem5");
			// 
			// MainForm
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.toolStrip2);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.closeButton1);
			this.Controls.Add(this.closeButton2);
			this.Controls.Add(this.closeButton3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.panelUI);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label3);
			this.KeyPreview = true;
			this.Name = "MainForm";
			this.Tag = "2";
			this.TopMost = true;
			this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
			this.Load += new EventHandler(this.MainForm_Load);
			this.Shown += new EventHandler(this.MainForm_Shown);
			this.KeyDown += new KeyEventHandler(this.MainForm_KeyDown);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) this.splitContainer1).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) this.dataGridViewDocuments).EndInit();
			this.contextMenuStripList.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) this.pictureBoxPrint).EndInit();
			this.panel6.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) this.pictureBox5).EndInit();
			this.panelUI.ResumeLayout(false);
			this.panelUI.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize) this.pictureBoxUser).EndInit();
			((System.ComponentModel.ISupportInitialize) this.pictureBox4).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize) this.pictureBox3).EndInit();
			((System.ComponentModel.ISupportInitialize) this.pictureBox1).EndInit();
			((System.ComponentModel.ISupportInitialize) this.pictureBox2).EndInit();
			this.contextMenuStripRegistered.ResumeLayout(false);
			this.contextMenuStripC4.ResumeLayout(false);
			this.contextMenuStripPremium.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
