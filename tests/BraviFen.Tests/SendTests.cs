/*
 * Checks the prices shown and what reaches the service when letters are sent. The tests cover
 * batches with terms pages, duplex, colour, group and dispatch date, queue folders, service errors
 * and timeouts, and letters over their page limit. The service keeps each letter it receives as an
 * XML file, plus a PDF named by its id, in the kept folder. The constructor records the XML files
 * already there, so Sent returns only this test's letters, which Address and Pages then read.
 * Costs works out the prices from prices.xml to compare with the labels and row tags.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Tests;
using Xunit;

namespace BraviFen.Tests
{
    // Prices, sending, the letters' options and queue mode, against the service stand-in
    public class SendTests : App
    {
        static readonly string[] Anna = { "Anna Schmidt", "Hauptstr. 5", "10115 Berlin" };
        static readonly string[] Jean = { "Jean Dupont", "1 rue de la Paix", "75002 Paris", "FRANCE" };
        /// <summary>
        /// The folder of the test assembly, where prices.xml is read.
        /// </summary>
        static readonly string bin = Path.GetDirectoryName(typeof(SendTests).Assembly.Location);
        // where the stand-in keeps the letters sent (its second argument, else its folder's "letters")
        readonly string kept = Environment.GetEnvironmentVariable("BELSAREL_LETTERS") ?? Path.Combine(bin, "letters");
        /// <summary>
        /// xUnit makes a new instance for each test, so this snapshot is taken afresh before each
        /// one.
        /// </summary>
        readonly HashSet<string> before;

        public SendTests()
        {
            Directory.CreateDirectory(kept);
            before = new HashSet<string>(Directory.GetFiles(kept, "*.xml"));
        }

        [Fact]
        public void PricesOneLetterAndSeveralWithTheTotal()
        {
            string a = Pdf("anna.pdf", Anna, new[] { "page 2" });
            string b = Pdf("jean.pdf", Jean);
            // Tuples of sheets, colour mode and shipping, in the form Costs takes.
            var anna = (2, "1-simplex", "national");
            var jean = (1, "1-simplex", "international");
            Ui.Run(() =>
            {
                Start(a);
                // Net, VAT and gross, then two pages and two sheets for one simplex letter of two
                // pages.
                Assert.Equal(Costs(anna) + " / 2 / 2", Labels());
                main.Close();
                OnDD(false);
                Start(a, b);
                // Each row's tag holds its own costs. The totals add both letters: three pages on
                // three sheets.
                Assert.Equal(new[] { Costs(anna), Costs(jean) }, Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[7].Tag));
                Assert.Equal(Costs(anna, jean) + " / 3 / 3", Labels());
            });
        }

        [Fact]
        public void SeveralLettersAreSentInOneBatchAsPrintedAndLeaveTheQueue()
        {
            string terms = Pdf("terms.pdf", new[] { "TERMS" });
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Key))
                k.SetValue("profile", "<belsarel agb=\"" + terms + "\" apply-agb=\"yes\" />");
            string processing = Queue("Briefe", true);
            Letter(processing, "1-anna.pdf", Anna, new[] { "page 2" });
            Letter(processing, "2-jean.pdf", Jean);
            string message = null;
            Ui.Run(() =>
            {
                OnDD(false);
                // '/queue' loads the selected queue's Processing folder; with merge off, both
                // files become letters.
                Start("/queue");
                Ui.OnMessage(DialogResult.OK);
                Ui.Click(main, "roundButtonPrint");
                message = Ui.Messages().Single();
                // After sending, the main window is closed and disposed. The message is kept for
                // the checks after Ui.Run.
                Assert.True(main.IsDisposed);
            });
            List<XmlElement> sent = Sent();
            Assert.Equal(new[] { string.Join("\n", Anna), string.Join("\n", Jean) }, sent.Select(Address));
            Assert.Equal(new[] { "national", "international" }, sent.Select(l => l["Shipping"].InnerText));
            // terms after the first page, the back of every other page blank (terms print duplex)
            Assert.Equal(new[] { string.Join("|", Anna), "TERMS", "page 2", "" }, Pages(sent[0]));
            Assert.Equal(new[] { string.Join("|", Jean), "TERMS" }, Pages(sent[1]));
            // Both letters share one non-empty batch id. The message names each letter's id in
            // brackets and ends with the count sent.
            Assert.NotEqual("", sent[0]["Batch"].InnerText);
            Assert.Equal(sent[0]["Batch"].InnerText, sent[1]["Batch"].InnerText);
            Assert.All(sent, l => Assert.Contains("(" + l.GetAttribute("id") + ")", message));
            Assert.EndsWith("2" + Properties.Resources.sent, message.TrimEnd());
            // Sent files are removed from Processing.
            Assert.Empty(Directory.GetFiles(processing));
        }

        [Fact]
        public void DuplexColourDispatchDateAndGroupAreSentAndKeptInTheProfile()
        {
            string a = Pdf("anna.pdf", Anna, new[] { "page 2" }, new[] { "page 3" });
            DateTime date = DateTime.Today.AddDays(3);
            string message = null;
            Ui.Run(() =>
            {
                Start(a);
                Ui.Click(Settings, "checkBoxDuplex");
                Ui.Click(Settings, "checkBoxColor");
                // Group index 2 is the group sent below, along with its id.
                Ui.Get<ComboBox>(Settings, "comboBoxGroup").SelectedIndex = 2;
                // the dispatch date picked in the drop-down calendar, where a past day is no choice
                DateTimePicker picker = Ui.Get<DateTimePicker>(Settings, "dateTimePickerDelayed");
                Ui.Call(picker, "DropDownButtonClicked");
                MonthCalendar calendar = Ui.Get<MonthCalendar>(picker, "month_calendar");
                // The past day is selected first and then the later date; the sent DispatchDate
                // shows that only the latter counts.
                Ui.Call(calendar, "SelectDate", DateTime.Today.AddDays(-2));
                Ui.Call(calendar, "SelectDate", date);
                Ui.Call(picker, "DropDownButtonClicked");
                // Three pages in duplex take two sheets, priced at the duplex rate.
                Assert.Equal(Costs((2, "4-duplex", "national")) + " / 3 / 2", Labels());
                Ui.OnMessage(DialogResult.OK);
                Ui.Click(main, "roundButtonPrint");
                message = Ui.Messages().Single();
                Assert.True(main.IsDisposed);
                // A new start reads duplex, colour and group back from the stored profile.
                Start();
                Assert.True(Ui.Get<CheckBox>(Settings, "checkBoxDuplex").Checked);
                Assert.True(Ui.Get<CheckBox>(Settings, "checkBoxColor").Checked);
                Assert.Equal("Vertrieb", Ui.Get<ComboBox>(Settings, "comboBoxGroup").Text);
            });
            XmlElement l = Sent().Single();
            Assert.Contains("(" + l.GetAttribute("id") + ")", message);
            Assert.Equal(new[] { "duplex", "4", "Vertrieb", "102", date.ToString("yyyy-MM-dd") },
                new[] { l["Mode"].InnerText, l["Color"].InnerText, l["Group"].InnerText, l["Group"].GetAttribute("id"), l["DispatchDate"].InnerText });
            // a blank page makes the three pages even for duplex
            Assert.Equal(new[] { string.Join("|", Anna), "page 2", "page 3", "" }, Pages(l));
        }

        [Fact]
        public void QueueModeLoadsTheSelectedQueuesProcessingFilesAndKeepsThemUnlessSent()
        {
            string processing = Queue("Briefe", true);
            string[] files = { Letter(processing, "q-anna.pdf", Anna, new[] { "page 2" }),
                Letter(processing, "q-jean.pdf", Jean) };
            // One file lies beside Processing in the queue folder itself, and one in a queue that
            // is not selected; neither may be listed.
            Letter(Path.GetDirectoryName(processing), "waiting.pdf", Jean);
            Letter(Queue("Rechnungen", false), "other.pdf", Jean);
            Ui.Run(() =>
            {
                string[] listed = null;
                string title = null;
                // Setting DialogResult closes the dialog without a click. Its title and GetFiles
                // are kept for the checks.
                Ui.OnDialog(f =>
                {
                    if (!(f is DD))
                        return false;
                    title = f.Text;
                    listed = ((DD)f).GetFiles();
                    Ui.Get<RadioButton>(f, "radioMerge").Checked = true;
                    f.DialogResult = DialogResult.OK;
                    return true;
                });
                Start("/queue");
                Assert.Equal("LE-Queue", title);
                Assert.Equal(files, listed);
                Assert.Equal(new[] { string.Join("|", Anna) }, Letters());
                // Merged: one letter of 2 + 1 = 3 pages, with the first file's address.
                Assert.Equal(3, Docs().Single().VsPdf.Pages.Count);
                main.Close();
                // one letter each, merged, then loaded again: the files are read anew, not deleted
                OnDD(false);
                Start("/queue");
                Ui.Click(main, "roundButtonSelect");
                Ui.OnDialog(f =>
                {
                    if (!(f is Order))
                        return false;
                    f.DialogResult = DialogResult.OK;
                    return true;
                });
                Ui.OnMessage(DialogResult.OK);
                Ui.Click(main, "roundButtonMerge");
                Ui.OnMessage(DialogResult.OK);
                Ui.Click(main, "roundButtonReset");
                // Reset loads the files from disk again, so the merge is undone and both letters
                // return.
                Assert.Equal(new[] { string.Join("|", Anna), string.Join("|", Jean) }, Letters());
                main.Close();
            });
            // All processing files stay, since none was sent.
            Assert.Equal(files, Directory.GetFiles(processing).OrderBy(f => f));
        }

        [Fact]
        public void ServiceErrorsAreShownNotThrownAndSendingAgainWorks()
        {
            string a = Pdf("anna.pdf", Anna);
            string b = Pdf("jean.pdf", Jean);
            Ui.Run(() =>
            {
                // the service answers an error: the password was changed since the login
                Start(a);
                // The password held by Program.service is changed, so the next call is refused
                // with the service's error and the window stays open.
                Program.service.Pw = "changed";
                Ui.Click(main, "roundButtonPrint");
                Assert.Equal(new[] { "Benutzername oder Passwort falsch / wrong user name or password" }, Ui.Messages());
                Assert.True(main.Visible);
                main.Close();
                // the service cannot be reached
                OnDD(false);
                Start(a, b);
                string url = Program.service.Url;
                // With an address where nothing answers, even the colour change, which prices
                // again, reports a message, and printing sends nothing.
                Program.service.Url = "http://127.0.0.1:9/BelsaRel/";
                Ui.Click(Settings, "checkBoxColor");
                Assert.NotEmpty(Ui.Messages());
                Ui.Click(main, "roundButtonPrint");
                Assert.NotEmpty(Ui.Messages());
                Assert.Equal(2, Letters().Count);
                Assert.Empty(Sent());
                // the service takes the requests but answers too late: none is sent again
                TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
                silent.Start();
                List<TcpClient> taken = new List<TcpClient>();
                // Accepts connections and never answers them. Stop makes AcceptTcpClient throw,
                // which ends the background thread.
                new Thread(() => { try { while (true) taken.Add(silent.AcceptTcpClient()); } catch (SocketException) { } }) { IsBackground = true }.Start();
                Program.service.Url = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/BelsaRel/";
                // A 1000 ms timeout keeps the wait short; it is set back to 60000 right after the
                // print.
                MainForm.timeout = 1000;
                SelectRows(0);
                Ui.Click(main, "roundButtonPrint");
                MainForm.timeout = 60000;
                silent.Stop();
                Assert.Equal(2, taken.Count); // the batch id and the first letter
                Assert.NotEmpty(Ui.Messages());
                Program.service.Url = url;
                SelectRows(0);
                Ui.OnMessage(DialogResult.OK);
                Ui.Click(main, "roundButtonPrint");
                // With the address restored, sending both letters again reports two sent; in all,
                // only two letters reached the service.
                Assert.Contains("2" + Properties.Resources.sent, Ui.Messages().Single());
            });
            Assert.Equal(2, Sent().Count);
        }

        [Fact]
        public void LetterOverItsPageLimitIsNotSentAndStaysInTheQueue()
        {
            string processing = Queue("Briefe", true);
            string big = Letter(processing, "1-big.pdf",
                new[] { Anna }.Concat(Enumerable.Range(2, 9).Select(p => new[] { "page " + p })).ToArray());
            Letter(processing, "2-jean.pdf", Jean);
            string message = null;
            Ui.Run(() =>
            {
                OnDD(false);
                Start("/queue");
                // ten pages take five sheets in duplex: a C4 envelope holds them, but not ten sheets in simplex
                Ui.Click(Settings, "checkBoxDuplex");
                SelectRows(0);
                Ui.Click(main, "roundButtonC4");
                ContextMenuStrip c4 = Get<ContextMenuStrip>("contextMenuStripC4");
                // The first C4 item is chosen by calling the menu's OnItemClicked, so C4 is set on
                // the big letter.
                Ui.Call(c4, "OnItemClicked", new ToolStripItemClickedEventArgs(c4.Items[0]));
                Assert.True(Docs()[0].C4);
                // With duplex off, ten sheets exceed the C4 limit of 8, so printing is disabled
                // while that letter is selected.
                Ui.Click(Settings, "checkBoxDuplex");
                Assert.False(Get<Button>("roundButtonPrint").Enabled);
                SelectRows(1);
                Ui.OnMessage(DialogResult.OK);
                // Only the second letter is selected and sent; the message reports the first as
                // not printed.
                Ui.Click(main, "roundButtonPrint");
                message = Ui.Messages().Single();
            });
            Assert.StartsWith("1 : " + Properties.Resources.notPrinted, message);
            Assert.Equal(new[] { string.Join("\n", Jean) }, Sent().Select(Address));
            Assert.Equal(new[] { big }, Directory.GetFiles(processing));
        }

        // an A4 letter in the folder
        static string Letter(string folder, string name, params string[][] pages)
        {
            // A4 in points: 595.28 x 841.89.
            return WritePdf(Path.Combine(folder, name), 595.28f, 841.89f, pages);
        }

        // the DD dialog for several PDFs answered: one letter each, or merged into one document
        static void OnDD(bool merge)
        {
            Ui.OnDialog(f =>
            {
                if (!(f is DD))
                    return false;
                Ui.Get<RadioButton>(f, "radioMerge").Checked = merge;
                // Setting DialogResult closes the dialog with that answer.
                f.DialogResult = DialogResult.OK;
                return true;
            });
        }

        // a queue of LE-Queue's (registered, selected or not) and its Processing folder, which is returned
        string Queue(string name, bool selected)
        {
            // The queue is registered under 'queues' by its own folder, not by its Processing
            // subfolder.
            string processing = Path.Combine(root, name, "Processing");
            Directory.CreateDirectory(processing);
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Key))
            using (RegistryKey q = k.CreateSubKey("queues"))
            {
                q.SetValue(name, Path.Combine(root, name));
                if (selected)
                    k.SetValue("queue-selected", name);
            }
            return processing;
        }

        // net, VAT and gross of the letters (sheets, colour-mode, shipping) by the stand-in's price list, as BraviFen shows them
        static string Costs(params (int sheets, string mode, string shipping)[] letters)
        {
            XmlDocument list = new XmlDocument();
            list.Load(Path.Combine(bin, "prices.xml"));
            // 'vat' is read from the price list's root attribute and any other item from its Price
            // element; numbers are parsed in the invariant culture.
            Func<string, decimal> rate = item => decimal.Parse(item == "vat" ? list.DocumentElement.GetAttribute("vat")
                : list.SelectSingleNode("//Price[@item='" + item + "']").InnerText, CultureInfo.InvariantCulture);
            decimal net = 0, vat = 0;
            foreach (var l in letters)
            {
                // Per letter: sheets times the sheet rate for its mode, plus the rate for its
                // shipping.
                decimal n = l.sheets * rate("sheet-" + l.mode) + rate("letter-" + l.shipping);
                net += n;
                // VAT is rounded to cents for each letter before it is added, e.g. 0.93 at a rate
                // of 19 gives 0.1767, kept as 0.18. This way the totals match the rows.
                vat += Math.Round(n * rate("vat") / 100, 2, MidpointRounding.AwayFromZero);
            }
            // Formatted as 'net / vat / gross', each with two decimals and ' €'.
            return string.Join(" / ", new[] { net, vat, net + vat }.Select(d => d.ToString("0.00", CultureInfo.InvariantCulture) + " €"));
        }

        string Labels()
        {
            // The five labels in order: net, VAT, gross, pages and sheets.
            return string.Join(" / ", new[] { "labelNet", "labelVa", "labelBrut", "labelBl", "labelSe" }.Select(l => Get<Label>(l).Text));
        }

        // the letters that reached the stand-in in this test, in the list's order
        List<XmlElement> Sent()
        {
            // Only XML files that were not there when the test began, sorted by the letter's
            // filename attribute so they follow the list's order.
            return Directory.GetFiles(kept, "*.xml").Where(f => !before.Contains(f)).Select(f =>
            {
                XmlDocument d = new XmlDocument();
                d.Load(f);
                return d.DocumentElement;
            }).OrderBy(l => l.GetAttribute("filename")).ToList();
        }

        // the address as the stand-in keeps it; BraviFen sends it with its line breaks as character references
        static string Address(XmlElement letter)
        {
            // Decodes character references, such as the line breaks, back into text.
            return WebUtility.HtmlDecode(letter["Address"].InnerText);
        }

        // the text of each page of the PDF that the stand-in kept, lines joined with "|"
        string[] Pages(XmlElement letter)
        {
            // Opens the PDF kept under the letter's id. Each page's text is read over the full 210
            // x 297 mm, and its lines, with empty ones dropped, are joined with '|'.
            using (var pdf = new Vintasoft.Imaging.Pdf.PdfDocument(Path.Combine(kept, letter.GetAttribute("id") + ".pdf")))
                return Enumerable.Range(0, pdf.Pages.Count).Select(p => string.Join("|",
                    VsViewer.GetText(new RectangleF(0, 0, 210, 297), pdf, p).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))).ToArray();
        }
    }
}
