/*
 * Orders grid rows ascending by the integer each row holds in Tag.
 */
using System.Collections;
using System.Windows.Forms;

namespace BraviFen
{
    class GridComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            // Throws unless both Tags hold boxed ints.
            return (int)(x as DataGridViewRow).Tag - (int)(y as DataGridViewRow).Tag;
        }//Compare
    }
}
