/*
 * Builds the OK/Cancel pair shared by the queue dialogs and validates a queue name, showing any
 * error in a message box titled with the queue resource string.
 */
using LE_Queue.Properties;
using System;
using System.Windows.Forms;

namespace LE_Queue
{
	static class Dialogs
	{
		// OK and Cancel at the bottom right
		internal static void AddButtons(Form f, Button ok, Button cancel)
		{
			ok.Text = "OK";
			ok.Name = "buttonOk";
			// Offsets come from ClientSize at call time, so the form's final size must be set
			// first. A 420-wide client puts OK at x 240 and Cancel at x 328.
			ok.SetBounds(f.ClientSize.Width - 180, f.ClientSize.Height - 32, 80, 23);
			cancel.Text = "Cancel";
			// Only Cancel closes the form by itself. OK gets no DialogResult, so the caller's
			// Click handler must set it after validation passes.
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(f.ClientSize.Width - 92, f.ClientSize.Height - 32, 80, 23);
			f.Controls.AddRange(new Control[] { ok, cancel });
			f.AcceptButton = ok;
			f.CancelButton = cancel;
		}

		// an empty or existing name is refused
		internal static bool CheckName(Form f, string name, string[] existingQueues)
		{
			string error = null;
			if (name.Length == 0)
				error = "Please enter a name for the queue.";
			else if (Array.Exists(existingQueues, q => q.ToLower() == name.ToLower()))
				error = "A queue with this name exists already.";
			// Names are compared case-insensitively, so "Inbox" is refused when "inbox" exists.
			if (error != null)
				MessageBox.Show(f, error, Resources.queue);
			return error == null;
		}
	}
}
