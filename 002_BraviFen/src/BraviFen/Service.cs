/*
 * Talks to a remote XML service over HTTP POST for sign-in, price quotes, batch ids and print
 * jobs. Each request is built the same way: CreateXml makes the root, AddAuth appends hashed
 * credentials, the request elements are added, PrepareXml stamps a checksum, and SendXml posts the
 * text. SendXml rereads proxy settings from the registry on every call, retries failed sends and
 * logs the traffic. Replies go through IsError, which shows any server error message. Auth also
 * fills the shared rects list with preview indicators and publishes the balance and user groups to
 * MainForm.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Vintasoft.Imaging.Pdf.Drawing;

namespace BraviFen
{
    public class Service
    {
        /// <summary>
        /// When true, IsError does not show the server's error text. Its messages for a missing or
        /// empty root still appear.
        /// </summary>
        public bool Silent = false;
        /// <summary>
        /// One MD5 instance is shared by AddAuth, PrepareXml and Print for every hash this class
        /// computes.
        /// </summary>
        private MD5 md5 = MD5.Create();
        private UTF8Encoding ue = new UTF8Encoding();

        /// <summary>
        /// Pads the list up to four default red rectangles, then returns a copy. The checks run in
        /// sequence, so an empty list gets all four defaults, a list of two from the server gets
        /// only the third and fourth, and four or more entries get none.
        /// </summary>
        public Rect[] Rects
        {
            get
            {
                if (rects.Count == 0)
                {
                    rects.Add(new Rect() { pen = new PdfPen(Color.Red), name = "", rect = new RectangleF(new PointF(21, 45), new SizeF(85, 45)) });
                }
                if (rects.Count == 1)
                {
                    rects.Add(new Rect() { pen = new PdfPen(Color.Red), name = "", rect = new RectangleF(new PointF(6, 126),new SizeF(6, 6)) });
                }
                if (rects.Count == 2)
                {
                    rects.Add(new Rect() { pen = new PdfPen(Color.Red), name = "", rect = new RectangleF(new PointF(3, 3),new SizeF(204, 291)) });
                }
                if (rects.Count == 3)
                {
                    rects.Add(new Rect() { pen = new PdfPen(Color.Red), name = "", rect = new RectangleF(new PointF(22, 67),new SizeF(83, 22)) });
                }
                return rects.ToArray();
            }
        }
        /// <summary>
        /// Cleared at the start of Auth and refilled from the reply's Preview/Indicator elements.
        /// </summary>
        private List<Rect> rects = new List<Rect>();
        internal string Url { get => url; set => url = value; }
        internal string User { get => user; set => user = value; }
        internal string Group { get => group; set => group = value; }
        internal string Pw { get => pw; set => pw = value; }

        private string url = "";
        private string user = "";
        private string group = "";
        private string pw = "";

        public bool UseProxy { get; set; } = false;
        public string ProxyAddress { get; set; }= "";
        public string ProxyPort { get; set; } = "";
        public bool ProxyDefault { get; set; }= true;
        public string ProxyPassword { get; set; } = "";
        public string ProxyUserName { get; set; } = "";
        public bool ProxyBypass { get; set; } = true;

        /// <summary>
        /// Returns true and usually shows a message when the reply is not usable. That happens when
        /// the root name differs, ignoring case, when the root has no children, when its first
        /// child is named "error" in any case, or when it has a child named exactly "Error". A
        /// false result means the caller may read the payload.
        /// </summary>
        private bool IsError(XmlDocument xd, Form parent)
        {
            // The expected root name is the one CreateXml writes, compared in lower case, so the
            // server may vary the capitalisation.
            if (xd.DocumentElement.Name.ToLower() == "belsarel")
            {

                // zuwenig Daten
                if (xd.DocumentElement.ChildNodes.Count == 0)
                {
                    Program.MessageBox(Properties.Resources.resp, Program.messageBoxIcon.error);
                    return true;
                }

                // eigentliche Fehlermeldung
                if (xd.DocumentElement.FirstChild.Name.ToLower() == "error")
                {
                    if (!Silent)
                    {
                        if (parent != null)
                        {
                            // Hides the calling form and pumps messages so the message box is not
                            // left behind that window. Auth shows the form again afterwards.
                            parent.Visible = false;
                            Application.DoEvents();
                        }
                        Program.MessageBox(xd.DocumentElement.InnerText, Program.messageBoxIcon.error);
                    }
                    return true;
                }
                // Standard-Fehlermeldung
                if (xd.DocumentElement["Error"] != null)
                {
                    if (!Silent)
                    {
                        Program.MessageBox(xd.DocumentElement["Error"].InnerText, Program.messageBoxIcon.error);
                    }
                    return true;
                }
            }
            else
            {
                // A reply whose root element has the wrong name is treated as unreadable, whatever
                // its content.
                Program.MessageBox(Properties.Resources.resp, Program.messageBoxIcon.error);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Renders each byte as two lowercase hex digits, so { 0xAB, 0x01 } becomes "ab01". An MD5
        /// hash gives 32 characters.
        /// </summary>
        private string Convert2Hex(byte[] bytes)
        {
            string s = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                s += bytes[i].ToString("X2").ToLower();
            }

            return s;
        }


        #region === Variablen ===
        private string userName = "";
        public string UserName
        {
            get { return userName; }
        }

        private string status = "";
        public string Status
        {
            get { return status; }
        }

        private string curr = "EUR";
        public string Curr
        {
            get { return curr; }
        }

        private string bal = "";
        public string Bal
        {
            get { return bal; }
        }
        #endregion


        #region === SharedSubs
        /// <summary>
        /// Produces the envelope every request starts from: an XML declaration, then a root element
        /// carrying version="1.0". Callers add children to its DocumentElement.
        /// </summary>
        public XmlDocument CreateXml()
        {
            XmlDocument xd = new XmlDocument();
            XmlElement xeBelsaRel = xd.CreateElement("BelsaRel");
            xd.AppendChild(xeBelsaRel);

            XmlDeclaration xdecl = xd.CreateXmlDeclaration("1.0", "UTF-8", null);
            xd.InsertBefore(xdecl, xeBelsaRel);

            XmlAttribute xa = xd.CreateAttribute("version");
            xa.Value = "1.0";
            xeBelsaRel.Attributes.Append(xa);

            return xd;
        }

        /// <summary>
        /// Appends an AuthRequest to the root. It carries the user name in plain text, a password
        /// hash and the version of the entry assembly. The password itself is never sent: Pass
        /// holds the hex SHA-256 of the password followed by the hex MD5 of the lowercased user
        /// name.
        /// </summary>
        private void AddAuth(XmlDocument xd)
        {
            SHA256Managed hasher = new SHA256Managed();
            // The user name is lowercased before hashing, so "Anna" and "anna" produce the same
            // salt and the same Pass value.
            byte[] pwdMd5 = md5.ComputeHash(ue.GetBytes(user.ToLower()));
            byte[] Utf8Pw = ue.GetBytes(pw + Convert2Hex(pwdMd5));
            string pwdHash = Convert2Hex(hasher.ComputeHash(Utf8Pw));

            XmlElement authnode = xd.DocumentElement;
            XmlElement request = xd.CreateElement("AuthRequest");
            authnode.AppendChild(request);
            XmlElement auser = xd.CreateElement("User");
            request.AppendChild(auser);
            auser.InnerText = user;
            XmlElement apw = xd.CreateElement("Pass");
            request.AppendChild(apw);
            apw.InnerText = pwdHash;
            XmlElement avers = xd.CreateElement("Version");
            request.AppendChild(avers);
            avers.InnerText = Assembly.GetEntryAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Must run last, after every request element is in place. The checksum is the hex MD5 of
        /// the root's inner XML at this moment, so anything appended later would not match it.
        /// Returns the document as a string.
        /// </summary>
        private string PrepareXml(XmlDocument xd)
        {
            XmlAttribute xa = xd.CreateAttribute("checksum");
            xa.Value = Convert2Hex(md5.ComputeHash(ue.GetBytes(xd.DocumentElement.InnerXml)));
            xd.DocumentElement.Attributes.Append(xa);

            // Line breaks are written as character references so they keep their meaning inside
            // the posted text instead of being normalised away.
            return xd.OuterXml.Replace("\r", "&#xD;").Replace("\n", "&#xA;");
        }

        /// <summary>
        /// Signs in and loads the per-user configuration. It returns false, after a message has
        /// already been shown, when the transport fails, the reply is an error or AuthResponse is
        /// missing. The wait cursor is reset on every exit path.
        /// </summary>
        public bool Auth(Form main)
        {
            main.Cursor = Cursors.WaitCursor;
            // Cleared first so indicators from an earlier sign-in do not pile up. The Rects getter
            // pads the list again if the server sends fewer than four.
            rects.Clear();

            List<Group> groups = new List<Group>();

            XmlDocument xd = CreateXml();
            AddAuth(xd);
            string ans = SendXml(PrepareXml(xd), "Authorizing", MainForm.timeout);
            if (string.IsNullOrEmpty(ans)) // SendXml has shown why nothing came back
            {
                main.Cursor = Cursors.Default;
                return false;
            }

            XmlDocument xa = new XmlDocument();
            xa.LoadXml(ans);

            main.Cursor = Cursors.Default;

            // Passing main lets IsError hide it while the message shows. It is made visible again
            // here.
            if (IsError(xa, main))
            {
                main.Visible = true;
                main.Cursor = Cursors.Default;
                return false;
            }

            // > ok
            XmlElement xe = xa.DocumentElement["AuthResponse"];
            if (xe == null)
            {
                Program.MessageBox(Properties.Resources.resp, Program.messageBoxIcon.error);
                main.Cursor = Cursors.Default;
                return false;
            }
            // UserName
            if (xe["Name"] != null)
            {
                userName = xe["Name"].InnerText;
            }

            if (xe["Status"] != null)
            {
                status = xe["Status"].InnerText;
            }

            if (xe["Balance"] != null)
            {
                // Without a currency attribute the balance is shown in euros. "EUR" and "USD" in
                // any case become symbols, and any other code is kept as written, so "12.50" with
                // currency="usd" becomes "12.50 $".
                string s = char.ConvertFromUtf32(0x20AC); // €
                if (xe["Balance"].HasAttribute("currency"))
                {
                    s = xe["Balance"].Attributes["currency"].Value;
                    if (s.ToUpper() == "EUR") s = char.ConvertFromUtf32(0x20AC);
                    else if (s.ToUpper() == "USD") s = "$";
                }

                MainForm.Balance = xe["Balance"].InnerText + " " + s;
            }

            XmlElement softwarenode = xa.DocumentElement["SoftwareConfig"];
            if (softwarenode != null)
            {
                XmlElement preview = softwarenode["Preview"];
                if (preview != null)
                {
                    // Only element children named Indicator become rectangles. Text, comments and
                    // other elements are skipped.
                    foreach (XmlNode r in preview.ChildNodes)
                    {
                        if (r.GetType() == typeof(XmlElement))
                        {
                            if (r.Name == "Indicator")
                            {
                                Rect rect = new Rect();
                                rect.FromXml(r as XmlElement);
                                rects.Add(rect);
                            }
                        }
                    }
                }

                XmlElement usergroups = softwarenode["UserGroups"];
                if (usergroups != null)
                {
                    foreach (XmlElement g in usergroups.ChildNodes)
                    {
                        if (g.Name == "Group")
                        {
                            XmlElement name = g["Name"];
                            XmlElement id = g["Id"];
                            // A Group is kept only when it has both a Name and an Id child.
                            // Incomplete entries are dropped without a message.
                            if ((name != null) && (id != null))
                            {
                                groups.Add(new Group(name.InnerText, id.InnerText));
                            }
                        }
                    }
                }
            }

            // Replaced on every successful sign-in, and set to an empty list when the reply has no
            // usable groups.
            MainForm.Groups = groups;


            main.Cursor = Cursors.Default;
            return true;
        }

        /// <summary>
        /// Sends an empty string when the address, after &amp;lt; and &amp;gt; are turned back into
        /// angle brackets, equals the resource text "empty". Any other address passes through
        /// unchanged.
        /// </summary>
        private string TrimAddress(string address)
        {
            if (address.Replace("&lt;", "<").Replace("&gt;", ">") == Properties.Resources.empty)
            {
                address = "";
            }
            return address;
        }

        /// <summary>
        /// Submits one PDF as a print job and returns the reply's Information element. It returns
        /// null when sending fails or the reply is an error.
        /// </summary>
        public XmlElement Print(string group, DateTime delayed, bool duplex, bool color, int pages, string name, string address, byte[] content, bool international, bool c4, bool premium, int registered, string sId)
        {
            // When a log folder is set and PDF logging is on, the raw bytes are also saved under a
            // timestamp name.
            if ((MainForm.logXml.Length > 0) && MainForm.pdf)
            {
                File.WriteAllBytes(Path.Combine(MainForm.logXml, DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf"), content);
            }

            string hash = Convert2Hex(md5.ComputeHash(content));
            string b64 = Convert.ToBase64String(content);

            XmlDocument xd = CreateXml();
            AddAuth(xd);

            XmlElement rq = xd.CreateElement("PrintRequest");
            xd.DocumentElement.AppendChild(rq);

            XmlElement eg = xd.CreateElement("GroupId");
            rq.AppendChild(eg);
            eg.InnerText = group;

            // A batch attribute is added only for a non-empty id. GetBatchId returns "" for a
            // single letter, so single jobs carry none.
            if (sId.Length > 0)
            {
                XmlAttribute asid = xd.CreateAttribute("batch");
                asid.Value = sId;
                rq.Attributes.Append(asid);
            }

            XmlElement edatetime = xd.CreateElement("DateTime");
            rq.AppendChild(edatetime);
            edatetime.InnerText = DateTime.Now.ToString("yyyyMMdd HH:mm:ss");

            XmlElement ea = xd.CreateElement("Address");
            rq.AppendChild(ea);
            ea.InnerText = TrimAddress(address);

            XmlElement es = xd.CreateElement("Shipping");
            rq.AppendChild(es);
            es.InnerText = international ? "international" : "national";

            XmlElement ec4 = xd.CreateElement("C4");
            rq.AppendChild(ec4);
            ec4.InnerText = c4 ? "y" : "n";

            XmlElement eprem = xd.CreateElement("Premium");
            rq.AppendChild(eprem);
            eprem.InnerText = premium ? "y" : "n";

            if (registered > 0) {
                // Maps the registered option to a wire code: 1 gives "r2", 2 gives "r1" and 3
                // gives "r3". Prices and Price use the same table.
                var regsend = new string[] { "r2", "r1", "r3" };                
                XmlElement ereg = xd.CreateElement("Registered");
                rq.AppendChild(ereg);
                ereg.InnerText = regsend[registered - 1];
            }

            XmlElement ecolor = xd.CreateElement("Color");
            rq.AppendChild(ecolor);
            ecolor.InnerText = color ? "4" : "1";

            XmlElement emode = xd.CreateElement("Mode");
            rq.AppendChild(emode);
            emode.InnerText = duplex ? "duplex" : "simplex";

            // A dispatch date is sent only when the requested day differs from today's date, so a
            // job for today omits it.
            if (delayed.Date != DateTime.Now.Date)
            {
                XmlElement edelay = xd.CreateElement("DispatchDate");
                rq.AppendChild(edelay);
                edelay.InnerText = delayed.ToString("yyy-MM-dd");
            }

            XmlElement efiles = xd.CreateElement("Files");
            rq.AppendChild(efiles);

            XmlElement efile = xd.CreateElement("File");
            efiles.AppendChild(efile);

            XmlAttribute aorder = xd.CreateAttribute("order");
            aorder.InnerText = "1";
            efile.Attributes.Append(aorder);

            XmlAttribute apages = xd.CreateAttribute("pages");
            apages.InnerText = pages.ToString();
            efile.Attributes.Append(apages);

            XmlAttribute aname = xd.CreateAttribute("filename");
            aname.InnerText = name;
            efile.Attributes.Append(aname);

            XmlAttribute achecksum = xd.CreateAttribute("checksum");
            achecksum.InnerText = hash;
            efile.Attributes.Append(achecksum);

            XmlAttribute aencoding = xd.CreateAttribute("encoding");
            aencoding.InnerText = "base64";
            efile.Attributes.Append(aencoding);
            efile.InnerText = b64;

            // The File element holds the whole document as base64, with its MD5 in the checksum
            // attribute, so the request grows to about four thirds of the PDF size.
            string ans = SendXml(PrepareXml(xd), "Print", MainForm.timeout);
            if (string.IsNullOrEmpty(ans)) // SendXml has shown why nothing came back
            {
                return null;
            }

            XmlDocument xa = new XmlDocument();
            xa.LoadXml(ans);

            if (IsError(xa, null))
            {
                return null;
            }

            return xa.DocumentElement["Information"];
        }


        /// <summary>
        /// Asks for prices for several letters in one request, one PriceRequest per entry, each
        /// tagged with the caller's id. It returns the reply's PriceResponse elements in document
        /// order, or null on failure.
        /// </summary>
        public XmlElement[] Prices(PriceData[] priceData)
        {
            XmlDocument xd = CreateXml();
            AddAuth(xd);

            foreach (PriceData p in priceData)
            {
                // An empty address is replaced by a single space, and this changes the caller's
                // PriceData object.
                if (p.address.Length == 0)
                {
                    p.address = " ";
                }
                XmlElement rq = xd.CreateElement("PriceRequest");
                XmlAttribute rqid = xd.CreateAttribute("id");
                rqid.Value = p.id;
                rq.Attributes.Append(rqid);
                xd.DocumentElement.AppendChild(rq);

                XmlElement ea = xd.CreateElement("Address");
                rq.AppendChild(ea);
                ea.InnerText = TrimAddress(p.address);

                XmlElement ecolor = xd.CreateElement("Color");
                rq.AppendChild(ecolor);
                ecolor.InnerText = p.color ? "4" : "1";

                XmlElement emode = xd.CreateElement("Mode");
                rq.AppendChild(emode);
                emode.InnerText = p.duplex ? "duplex" : "simplex";

                // For entries marked first, shipping, envelope, premium and registered options are
                // left out and only colour, mode and page count are sent.
                if (!p.first)
                {
                    XmlElement es = xd.CreateElement("Shipping");
                    rq.AppendChild(es);
                    es.InnerText = p.international ? "international" : "national";

                    XmlElement ec4 = xd.CreateElement("C4");
                    rq.AppendChild(ec4);
                    ec4.InnerText = p.c4 ? "y" : "n";

                    XmlElement eprem = xd.CreateElement("Premium");
                    rq.AppendChild(eprem);
                    eprem.InnerText = p.premium ? "y" : "n";

                    if (p.registered > 0)
                    {
                        var regsend = new string[] { "r2", "r1", "r3" };
                        XmlElement ereg = xd.CreateElement("Registered");
                        rq.AppendChild(ereg);
                        ereg.InnerText = regsend[p.registered - 1];
                    }
                }

                XmlElement efiles = xd.CreateElement("Files");
                rq.AppendChild(efiles);

                XmlElement efile = xd.CreateElement("File");
                efiles.AppendChild(efile);

                XmlAttribute aorder = xd.CreateAttribute("order");
                aorder.InnerText = "1";
                efile.Attributes.Append(aorder);

                XmlAttribute apages = xd.CreateAttribute("pages");
                apages.InnerText = p.pages.ToString();
                efile.Attributes.Append(apages);

                XmlAttribute aname = xd.CreateAttribute("filename");
                aname.InnerText = p.name;
                efile.Attributes.Append(aname);
            }

            string final = PrepareXml(xd);

            string snd = SendXml(final, "Prices", MainForm.timeout);
            XmlDocument xa = new XmlDocument();

            // Looks for the XML declaration in the reply. Position 0 is the normal case.
            int pos = snd.IndexOf("<?xml version=\"1.0\"");
            // Text before the declaration brings up a warning, then parsing starts at the
            // declaration so the reply is still used.
            if (pos > 0)
            {
                Program.MessageBox(Properties.Resources.rec, Program.messageBoxIcon.error);
            }
            // No declaration at all means the reply cannot be read. This includes the empty string
            // SendXml returns after a transport failure, which then shows a second message.
            if (pos < 0)
            {
                Program.MessageBox(Properties.Resources.unrec, Program.messageBoxIcon.error);
                return null;
            }

            xa.LoadXml(snd.Substring(pos));

            if (IsError (xa, null))
            {
                return null;
            }


            // Only children named PriceResponse are collected. Other elements in the reply are
            // ignored.
            List<XmlElement> elements = new List<XmlElement>();
            foreach (XmlElement r in xa.DocumentElement)
            {
                if (r.Name == "PriceResponse")
                {
                    elements.Add(r);
                }
            }

            return elements.ToArray();
        }

        /// <summary>
        /// Asks the server for a batch id covering count letters. Print attaches the id to each
        /// job. Returns "" when no id is needed or none could be obtained.
        /// </summary>
        public string GetBatchId(int count)
        {
            // A single letter needs no batch, so no request is sent.
            if (count == 1) return "";


            XmlDocument xd = CreateXml();
            AddAuth(xd);

            XmlElement rq = xd.CreateElement("BatchRequest");
            xd.DocumentElement.AppendChild(rq);

            XmlElement el = xd.CreateElement("Letters");
            el.InnerText = count.ToString();
            rq.AppendChild(el);

            string final = PrepareXml(xd);

            string snd = SendXml(final, "BatchID", MainForm.timeout);
            XmlDocument xa = new XmlDocument();

            int pos = snd.IndexOf("<?xml version=\"1.0\"");
            if (pos > 0)
            {
                Program.MessageBox(Properties.Resources.rec, Program.messageBoxIcon.error);
            }
            if (pos < 0)
            {
                Program.MessageBox(Properties.Resources.unrec, Program.messageBoxIcon.error);
                return "";
            }

            xa.LoadXml(snd.Substring(pos));

            if (IsError(xa, null))
            {
                return "";
            }

            // Reads BatchResponse/BatchID from a reply that passed IsError.
            return xa.DocumentElement["BatchResponse"]["BatchID"].InnerText;
        }




        /// <summary>
        /// Single-letter version of Prices. It sends one PriceRequest without an id and returns its
        /// PriceResponse, or null.
        /// </summary>
        public XmlElement Price(PriceData priceData, bool showError)
        {
            // As in Prices, an empty address becomes a single space on the caller's object.
            if (priceData.address.Length == 0)
            {
                priceData.address = " ";
            }

            XmlDocument xd = CreateXml();
            AddAuth(xd);

            XmlElement rq = xd.CreateElement("PriceRequest");
            xd.DocumentElement.AppendChild(rq);

            XmlElement ea = xd.CreateElement("Address");
            rq.AppendChild(ea);
            ea.InnerText = TrimAddress (priceData.address);

            XmlElement ecolor = xd.CreateElement("Color");
            rq.AppendChild(ecolor);
            ecolor.InnerText = priceData.color ? "4" : "1";

            XmlElement emode = xd.CreateElement("Mode");
            rq.AppendChild(emode);
            emode.InnerText = priceData.duplex ? "duplex" : "simplex";

            if (!priceData.first)
            {
                XmlElement es = xd.CreateElement("Shipping");
                rq.AppendChild(es);
                es.InnerText = priceData.international ? "international" : "national";

                XmlElement ec4 = xd.CreateElement("C4");
                rq.AppendChild(ec4);
                ec4.InnerText = priceData.c4 ? "y" : "n";

                XmlElement eprem = xd.CreateElement("Premium");
                rq.AppendChild(eprem);
                eprem.InnerText = priceData.premium ? "y" : "n";

                if (priceData.registered > 0)
                {
                    var regsend = new string[] { "r2", "r1", "r3" };
                    XmlElement ereg = xd.CreateElement("Registered");
                    rq.AppendChild(ereg);
                    ereg.InnerText = regsend[priceData.registered - 1];
                }

            }

            XmlElement efiles = xd.CreateElement("Files");
            rq.AppendChild(efiles);

            XmlElement efile = xd.CreateElement("File");
            efiles.AppendChild(efile);

            XmlAttribute aorder = xd.CreateAttribute("order");
            aorder.InnerText = "1";
            efile.Attributes.Append(aorder);

            XmlAttribute apages = xd.CreateAttribute("pages");
            apages.InnerText = priceData.pages.ToString();
            efile.Attributes.Append(apages);

            XmlAttribute aname = xd.CreateAttribute("filename");
            aname.InnerText = priceData.name;
            efile.Attributes.Append(aname);
                        
            string final = PrepareXml(xd);

            string snd = SendXml(final, "Price", MainForm.timeout);
            XmlDocument xa = new XmlDocument();

            // The reply is checked the same way as in Prices: leading text warns and is skipped,
            // and a missing declaration aborts.
            int pos = snd.IndexOf("<?xml version=\"1.0\"");
            if (pos > 0)
            {
                Program.MessageBox(Properties.Resources.rec, Program.messageBoxIcon.error);
            }
            if (pos < 0)
            {
                Program.MessageBox(Properties.Resources.unrec, Program.messageBoxIcon.error);
                return null;
            }

            xa.LoadXml(snd.Substring(pos));

            if (IsError(xa, null))
            {
                return null;
            }

            return xa.DocumentElement["PriceResponse"];
        }
        #endregion

        /// <summary>
        /// A coloured rectangle used as a preview indicator, either one of the Rects defaults or
        /// one parsed from the sign-in reply.
        /// </summary>
        public class Rect
        {
            public string name;
            public PdfPen pen;
            public Color color;
            public RectangleF rect;
            public string Balance = "";
            /// <summary>
            /// Reads a child element as an invariant-culture number and converts it to millimetres
            /// from px at 72 per inch, cm or inch. A missing element gives 0, and a missing or
            /// unknown unit leaves the number as written.
            /// </summary>
            private float GetDim(XmlElement parent, string dim)
            {
                float f = 0;
                XmlElement xdim = parent[dim];
                if (xdim != null)
                {
                    f = float.Parse(xdim.InnerText, CultureInfo.InvariantCulture);
                    if (xdim.HasAttribute("unit"))
                    {
                        string u = xdim.Attributes["unit"].Value;
                        // 72 px gives 72 / 72 * 25.4 = 25.4 mm, and "2" with unit cm gives 20.
                        if (u == "px") f = f / 72f * 25.4f;
                        if (u == "cm") f = f * 10f;
                        if (u == "inch") f = f * 25.4f;
                    }
                }
                return f;
            }

            public void FromXml(XmlElement xe)
            {
                rect.Location = new PointF(GetDim(xe, "StartX"), GetDim(xe, "StartY"));
                rect.Size = new SizeF(GetDim(xe, "SizeX"), GetDim(xe, "SizeY"));

                XmlElement xcolor = xe["Color"];
                if (xcolor != null)
                {
                    string content = xcolor.InnerText;
                    int opacity = 255;
                    if (xcolor.HasAttribute("opacity"))
                    {
                        // Opacity is given as a percentage and scaled to 0 to 255 with integer
                        // arithmetic, so 50 gives 127 and 100 gives 255.
                        opacity = int.Parse(xcolor.Attributes["opacity"].Value) * 255 / 100;
                    }
                    // Only a seven-character value is used. Its first character is skipped and the
                    // rest is read as three hex pairs, so "#3366CC" gives red 51, green 102 and
                    // blue 204. Any other length keeps the previous pen.
                    if (content.Length == 7)
                    {
                        pen = new PdfPen(Color.FromArgb(opacity, int.Parse(content.Substring(1, 2), NumberStyles.HexNumber),
                        int.Parse(content.Substring(3, 2), NumberStyles.HexNumber),
                        int.Parse(content.Substring(5, 2), NumberStyles.HexNumber)));
                    }
                }

            }
        }
        /// <summary>
        /// Appends text to a log file in the user's Personal folder, but only when logging is
        /// enabled. Line breaks are removed, and the text is cut into lines of 80 characters, each
        /// indented with one tab per level.
        /// </summary>
        private void Log(string text, int level)
        {
            if (!Login.enableLogging) return;

            // Text longer than 10000 characters keeps its first and last 5000, joined by a run of
            // dots.
            if (text.Length > 10000)
            {
                text = text.Substring(0, 5000) + "......................." + text.Substring(text.Length - 5000);
            }

            string s = "";
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\BelsaRel.log";
            text=text.Replace("\n", "").Replace("\r", "");
            // Writes 80-character chunks until the rest fits on one line, so 200 characters become
            // lines of 80, 80 and 40. Empty text still writes one blank line.
            while (true)
            {
                string t = text;
                if (t.Length > 80) t = t.Substring(0, 80);
                for (int i = 0; i < level; i++) t = "\t" + t;
                s += t + "\r\n";
                if (text.Length <= 80) break;
                text = text.Substring(80);
            }
            File.AppendAllText(path, s);
        }

        /// <summary>
        /// Loads the proxy settings from the current user's registry key. CreateSubKey makes the
        /// key if it is missing. When no value is stored, use-proxy, proxy-default and proxy-bypass
        /// all fall back to "yes".
        /// </summary>
        private void SetProxy()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\GalviVel\\BelsaRel")) 
            {
                UseProxy = (key.GetValue("use-proxy", "yes").ToString() == "yes");
                ProxyAddress = key.GetValue("proxy-address", "").ToString();
                ProxyPort = key.GetValue("proxy-port", "").ToString();
                ProxyDefault = (key.GetValue("proxy-default", "yes").ToString() == "yes");
                ProxyUserName = key.GetValue("proxy-user", "").ToString();
                ProxyPassword = Crypting.Decrypt(key.GetValue("proxy-password", "").ToString());
                ProxyBypass = (key.GetValue("proxy-bypass", "yes").ToString() == "yes");
            }
        }

        /// <summary>
        /// Posts xml to url and returns the response body. On failure it logs the error, shows it
        /// in a message box and returns whatever text was read, which is "" when the response never
        /// arrived. Callers treat an empty result as a failure that has already been reported.
        /// </summary>
        public string SendXml(string xml, string function, int timeout)
        {
            SetProxy();
            string s = "";

            string xf = MainForm.logXml;
            if (xf.Length > 0)
            {
                xf = Path.Combine(xf, "LOG" + DateTime.Now.ToString("yyyyMMddHHmmss"));
            }

            // This copy is used for logging and for the -SND file. It replaces the Pass content
            // with *** so the password hash is not written to disk.
            string loggedXml = xml == null ? "" : Regex.Replace(xml, "<Pass>[^<]*</Pass>", "<Pass>***</Pass>");

            try
            {
                Log(function + ": Start transaction " + DateTime.Now.ToString("G"), 0);
                int count = 0;
                bool sent = false;
                // Each pass builds a new request, because a HttpWebRequest cannot be sent a second
                // time.
                while (true)
                {
                    try
                    {
                        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

                        if (UseProxy)
                        {
                            // The system proxy is used with the logged-on user's credentials.
                            // Otherwise a proxy is built from the stored address and port.
                            if (ProxyDefault)
                            {
                                request.Proxy = WebRequest.DefaultWebProxy;
                                request.Proxy.Credentials = CredentialCache.DefaultCredentials;
                            }
                            else
                            {
                                // Uses the stored user name and password if a user name is set,
                                // and falls back to the default credentials when it is not.
                                var proxy = new WebProxy(ProxyAddress + ":" + ProxyPort, ProxyBypass);
                                proxy.BypassProxyOnLocal = ProxyBypass;
                            if (! string.IsNullOrEmpty(ProxyUserName)) {
                                    proxy.Credentials = new NetworkCredential(ProxyUserName, ProxyPassword);
                                    proxy.UseDefaultCredentials = false;
                                } else
                                {
                                    proxy.UseDefaultCredentials = true;
                                }
                            request.Proxy = proxy;
                            }
                        }

                        request.ReadWriteTimeout = timeout;
                        request.Method = "POST";
                        request.KeepAlive = true;
                        request.Timeout = timeout;
                        request.ContentType = "text/xml";

                        // The body is sent as UTF-8, and ContentLength is the byte count, which
                        // differs from the character count for non-ASCII text.
                        byte[] bytes = Encoding.UTF8.GetBytes(xml);
                        request.ContentLength = bytes.Length;

                        using (Stream stream = request.GetRequestStream())
                        {
                            Log("Start sending " + bytes.Length + " bytes " + DateTime.Now.ToString("G"), 1);
                            Log(loggedXml, 2);
                            stream.Write(bytes, 0, bytes.Length);
                            Log("Sending OK " + DateTime.Now.ToString("G"), 1);
                        }
                        // Set once the whole body has been written. After that point an exception
                        // is not retried.
                        sent = true;

                        Log("Start receiving " + DateTime.Now.ToString("G"), 1);
                        using (WebResponse response = request.GetResponse())
                        using (TextReader reader = new StreamReader(response.GetResponseStream()))
                        {
                            s = reader.ReadToEnd();
                        }

                        // When a log folder is set, the request and reply are saved side by side
                        // under one timestamp prefix, with -SND and -RCV suffixes.
                        if (xf.Length > 0)
                        {
                            File.WriteAllText(xf + "-SND.xml", loggedXml);
                            File.WriteAllText(xf + "-RCV.xml", s);
                        }

                        Log(s, 2);
                        Log("Receiving OK " + s.Length + " bytes " + DateTime.Now.ToString("G"), 1);
                        break;
                    }
                    catch (Exception e)
                    {
                        // gesendet: der Dienst hat die Anfrage womöglich ausgeführt, sie wird nicht wiederholt
                        if (count == 10 || sent)
                        {
                            throw (e);
                        }
                        // Failures before the body is sent are retried after 100 ms. Count runs
                        // from 0 to 10, so there are at most eleven attempts before the exception
                        // is rethrown.
                        Thread.Sleep(100);
                    }
                    count++;
                }
            }

            catch (Exception e)
            {
                // Both the outer and the inner exception messages go to the log, but only the
                // outer one is shown to the user.
                string s2 = "!!! Error " + DateTime.Now.ToString("G") + " " + e.Message;
                if (e.InnerException != null)
                    s2 += " " + e.InnerException.Message;
                Log(s2, 0);
                Program.MessageBox(e.Message, Program.messageBoxIcon.error);
            }

            Log(function + ": Transaction OK " + DateTime.Now.ToString("G"), 0);
            Log("", 0);
            // s is assigned only after the response has been read, so a failed attempt returns "".
            return s;
        }
    }
}
