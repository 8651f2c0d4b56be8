/*
 * Holds a pair of page numbers, FromPage and ToPage, which only this assembly can set, and renders
 * them as "(from,to)", for example "(3,7)".
 */
namespace BraviFen
{
    public class Interval
    {
        internal Interval(int page1, int page2)
        {
            this.FromPage = page1;
            this.ToPage = page2;
        }

        internal int FromPage
        {
            get;
            set;
        }

        internal int ToPage
        {
            get;
            set;
        }

        public override string ToString()
        {
            return "(" + FromPage.ToString() + "," + ToPage.ToString() + ")";
        }
    }
}
