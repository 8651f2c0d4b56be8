/*
 * Dialog asking for a queue's new name. OK checks the trimmed name with Dialogs.CheckName against
 * the given names. It closes with DialogResult.OK only if the name passes, after which the caller
 * reads GetQueue.
 */
using System;
using System.Windows.Forms;

namespace LE_Queue
{
	public class RenameQueue : Form
	{
		private string[] existingQueues;
		private TextBox textBoxQueue = new TextBox();
		private Button buttonOk = new Button();
		private Button buttonCancel = new Button();

		/// <summary>
		/// If the given list holds the current name, entering that name again is refused as already
		/// existing, since the check ignores case.
		/// </summary>
		public RenameQueue(string[] existingQueues)
		{
			this.existingQueues = existingQueues;
			this.Text = "Rename queue";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = this.MinimizeBox = this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new System.Drawing.Size(420, 82);
			this.Controls.Add(new Label() { Text = "New name:", Left = 12, Top = 15, Width = 70 });
			this.textBoxQueue.SetBounds(86, 12, 322, 20);
			this.textBoxQueue.Name = "textBoxQueue";
			this.Controls.Add(this.textBoxQueue);
			Dialogs.AddButtons(this, this.buttonOk, this.buttonCancel);
			this.buttonOk.Click += buttonOk_Click;
		}

		public string GetQueue()
		{
			return this.textBoxQueue.Text.Trim();
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			if (Dialogs.CheckName(this, this.GetQueue(), this.existingQueues))
				this.DialogResult = DialogResult.OK;
		}
	}
}
