/*
 * Base dialog that shows any sequence of objects as a reorderable list. Each object is wrapped in
 * an Entry holding the value and the text from the given function, so the list shows that text
 * while keeping the objects. Up and Down move the selected entry one step, and derived dialogs
 * read the final order with GetItems. OK and Cancel close the dialog through their DialogResult
 * alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BraviFen
{
    /// <summary>
    /// Dialog mit einer Liste, deren Reihenfolge der Benutzer mit Auf und Ab ändert
    /// </summary>
    public class ListDialog : Form
    {
        /// <summary>
        /// Eintrag der Liste mit seinem angezeigten Text
        /// </summary>
        private class Entry
        {
            public object Value;
            public string Text;

            public override string ToString()
            {
                return Text;
            }
        }

        protected ListBox list = new ListBox();
        protected Button buttonOk = new Button();
        protected Button buttonCancel = new Button();
        private Button buttonUp = new Button();
        private Button buttonDown = new Button();

        public ListDialog(string title, IEnumerable items, Func<object, string> text)
        {
            this.Text = title;
            this.ClientSize = new Size(440, 300);
            this.MinimumSize = new Size(300, 220);
            this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            list.SetBounds(12, 12, 320, 240);
            list.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            list.Name = "list";
            foreach (object o in items)
            {
                // The text is computed once here, so later changes to an object do not update its
                // line.
                list.Items.Add(new Entry() { Value = o, Text = text(o) });
            }
            if (list.Items.Count > 0)
            {
                // Selecting the first entry lets Up and Down work straight away. With an empty
                // list nothing is selected and both buttons do nothing.
                list.SelectedIndex = 0;
            }
            AddButton(buttonUp, "Up", 344, 12, AnchorStyles.Top | AnchorStyles.Right);
            AddButton(buttonDown, "Down", 344, 41, AnchorStyles.Top | AnchorStyles.Right);
            AddButton(buttonOk, "OK", 264, 264, AnchorStyles.Bottom | AnchorStyles.Right);
            AddButton(buttonCancel, "Cancel", 352, 264, AnchorStyles.Bottom | AnchorStyles.Right);
            buttonUp.Click += (s, e) => Move(-1);
            buttonDown.Click += (s, e) => Move(1);
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonCancel;
            this.Controls.Add(list);
        }

        private void AddButton(Button b, string text, int x, int y, AnchorStyles anchor)
        {
            b.Text = text;
            b.Name = "button" + text;
            b.SetBounds(x, y, 80, 23);
            b.Anchor = anchor;
            this.Controls.Add(b);
        }

        private void Move(int by)
        {
            int i = list.SelectedIndex;
            // Ignores a move with no selection or one that would leave the list. With 3 entries,
            // Down on index 2 targets 3 and is ignored.
            if (i < 0 || i + by < 0 || i + by >= list.Items.Count)
            {
                return;
            }
            object o = list.Items[i];
            // The entry is removed, then inserted at the new index. Reselecting it keeps the moved
            // entry selected, so repeated clicks keep moving it.
            list.Items.RemoveAt(i);
            list.Items.Insert(i + by, o);
            list.SelectedIndex = i + by;
        }

        /// <summary>
        /// Die Einträge in ihrer neuen Reihenfolge
        /// </summary>
        protected List<T> GetItems<T>()
        {
            List<T> l = new List<T>();
            foreach (Entry e in list.Items)
            {
                // T must match the type the dialog was filled with, or the cast throws
                // InvalidCastException.
                l.Add((T)e.Value);
            }
            return l;
        }
    }
}
