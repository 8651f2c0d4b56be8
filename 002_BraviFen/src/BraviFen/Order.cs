/*
 * Reorder dialog for grid rows about to be merged. Each row is listed as its first cell, a colon,
 * and its address cell flattened to one line. Result returns the rows in the order the user set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BraviFen
{
    /// <summary>
    /// Reihenfolge der Briefe, die zu einem zusammengefügt werden
    /// </summary>
    public class Order : ListDialog
    {
        public Order(List<DataGridViewRow> rows)
            : base("Merge letters", rows, o => Describe((DataGridViewRow)o))
        {
            this.FormBorderStyle = FormBorderStyle.Sizable;
        }

        private static string Describe(DataGridViewRow r)
        {
            string address = r.Cells[1].Value == null ? "" : r.Cells[1].Value.ToString();
            // A row "12" with address "A\r\n  B" is shown as "12: A, B". A missing address leaves
            // just "12: ".
            return r.Cells[0].Value + ": " + string.Join(", ", address.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()));
        }

        public List<DataGridViewRow> Result
        {
            get { return GetItems<DataGridViewRow>(); }
        }
    }
}
