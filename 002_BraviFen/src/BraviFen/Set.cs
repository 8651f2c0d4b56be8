using System.Collections.Generic;
using System.Drawing;

namespace BraviFen
{
    /// <summary>
    /// Das geladene Dokument und die Briefe, in die es geteilt ist
    /// </summary>
    public class Set
    {
        /// <summary>
        /// Preis eines Briefes: netto, MwSt. und brutto
        /// </summary>
        public class Amount
        {
            public string Netto = "0";
            public string Vat = "0";
            public string Brutto = "0";

            public override string ToString()
            {
                return Netto + " / " + Vat + " / " + Brutto;
            }
        }

        public List<Doc> Documents = new List<Doc>();

        /// <summary>
        /// Bereich für das Teilen nach Text, in mm von oben links
        /// </summary>
        public RectangleF SplitArea = RectangleF.Empty;

        public int SplitPage = 0;
        public string FilePath = "";
        public string OrigPath = "";
        public Amount Price = new Amount();

        /// <summary>
        /// AGB auf allen Seiten
        /// </summary>
        public bool AllPages { get; } = false;

        /// <summary>
        /// Zurück zum Dokument, wie es geladen wurde
        /// </summary>
        public void Clear()
        {
            Documents.Clear();
            Price = new Amount();
        }
    }
}
