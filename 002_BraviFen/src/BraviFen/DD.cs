/*
 * Dialog for several PDF files at once. The user orders them with the inherited Up and Down
 * buttons and chooses whether each file is its own letter or all are merged. GetFiles returns the
 * paths in the chosen order, and Separate tells the choice.
 */
using System.IO;
using System.Windows.Forms;

namespace BraviFen
{
    /// <summary>
    /// Mehrere PDFs (abgelegt, genannt oder aus der Warteschlange): je ein Brief oder ein Dokument
    /// </summary>
    public class DD : ListDialog
    {
        private RadioButton radioSeparate = new RadioButton();
        private RadioButton radioMerge = new RadioButton();

        public DD(string[] files, MainForm main, bool cmdQueue)
            : base(cmdQueue ? "LE-Queue" : "BraviFen", files, o => Path.GetFileName((string)o))
        {
            this.Owner = main;
            // Frees 52 pixels below the list for the two radio buttons. They are anchored to the
            // bottom so they follow the list when the dialog is resized.
            list.Height -= 52;
            radioSeparate.Text = "Each file is a letter";
            radioSeparate.Checked = true;
            radioMerge.Text = "Merge the files into one document";
            radioSeparate.SetBounds(12, list.Bottom + 6, 320, 20);
            radioMerge.SetBounds(12, list.Bottom + 28, 320, 20);
            radioSeparate.Anchor = radioMerge.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            radioMerge.Name = "radioMerge";
            this.Controls.AddRange(new Control[] { radioSeparate, radioMerge });
        }

        public bool Separate
        {
            get { return radioSeparate.Checked; }
        }

        public string[] GetFiles()
        {
            return GetItems<string>().ToArray();
        }
    }
}
