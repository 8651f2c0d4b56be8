/*
 * Dialog that asks for a new queue's name and folder. The "..." button fills the folder box from a
 * folder browser. OK first checks the trimmed name against the existing names through
 * Dialogs.CheckName, then creates the folder. It closes with DialogResult.OK only if both steps
 * succeed, so the caller can read GetQueue and GetFolder.
 */
using LE_Queue.Properties;
using System;
using System.IO;
using System.Windows.Forms;

namespace LE_Queue
{
	public class NewQueue : Form
	{
		private string[] existingQueues;
		private TextBox textBoxQueue = new TextBox();
		private TextBox textBoxFolder = new TextBox();
		private Button buttonFolder = new Button();
		private Button buttonOk = new Button();
		private Button buttonCancel = new Button();

		public NewQueue(string[] existingQueues)
		{
			this.existingQueues = existingQueues;
			this.Text = "New queue";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = this.MinimizeBox = this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new System.Drawing.Size(420, 110);
			this.Controls.Add(new Label() { Text = "Name:", Left = 12, Top = 15, Width = 60 });
			this.textBoxQueue.SetBounds(76, 12, 332, 20);
			this.textBoxQueue.Name = "textBoxQueue";
			this.Controls.Add(new Label() { Text = "Folder:", Left = 12, Top = 43, Width = 60 });
			this.textBoxFolder.SetBounds(76, 40, 296, 20);
			this.textBoxFolder.Name = "textBoxFolder";
			this.buttonFolder.SetBounds(378, 39, 30, 22);
			this.buttonFolder.Text = "...";
			this.buttonFolder.Click += buttonFolder_Click;
			// AddButtons reads ClientSize, so it has to come after the size is set above. The OK
			// handler is attached here because AddButtons leaves OK without a DialogResult.
			Dialogs.AddButtons(this, this.buttonOk, this.buttonCancel);
			this.buttonOk.Click += buttonOk_Click;
			this.Controls.AddRange(new Control[] { this.textBoxQueue, this.textBoxFolder, this.buttonFolder });
		}

		public string GetQueue()
		{
			return this.textBoxQueue.Text.Trim();
		}

		public string GetFolder()
		{
			return this.textBoxFolder.Text.Trim();
		}

		private void buttonFolder_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog d = new FolderBrowserDialog())
			{
				// Opens the browser at the folder typed so far, trimmed.
				d.SelectedPath = this.GetFolder();
				if (d.ShowDialog(this) == DialogResult.OK)
					this.textBoxFolder.Text = d.SelectedPath;
			}
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			if (!Dialogs.CheckName(this, this.GetQueue(), this.existingQueues))
				return;
			try
			{
				// CreateDirectory accepts a folder that already exists. An empty or invalid path
				// throws, and the message is shown while the dialog stays open so the user can
				// correct it.
				Directory.CreateDirectory(this.GetFolder());
			}
			catch (Exception x)
			{
				MessageBox.Show(this, x.Message, Resources.queue);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
