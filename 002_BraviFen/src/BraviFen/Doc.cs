using System.Collections.Generic;

using Vintasoft.Imaging.Pdf;

namespace BraviFen
{
    /// <summary>
    /// Ein Brief: seine PDF-Seiten, die Adresse und die Versandart
    /// </summary>
    public class Doc
    {
        public PdfDocument VsPdf = null;
        public string Address = "";
        public string FilePath = "";
        public bool International = false;
        public bool C4 = false;
        public bool Premium = false;

        /// <summary>
        /// Einschreiben: 0 = keines, sonst die Art (Index in cb0..cb3)
        /// </summary>
        public int Registered = 0;

        /// <summary>
        /// Seitengrenze der Versandart überschritten: wird nicht gesendet
        /// </summary>
        public bool DoNotPrint = false;

        /// <summary>
        /// Seitenbereiche des geladenen Dokuments, aus denen der Brief besteht
        /// </summary>
        public List<Interval> Intervals { get; set; } = new List<Interval>();

        /// <summary>
        /// Erster Preis: BelsaRel bestimmt national/international aus der Adresse
        /// </summary>
        internal bool first = true;

        internal bool notSplited = false;

        /// <summary>
        /// Konstruktor: der Brief übernimmt die aktuelle Versandart
        /// </summary>
        public Doc(MainControl mainControl)
        {
            International = mainControl.International;
            C4 = mainControl.C4;
            Premium = mainControl.Premium;
            Registered = mainControl.Registered;
        }

        /// <summary>
        /// Seiten (ab 0), mit denen die zusammengefügten Teile beginnen; im Duplex kommen sie auf eine Vorderseite
        /// </summary>
        public int[] GetFrontPages()
        {
            List<int> pages = new List<int>();
            int n = 0;
            foreach (Interval i in Intervals)
            {
                if (n > 0)
                {
                    pages.Add(n);
                }
                n += i.ToPage - i.FromPage + 1;
            }
            return pages.ToArray();
        }

        public void Dispose()
        {
            if (VsPdf != null && !VsPdf.IsDisposed)
            {
                VsPdf.Dispose();
            }
        }
    }
}
