// Stand-in for the BelsaRel print-and-post service, for running and testing BraviFen on this machine.
// It answers the XML that BraviFen's Service.cs POSTs (Authorizing, Price/Prices, BatchID, Print) from
// users.xml and prices.xml beside the exe, and keeps each letter sent (PDF and options) in a folder.
// Usage: mono bin/BelsaRelService.exe [prefix, default http://127.0.0.1:8765/BelsaRel/] [letters folder]

using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace BelsaRelService
{
    internal static class Program
    {
        private static readonly CultureInfo inv = CultureInfo.InvariantCulture;
        private static readonly string dir = AppDomain.CurrentDomain.BaseDirectory;
        private static readonly string usersFile = Path.Combine(dir, "users.xml");
        private static readonly XmlDocument prices = new XmlDocument();
        private static string lettersDir;
        private static int counter = 0;

        // The four rectangles Service.Rects falls back to, in mm: address window, registered label, margin, split area.
        private static readonly int[][] indicators =
        {
            new[] { 21, 45, 85, 45 }, new[] { 6, 126, 6, 6 }, new[] { 3, 3, 204, 291 }, new[] { 22, 67, 83, 22 }
        };

        private class Refusal : Exception
        {
            public Refusal(string de, string en) : base(de + " / " + en) { }
        }

        private static int Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8765/BelsaRel/";
            lettersDir = args.Length > 1 ? args[1] : Path.Combine(dir, "letters");
            if (new Uri(prefix).Host != "127.0.0.1")
            {
                Console.Error.WriteLine("The prefix must name the host 127.0.0.1: " + prefix);
                return 2;
            }
            prices.Load(Path.Combine(dir, "prices.xml"));
            Directory.CreateDirectory(lettersDir);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("BelsaRel stand-in listening on " + prefix + " (letters kept in " + lettersDir + ")");
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try
                {
                    string body;
                    using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                    XmlDocument ans;
                    try
                    {
                        ans = Handle(body);
                    }
                    catch (Exception e)
                    {
                        ans = Answer();
                        Add(ans.DocumentElement, "Error", e is Refusal ? e.Message : "Interner Fehler / internal error: " + e.Message);
                    }
                    MemoryStream ms = new MemoryStream();
                    using (XmlWriter w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                    {
                        ans.Save(w);
                    }
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.ContentLength64 = ms.Length;
                    ctx.Response.OutputStream.Write(ms.ToArray(), 0, (int)ms.Length);
                    ctx.Response.Close();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Request failed: " + e.Message);
                }
            }
        }

        private static XmlDocument Handle(string body)
        {
            XmlDocument rq = new XmlDocument();
            try
            {
                rq.LoadXml(body);
            }
            catch (XmlException)
            {
                throw new Refusal("Anfrage ist kein XML", "request is not XML");
            }
            XmlElement root = rq.DocumentElement;
            XmlElement auth = root["AuthRequest"];
            if (root.Name != "BelsaRel" || auth == null || auth["User"] == null || auth["Pass"] == null || auth["Version"] == null)
            {
                throw new Refusal("Anmeldedaten fehlen", "authentication missing");
            }
            XmlDocument users = new XmlDocument();
            users.Load(usersFile);
            XmlElement user = FindUser(users, auth["User"].InnerText, auth["Pass"].InnerText);
            if (user == null)
            {
                throw new Refusal("Benutzername oder Passwort falsch", "wrong user name or password");
            }

            XmlDocument ans = Answer();
            XmlElement top = ans.DocumentElement;
            XmlNodeList priceRequests = root.SelectNodes("PriceRequest");
            if (root["PrintRequest"] != null)
            {
                Print(root["PrintRequest"], user, top);
                users.Save(usersFile);
            }
            else if (root["BatchRequest"] != null)
            {
                int n;
                if (!int.TryParse(Text(root["BatchRequest"], "Letters", ""), out n) || n < 1)
                {
                    throw new Refusal("Anzahl der Briefe fehlt", "number of letters missing");
                }
                Add(Add(top, "BatchResponse"), "BatchID", "B" + DateTime.Now.ToString("yyyyMMddHHmmss") + "-" + (++counter) + "-" + n);
            }
            else if (priceRequests.Count > 0)
            {
                decimal net = 0, vat = 0;
                bool ids = false;
                foreach (XmlElement p in priceRequests)
                {
                    string shipping;
                    decimal[] c = Compute(p, out shipping);
                    net += c[0];
                    vat += c[1];
                    XmlElement resp = Costs(Add(top, "PriceResponse"), c[0], c[1], user);
                    Add(resp, "Shipping", shipping);
                    if (p.HasAttribute("id"))
                    {
                        resp.SetAttribute("id", p.GetAttribute("id"));
                        ids = true;
                    }
                }
                if (ids)
                {
                    Costs(Add(top, "PriceResponse"), net, vat, user).SetAttribute("id", "total");
                }
            }
            else if (root.SelectNodes("*").Count == 1)
            {
                XmlElement a = Add(top, "AuthResponse");
                Add(a, "Name", user.GetAttribute("name"));
                Add(a, "Status", user.GetAttribute("status"));
                Add(a, "Balance", user.GetAttribute("balance")).SetAttribute("currency", user.GetAttribute("currency"));
                XmlElement config = Add(top, "SoftwareConfig");
                XmlElement preview = Add(config, "Preview");
                foreach (int[] r in indicators)
                {
                    XmlElement ind = Add(preview, "Indicator");
                    string[] dims = { "StartX", "StartY", "SizeX", "SizeY" };
                    for (int i = 0; i < 4; i++)
                    {
                        Add(ind, dims[i], r[i].ToString(inv)).SetAttribute("unit", "mm");
                    }
                    Add(ind, "Color", "#FF0000").SetAttribute("opacity", "100");
                }
                XmlElement groups = Add(config, "UserGroups");
                foreach (XmlElement g in user.SelectNodes("Group"))
                {
                    XmlElement ge = Add(groups, "Group");
                    Add(ge, "Name", g.GetAttribute("name"));
                    Add(ge, "Id", g.GetAttribute("id"));
                }
            }
            else
            {
                throw new Refusal("Unbekannte Anfrage", "unknown request");
            }
            return ans;
        }

        private static XmlElement FindUser(XmlDocument users, string name, string pass)
        {
            foreach (XmlElement u in users.DocumentElement.SelectNodes("User"))
            {
                if (string.Equals(u.GetAttribute("user"), name, StringComparison.OrdinalIgnoreCase))
                {
                    // as Service.AddAuth makes it: sha256 of the password followed by the hex md5 of the lowercased user name
                    string md5 = Hex(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(name.ToLower())));
                    string hash = Hex(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(u.GetAttribute("password") + md5)));
                    return string.Equals(hash, pass.Trim(), StringComparison.OrdinalIgnoreCase) ? u : null;
                }
            }
            return null;
        }

        // Net price and VAT of one letter: its sheets by colour and mode, the letter by shipping, C4, premium, registered.
        private static decimal[] Compute(XmlElement rq, out string shipping)
        {
            XmlElement file = rq["Files"] != null ? rq["Files"]["File"] : null;
            int pages;
            if (file == null || !int.TryParse(file.GetAttribute("pages"), out pages) || pages < 1)
            {
                throw new Refusal("Seitenzahl fehlt", "page count missing");
            }
            string mode = Text(rq, "Mode", "simplex");
            shipping = rq["Shipping"] != null ? rq["Shipping"].InnerText : (International(Text(rq, "Address", "")) ? "international" : "national");
            int sheets = mode == "duplex" ? (pages + 1) / 2 : pages;
            decimal net = sheets * Rate("sheet-" + Text(rq, "Color", "1") + "-" + mode) + Rate("letter-" + shipping);
            if (Text(rq, "C4", "n") == "y")
            {
                net += Rate("c4");
            }
            if (Text(rq, "Premium", "n") == "y")
            {
                net += Rate("premium");
            }
            if (rq["Registered"] != null)
            {
                net += Rate("registered-" + rq["Registered"].InnerText);
            }
            net = Math.Round(net, 2, MidpointRounding.AwayFromZero);
            decimal vat = Math.Round(net * decimal.Parse(prices.DocumentElement.GetAttribute("vat"), inv) / 100m, 2, MidpointRounding.AwayFromZero);
            return new[] { net, vat };
        }

        private static decimal Rate(string item)
        {
            foreach (XmlElement p in prices.DocumentElement.SelectNodes("Price"))
            {
                if (p.GetAttribute("item") == item)
                {
                    return decimal.Parse(p.InnerText, inv);
                }
            }
            throw new Refusal("Kein Preis für " + item, "no price for " + item);
        }

        // The same guess as BraviFen's MainForm.International: a last address line starting with a letter and not Germany.
        private static bool International(string address)
        {
            string a = WebUtility.HtmlDecode(address).TrimEnd();
            int i = a.LastIndexOfAny(new[] { '\n', '\r' });
            string last = i < 0 ? "" : a.Substring(i + 1).Trim().ToLowerInvariant();
            return last.Length > 0 && char.IsLetter(last[0]) && !last.StartsWith("de") && !last.StartsWith("d-") && !last.StartsWith("germany");
        }

        private static XmlElement Costs(XmlElement resp, decimal net, decimal vat, XmlElement user)
        {
            Add(resp, "NetCosts", net.ToString("0.00", inv));
            Add(resp, "VAT", vat.ToString("0.00", inv));
            Add(resp, "Costs", (net + vat).ToString("0.00", inv)).SetAttribute("currency", prices.DocumentElement.GetAttribute("currency"));
            Add(resp, "Balance", user.GetAttribute("balance")).SetAttribute("currency", user.GetAttribute("currency"));
            return resp;
        }

        private static void Print(XmlElement rq, XmlElement user, XmlElement top)
        {
            XmlElement file = rq["Files"] != null ? rq["Files"]["File"] : null;
            byte[] pdf;
            try
            {
                pdf = Convert.FromBase64String(file.InnerText);
            }
            catch (Exception)
            {
                throw new Refusal("Datei fehlt oder ist nicht base64", "file missing or not base64");
            }
            if (file.GetAttribute("encoding") != "base64" || !string.Equals(Hex(MD5.Create().ComputeHash(pdf)), file.GetAttribute("checksum"), StringComparison.OrdinalIgnoreCase))
            {
                throw new Refusal("Prüfsumme der Datei falsch", "checksum of the file is wrong");
            }
            if (pdf.Length < 5 || Encoding.ASCII.GetString(pdf, 0, 5) != "%PDF-")
            {
                throw new Refusal("Datei ist kein PDF", "file is not a PDF");
            }
            string gid = Text(rq, "GroupId", "");
            XmlElement group = null;
            foreach (XmlElement g in user.SelectNodes("Group"))
            {
                group = g.GetAttribute("id") == gid ? g : group;
            }
            if (gid.Length > 0 && group == null)
            {
                throw new Refusal("Unbekannte Gruppe " + gid, "unknown group " + gid);
            }
            DateTime date;
            string dispatch = Text(rq, "DispatchDate", DateTime.Now.ToString("yyyy-MM-dd"));
            if (!DateTime.TryParseExact(dispatch, "yyyy-MM-dd", inv, DateTimeStyles.None, out date))
            {
                throw new Refusal("Versanddatum falsch", "wrong dispatch date");
            }
            string shipping;
            decimal[] c = Compute(rq, out shipping);
            decimal costs = c[0] + c[1];
            decimal balance = decimal.Parse(user.GetAttribute("balance"), inv) - costs;
            user.SetAttribute("balance", balance.ToString("0.00", inv));

            string id;
            do
            {
                id = "L" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + "-" + (++counter);
            }
            while (File.Exists(Path.Combine(lettersDir, id + ".pdf")));
            File.WriteAllBytes(Path.Combine(lettersDir, id + ".pdf"), pdf);

            XmlDocument opt = new XmlDocument();
            XmlElement l = opt.CreateElement("Letter");
            opt.AppendChild(l);
            l.SetAttribute("id", id);
            l.SetAttribute("user", user.GetAttribute("user"));
            l.SetAttribute("filename", file.GetAttribute("filename"));
            l.SetAttribute("pages", file.GetAttribute("pages"));
            foreach (string n in new[] { "Address", "C4", "Premium", "Registered", "Color", "Mode" })
            {
                Add(l, n, WebUtility.HtmlDecode(Text(rq, n, "")));
            }
            Add(l, "Shipping", shipping);
            Add(l, "DispatchDate", dispatch);
            Add(l, "Group", group != null ? group.GetAttribute("name") : "").SetAttribute("id", gid);
            Add(l, "Batch", rq.GetAttribute("batch"));
            Costs(l, c[0], c[1], user);
            opt.Save(Path.Combine(lettersDir, id + ".xml"));

            CultureInfo de = new CultureInfo("de-DE");
            string name = file.GetAttribute("filename");
            XmlElement info = Add(top, "Information");
            Add(info, "Message", string.Format(de, "Brief \"{0}\" angenommen ({1}), Versand am {2:dd.MM.yyyy}. {3:0.00} {4} abgebucht, Guthaben {5:0.00} {4}.",
                name, id, date, costs, user.GetAttribute("currency"), balance)).SetAttribute("lang", "de");
            Add(info, "Message", string.Format(inv, "Letter \"{0}\" accepted ({1}), dispatch on {2:yyyy-MM-dd}. {3:0.00} {4} charged, balance {5:0.00} {4}.",
                name, id, date, costs, user.GetAttribute("currency"), balance)).SetAttribute("lang", "en");
        }

        private static XmlDocument Answer()
        {
            XmlDocument ans = new XmlDocument();
            ans.AppendChild(ans.CreateXmlDeclaration("1.0", "utf-8", null));
            ans.AppendChild(ans.CreateElement("BelsaRel"));
            return ans;
        }

        private static XmlElement Add(XmlElement parent, string name, string text = null)
        {
            XmlElement e = parent.OwnerDocument.CreateElement(name);
            if (text != null)
            {
                e.InnerText = text;
            }
            parent.AppendChild(e);
            return e;
        }

        private static string Text(XmlElement e, string name, string def)
        {
            return e[name] != null ? e[name].InnerText : def;
        }

        private static string Hex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", "").ToLowerInvariant();
        }
    }
}
