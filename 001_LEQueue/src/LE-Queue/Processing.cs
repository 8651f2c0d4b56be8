/*
 * Dialog listing the PDF files found in a processing folder, all checked at first, so the user can
 * choose which go back into the queue. Restore collects the full paths of the checked names into
 * Restored and closes with OK. Cancel leaves Restored empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace LE_Queue
{
	public class Processing : Form
	{
		private CheckedListBox listFiles = new CheckedListBox();
		private Button buttonOk = new Button();
		private Button buttonCancel = new Button();

		public List<string> Restored = new List<string>();

		public Processing(string processingFolder)
		{
			this.Text = "Processing";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = this.MinimizeBox = this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new System.Drawing.Size(420, 260);
			this.Controls.Add(new Label() { Text = "Files left in processing; check those to put back into the queue:", Left = 12, Top = 10, Width = 396 });
			this.listFiles.SetBounds(12, 32, 396, 184);
			this.listFiles.Name = "listFiles";
			this.listFiles.CheckOnClick = true;
			// ReSharper disable once LocalizableElement
			foreach (string p in Directory.GetFiles(processingFolder, "*.pdf"))
				this.listFiles.Items.Add(Path.GetFileName(p), true);
			this.Controls.Add(this.listFiles);
			Dialogs.AddButtons(this, this.buttonOk, this.buttonCancel);
			this.buttonOk.Text = "Restore";
			this.buttonOk.Click += (s, e) =>
			{
				foreach (object f in this.listFiles.CheckedItems)
					this.Restored.Add(Path.Combine(processingFolder, f.ToString()));
				this.DialogResult = DialogResult.OK;
			};
		}
	}
}
