/*
 * Drives the main window through the Ui helpers to check how PDFs become letters: reading the
 * address from the page, refusing pages that are not A4, telling national from international
 * addresses, combining or merging several files, pricing, shipping options, page limits and
 * address filtering. Each test writes its PDFs first and then runs its steps inside Ui.Run.
 * Answers to dialogs and message boxes are registered with Ui.OnDialog and Ui.OnMessage before the
 * action that opens them. Most results are read back through Letters, Docs and the grid's cells.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Tests;
using Xunit;

namespace BraviFen.Tests
{
    // Letters read from the PDFs named at the start, their shipping and their addresses
    public class DocumentTests : App
    {
        /// <summary>
        /// Three address lines with a postcode and city last; the tests expect such a letter to be
        /// national.
        /// </summary>
        static readonly string[] Max = { "Max Mustermann", "Musterstr. 1", "12345 Berlin" };
        /// <summary>
        /// Four lines ending in a country name, which the tests expect to be read as international.
        /// </summary>
        static readonly string[] Jean = { "Jean Dupont", "1 rue de la Paix", "75001 Paris", "France" };

        // the DD dialog: each file a letter, or all merged into one document
        static void AnswerFiles(bool merge)
        {
            // Registers the answer before the dialog exists. It claims only a DD form, sets
            // radioMerge to the wanted choice and queues the accept click with BeginInvoke, so the
            // click runs from the dialog's own message loop after this handler has returned true.
            Ui.OnDialog(f =>
            {
                if (!(f is DD))
                    return false;
                Ui.Get<RadioButton>(f, "radioMerge").Checked = merge;
                f.BeginInvoke((MethodInvoker)(() => ((Button)f.AcceptButton).PerformClick()));
                return true;
            });
        }

        [Fact]
        public void OneLetterFromCommandLineIsReadAndPriced()
        {
            string pdf = Pdf("one.pdf", Max);
            Ui.Run(() =>
            {
                Start(pdf);
                // Letters joins each letter's address lines with '|'. Column 2 holds the pages as
                // 'shown / total' and column 7 the gross price; net 0.93 plus VAT gives the gross
                // 1.11 in both the row and the total label.
                Assert.Equal(new[] { "Max Mustermann|Musterstr. 1|12345 Berlin" }, Letters());
                Assert.False(Docs()[0].International);
                Assert.Equal("1 / 1", Grid.Rows[0].Cells[2].Value);
                Assert.Equal("1.11 €", Grid.Rows[0].Cells[7].Value);
                Assert.Equal("0.93 €", Get<Label>("labelNet").Text);
                Assert.Equal("1.11 €", Get<Label>("labelBrut").Text);
                // No message box may have been raised while loading.
                Assert.Empty(Ui.Messages());
            });
        }

        [Fact]
        public void OtherPageSizeIsRefused()
        {
            // A 612 x 792 point page, not the 595.28 x 841.89 of A4. The file is refused with one
            // message naming its path, and no row is added.
            string letter = WritePdf(Path.Combine(root, "letter.pdf"), 612, 792, Max);
            Ui.Run(() =>
            {
                Start(letter);
                Assert.Equal(new[] { letter + " - the pages are not A4." }, Ui.Messages());
                Assert.Equal(0, Grid.Rows.Count);
            });
        }

        [Fact]
        public void InternationalIsGuessedFromLastLine()
        {
            Ui.Run(() =>
            {
                Start();
                // International is called by name on main with the address text. Every case here
                // counts as national: a postcode and city last, a last line 'Deutschland' or
                // 'Germany', a 'D-' prefix, or a single line with no place at all. Only a last
                // line naming another country counts as international.
                foreach (string national in new[] { "Max\r\n12345 Berlin", "Max\r\nBerlin\r\nDeutschland", "Max\r\nD-12345 Berlin", "Max\r\nBerlin\r\nGermany", "Max" })
                    Assert.False((bool)Ui.Call(main, "International", national), national);
                foreach (string foreign in new[] { "Jean\r\n75001 Paris\r\nFrance", "John\r\nLondon SW1A 1AA\r\nUnited Kingdom" })
                    Assert.True((bool)Ui.Call(main, "International", foreign), foreign);
            });
        }

        [Fact]
        public void SeveralPdfsAreLettersCombinedByAddress()
        {
            // With serial-combine in the stored profile, letters with the same address become one
            // letter. a.pdf and c.pdf carry the same address, so the first letter has 1 + 2 = 3
            // pages from two intervals; b.pdf stays a letter of its own, read as international
            // from its last line.
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Key))
                k.SetValue("profile", "<belsarel serial-combine=\"yes\" />");
            string a = Pdf("a.pdf", Max), b = Pdf("b.pdf", Jean), c = Pdf("c.pdf", Max, new[] { "page 2" });
            Ui.Run(() =>
            {
                // Each file is read as a letter of its own, not merged.
                AnswerFiles(false);
                Start(a, b, c);
                Assert.Equal(new[] { "Max Mustermann|Musterstr. 1|12345 Berlin", "Jean Dupont|1 rue de la Paix|75001 Paris|France" }, Letters());
                Assert.Equal(new[] { 3, 1 }, Docs().Select(d => d.VsPdf.Pages.Count));
                Assert.Equal(2, Docs()[0].Intervals.Count);
                Assert.True(Docs()[1].International);
                // the letter left after a delete is priced
                SelectRows(1);
                Ui.OnMessage(DialogResult.OK);
                Ui.Click(main, "roundButtonDelete");
                Assert.Equal(new[] { "Max Mustermann|Musterstr. 1|12345 Berlin" }, Letters());
                Assert.Equal("1.30 €", Get<Label>("labelBrut").Text);
            });
        }

        [Fact]
        public void SeveralPdfsMergedIntoOneDocument()
        {
            string a = Pdf("a.pdf", Max), b = Pdf("b.pdf", Jean);
            Ui.Run(() =>
            {
                // Merged: one document of both files' two pages, carrying only the first file's
                // address.
                AnswerFiles(true);
                Start(a, b);
                Assert.Equal(new[] { "Max Mustermann|Musterstr. 1|12345 Berlin" }, Letters());
                Assert.Equal(2, Docs()[0].VsPdf.Pages.Count);
                Assert.Equal("2 / 2", Grid.Rows[0].Cells[2].Value);
            });
        }

        [Fact]
        public void ShippingButtonsAndMenusSetEachLetter()
        {
            // The '@x,y:' prefixes are not part of the text read back, as the Letters check below
            // shows; they place the lines at a position on the page.
            string pdf = Pdf("one.pdf", new[] { "@22,70:Max Mustermann", "@22,75:Musterstr. 1", "@22,80:12345 Berlin" });
            Ui.Run(() =>
            {
                Start(pdf);
                SelectRows(0);
                // With the row selected, the International button sets column 3 and raises the
                // price to 2.12 €. National then clears it again before the menus are tried.
                Ui.Click(main, "roundButtonInternational");
                Assert.True((bool)Grid.Rows[0].Cells[3].Value);
                Assert.Equal("2.12 €", Grid.Rows[0].Cells[7].Value);
                Ui.Click(main, "roundButtonNational");
                // Menu item indexes: the first C4 and Premium items switch those on, and the
                // second Registered item sets Registered to 1. That shows as 'Registered' in
                // column 6 and is priced at 5.15 €.
                Choose("roundButtonC4", "contextMenuStripC4", 0);
                Choose("roundButtonPremium", "contextMenuStripPremium", 0);
                Choose("roundButtonRegistered", "contextMenuStripRegistered", 1);
                Doc d = Docs()[0];
                Assert.Equal(new object[] { false, true, true, 1 }, new object[] { d.International, d.C4, d.Premium, d.Registered });
                Assert.Equal("Registered", Grid.Rows[0].Cells[6].Value);
                // the registered letter's address comes from the window below the label
                Assert.Equal(new[] { "Max Mustermann|Musterstr. 1|12345 Berlin" }, Letters());
                Assert.Equal("5.15 €", Grid.Rows[0].Cells[7].Value);
            });
        }

        // a shipping button's menu and the item chosen in it (Mono's PerformClick raises no ItemClicked)
        void Choose(string button, string menu, int item)
        {
            // The button is clicked first, as a user would, and the menu is closed. The chosen
            // item is then passed to the form's '<menu>_ItemClicked' handler, called by name.
            Ui.Click(main, button);
            ContextMenuStrip m = Get<ContextMenuStrip>(menu);
            m.Close();
            Ui.Call(main, menu + "_ItemClicked", m, new ToolStripItemClickedEventArgs(m.Items[item]));
        }

        [Fact]
        public void PageLimitsStopLetters()
        {
            string pdf = Pdf("one.pdf", Max);
            Ui.Run(() =>
            {
                Start(pdf);
                DataGridViewRow r = Grid.Rows[0];
                Doc d = Docs()[0];
                // Each entry is one option alone with its sheet limit. All four flags are set on
                // every pass, so the previous entry's option does not carry over. At the limit the
                // letter prints; one sheet more, e.g. 191 for international against 190, sets
                // DoNotPrint and disables the print button.
                foreach (var limit in new[] { new { c4 = false, intl = false, premium = false, reg = 0, sheets = 550 },
                    new { c4 = false, intl = true, premium = false, reg = 0, sheets = 190 },
                    new { c4 = false, intl = false, premium = true, reg = 0, sheets = 90 },
                    new { c4 = false, intl = false, premium = false, reg = 2, sheets = 90 },
                    new { c4 = true, intl = false, premium = false, reg = 0, sheets = 8 } })
                {
                    d.C4 = limit.c4;
                    d.International = limit.intl;
                    d.Premium = limit.premium;
                    d.Registered = limit.reg;
                    // CheckPages takes the count from column 2's text, so the cell is written
                    // directly instead of building a PDF that long.
                    r.Cells[2].Value = limit.sheets + " / " + limit.sheets;
                    main.CheckPages(r);
                    Assert.False(d.DoNotPrint);
                    Assert.True(Get<RoundButton>("roundButtonPrint").Enabled);
                    r.Cells[2].Value = limit.sheets + 1 + " / " + (limit.sheets + 1);
                    main.CheckPages(r);
                    Assert.True(d.DoNotPrint);
                    Assert.False(Get<RoundButton>("roundButtonPrint").Enabled);
                }
            });
        }

        [Fact]
        public void AddressFilterLeavesOutFirstLineOrTypedTexts()
        {
            string pdf = Pdf("one.pdf", new[] { "Sender GmbH, Weg 2, 10115 Berlin", "Max Mustermann", "Musterstr. 1", "12345 Berlin" });
            Ui.Run(() =>
            {
                Start(pdf);
                // Unfiltered, the sender line printed above the address is read as the first
                // address line.
                Assert.Equal("Sender GmbH, Weg 2, 10115 Berlin|Max Mustermann|Musterstr. 1|12345 Berlin", Letters()[0]);
                // The Line filter drops the first line of the address.
                Filter(f => f.Line = true);
                Assert.Equal(new[] { "Max Mustermann|Musterstr. 1|12345 Berlin" }, Letters());
                // the letter sends the address that is shown
                Assert.Equal(Grid.Rows[0].Cells[1].Value, Docs()[0].Address);
                // one text a line, typed with Return between them
                Filter(f =>
                {
                    f.Line = false;
                    // The filter dialog holds a single text box. The caret goes to its end so that
                    // the Return and the next text are added after the first text.
                    TextBox texts = f.Controls.OfType<TextBox>().Single();
                    texts.Text = "Sender GmbH, Weg 2, 10115 Berlin";
                    texts.Select(texts.TextLength, 0);
                    // Return as the message loop hands it on: first to the dialog's keys, then to the box
                    Message down = Message.Create(texts.Handle, 0x100, (IntPtr)Keys.Return, IntPtr.Zero);
                    Message enter = Message.Create(texts.Handle, 0x102, (IntPtr)'\r', IntPtr.Zero);
                    // PreProcessMessage returns true when the key is used before it reaches the
                    // box, e.g. by the dialog. Only otherwise do both messages, the key first and
                    // then its character, go to the box, which starts a new line.
                    if (!texts.PreProcessMessage(ref down))
                    {
                        texts.WindowTarget.OnMessage(ref down);
                        texts.WindowTarget.OnMessage(ref enter);
                    }
                    texts.SelectedText = "Musterstr. 1";
                });
                // Both typed texts are removed, the whole sender line and the street line, leaving
                // two lines.
                Assert.Equal(new[] { "Max Mustermann|12345 Berlin" }, Letters());
            });
        }

        void Filter(Action<Filters> set)
        {
            // Claims the next Filters dialog and switches its filtering on. It then queues the
            // caller's settings and the accept click, so they run once the dialog is showing;
            // pictureBoxUser_Click on main opens it.
            Ui.OnDialog(f =>
            {
                if (!(f is Filters))
                    return false;
                Filters filters = (Filters)f;
                filters.Filter = true;
                f.BeginInvoke((MethodInvoker)(() =>
                {
                    set(filters);
                    ((Button)f.AcceptButton).PerformClick();
                }));
                return true;
            });
            Ui.Call(main, "pictureBoxUser_Click", main, System.EventArgs.Empty);
        }

        [Fact]
        public void TrimAddressWithAndWithoutFilters()
        {
            Ui.Run(() =>
            {
                Start();
                MainControl c = Settings;
                // Tabs become spaces, runs of spaces become one space, each line is trimmed and
                // blank lines are dropped, as the first expected string shows.
                string address = "Sender GmbH\tWeg 2\r\n\r\nMax  Mustermann c/o\r\n Musterstr. 1 \r\n12345 Berlin ";
                Assert.Equal("Sender GmbH Weg 2\r\nMax Mustermann c/o\r\nMusterstr. 1\r\n12345 Berlin", c.TrimAddress(address, false));
                // With filterAddress and filterLine set through their fields, the first line is
                // dropped unless the second argument is true.
                Ui.Set(c, "filterAddress", true);
                Ui.Set(c, "filterLine", true);
                Assert.Equal("Max Mustermann c/o\r\nMusterstr. 1\r\n12345 Berlin", c.TrimAddress(address, false));
                // a registered letter's window holds no sender line
                Assert.Equal("Sender GmbH Weg 2\r\nMax Mustermann c/o\r\nMusterstr. 1\r\n12345 Berlin", c.TrimAddress(address, true));
                Ui.Set(c, "filterLine", false);
                // Texts added to the filters list are cut out of the lines. The sender's name goes
                // from the first line, leaving 'Weg 2' once trimmed, and ' c/o' goes from the name
                // line.
                Ui.Get<System.Collections.Generic.List<string>>(c, "filters").AddRange(new[] { " c/o", "Sender GmbH" });
                Assert.Equal("Weg 2\r\nMax Mustermann\r\nMusterstr. 1\r\n12345 Berlin", c.TrimAddress(address, false));
                // An address of only whitespace is shown as '<empty>'.
                Assert.Equal("<empty>", c.AddressFilter(false, " \r\n"));
            });
        }
    }
}
