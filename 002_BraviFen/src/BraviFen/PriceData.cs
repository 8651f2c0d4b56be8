/*
 * Data holder for one letter's price request. The constructor takes the letter's id, page count,
 * print options, recipient and shipping choices. SetRet stores the net, gross and VAT amounts
 * returned for it; until then all three stay "0".
 */
namespace BraviFen
{
    /// <summary>
    /// Kalkulationsdaten eines Briefes und der Preis, den BelsaRel dafür nennt
    /// </summary>
    public class PriceData
    {
        public string id;
        public string address;
        public string name;
        public bool duplex;
        public bool color;
        public bool first;
        public bool international;
        public bool c4;
        public bool premium;
        public int registered;
        public int pages;
        /// <summary>
        /// Amounts are kept as the text received, so they can carry a currency and are not parsed
        /// here.
        /// </summary>
        public string netto = "0";
        public string vat = "0";
        public string brutto = "0";

        public PriceData(string id, bool duplex, bool color, int pages, string name, string address,
            bool international, bool c4, bool premium, int registered, bool first)
        {
            this.id = id;
            this.duplex = duplex;
            this.color = color;
            this.pages = pages;
            this.name = name;
            this.address = address;
            this.international = international;
            this.c4 = c4;
            this.premium = premium;
            this.registered = registered;
            this.first = first;
        }

        /// <summary>
        /// Übernimmt die Antwort von BelsaRel (Beträge mit Währung)
        /// </summary>
        public void SetRet(string net, string price, string vat, string balance)
        {
            netto = net;
            brutto = price;
            this.vat = vat;
        }
    }
}
