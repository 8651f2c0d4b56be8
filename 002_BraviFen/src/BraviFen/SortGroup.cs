/*
 * Shows the Interval ranges of one letter in a ListDialog, each labelled by its first and last
 * page, and gives back the dialog's items as Intervals.
 */
using System.Collections.Generic;

namespace BraviFen
{
    /// <summary>
    /// Reihenfolge der Seitenbereiche eines zusammengefügten Briefes
    /// </summary>
    public class SortGroup : ListDialog
    {
        public SortGroup(List<Interval> intervals)
            : base("Order of the pages", intervals, o => "Pages " + ((Interval)o).FromPage + " - " + ((Interval)o).ToPage)
        {
        }

        public List<Interval> GetIntervals()
        {
            return GetItems<Interval>();
        }
    }
}
