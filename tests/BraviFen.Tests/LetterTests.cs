/*
 * Checks how one loaded document is cut into letters and put back together. The tests cover the
 * split methods (every n pages, a text search on the page, a search inside an area, a change of an
 * area's text), splitting at the shown page, merging letters in a chosen order, reordering a
 * merged letter's parts, deleting and resetting. Most tests start from the same six-page PDF
 * holding three invoices. They compare the addresses and page counts from Shown, and the Intervals
 * of loaded pages that each letter uses. Method, Split, ShowPage and Drag drive the settings panel
 * and the viewer, and list dialogs are answered through Answer before the click that opens them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tests;
using Xunit;

namespace BraviFen.Tests
{
    // A document split into letters, the letters merged, reordered and deleted
    public class LetterTests : App
    {
        // three letters: Anna (pages 1-2), Bert (3), Carla (4-6); "RECHNUNG" heads each first page, the customer
        // number is on every page, page 5 names a "Rechnung" in its text
        string Six()
        {
            // Text prefixed '@x,y:' is placed at that point in mm from the top left. The areas
            // below rely on this, e.g. 125,15,60,10 around the heading at 130,20.
            return Pdf("six.pdf",
                new[] { "Anna Alt", "Altweg 1", "10115 Berlin", "@130,20:RECHNUNG", "@130,30:Kunde 1001", "@22,120:Seite 1 von 2" },
                new[] { "@130,30:Kunde 1001", "@22,120:Seite 2 von 2" },
                new[] { "Bert Bau", "Bauweg 2", "20095 Hamburg", "@130,20:RECHNUNG", "@130,30:Kunde 1002", "@22,120:Seite 1 von 1" },
                new[] { "Carla Chic", "Rue Neuve 3", "75001 Paris", "France", "@130,20:RECHNUNG", "@130,30:Kunde 1003", "@22,120:Seite 1 von 3" },
                new[] { "@130,30:Kunde 1003", "@22,120:Seite 2 von 3", "@22,150:zu Ihrer Rechnung vom 1.3." },
                new[] { "@130,30:Kunde 1003", "@22,120:Seite 3 von 3" });
        }

        /// <summary>
        /// The form Letters gives each address in: its lines joined by '|'.
        /// </summary>
        const string Anna = "Anna Alt|Altweg 1|10115 Berlin", Bert = "Bert Bau|Bauweg 2|20095 Hamburg",
            Carla = "Carla Chic|Rue Neuve 3|75001 Paris|France";

        VsViewer Viewer
        {
            get { return Get<VsViewer>("vsViewer1"); }
        }

        // the letters as the list shows them: address and page count
        List<string> Shown()
        {
            // Column 2 reads 'n / n', and its first number is the letter's page count, e.g. '2 /
            // 2' gives ' (2)'.
            return Letters().Select((a, i) => a + " (" + Grid.Rows[i].Cells[2].Value.ToString().Split(' ')[0] + ")").ToList();
        }

        // the pages of the loaded document that each letter is made of
        List<string> Intervals()
        {
            // Each interval prints as '(first,last)' of the loaded pages, so a letter merged from
            // two parts reads like '(4,6)(1,3)'.
            return Docs().Select(d => string.Join("", d.Intervals)).ToList();
        }

        // the "Seite" line of each page of a letter
        static List<string> PageLines(Vintasoft.Imaging.Pdf.PdfDocument pdf)
        {
            // Reads the text in a strip 80 mm wide at 118 mm down, which holds the 'Seite' line
            // written at 22,120. A blank page gives ''.
            return Enumerable.Range(0, pdf.Pages.Count).Select(p => VsViewer.GetText(new RectangleF(20, 118, 80, 8), pdf, p)).ToList();
        }

        // a click on one of the split methods (they check themselves on the mouse click)
        void Method(string box, string criteria)
        {
            // OnMouseClick is called by name on the check box with a left click at 5,5. A null
            // criteria leaves the text box as it is.
            Ui.Call(Ui.Get<object>(Settings, box), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            if (criteria != null)
                Ui.Get<TextBox>(Settings, "textBoxCriteria").Text = criteria;
        }

        List<string> Split(string box, string criteria, RectangleF area = default(RectangleF))
        {
            // An empty rectangle leaves main.SplitArea unchanged.
            if (!area.IsEmpty)
                main.SplitArea = area;
            Method(box, criteria);
            // The result message is answered OK beforehand. Ui.Messages returns it, so the caller
            // can check how many letters were made.
            Ui.OnMessage(DialogResult.OK);
            Ui.Click(Settings, "roundButtonSplit");
            return Ui.Messages();
        }

        void ShowPage(int page)
        {
            // Pages are 1-based: first the first page, then page - 1 clicks on Next.
            Ui.Click(Viewer, "toolStripButtonFirst");
            for (int p = 1; p < page; p++)
                Ui.Click(Viewer, "toolStripButtonNext");
        }

        // the mouse pressed at one point of the shown page and let go at another (mm from the top left)
        void Drag(PointF from, PointF to)
        {
            Control v = Ui.Get<Control>(Viewer, "imageViewer1");
            // Millimetres become PDF points (/ 25.4 * 72). y is taken from 841.89, the A4 height
            // in points, because PDF pages count y upwards from the bottom. PageToClient then maps
            // the point to viewer pixels.
            Point[] p = new[] { from, to }.Select(mm => Point.Round(((RectangleF)Ui.Call(v, "PageToClient",
                new RectangleF(mm.X / 25.4f * 72, 841.89f - mm.Y / 25.4f * 72, 0, 0))).Location)).ToArray();
            // Down at the first point, one move, and up at the second point make a single drag.
            Ui.Call(v, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, p[0].X, p[0].Y, 0));
            Ui.Call(v, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, p[1].X, p[1].Y, 0));
            Ui.Call(v, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, p[1].X, p[1].Y, 0));
        }

        // answers the next list dialog T: its entry at index moves up by steps, then OK; gives the entries it listed
        static List<string> Answer<T>(int index, int steps)
        {
            List<string> listed = new List<string>();
            Ui.OnDialog(f =>
            {
                if (!(f is T))
                    return false;
                ListBox list = Ui.Get<ListBox>(f, "list");
                // The listed entries are kept with ' ,' tidied to ',' so they compare with plain
                // text.
                listed.AddRange(list.Items.Cast<object>().Select(o => o.ToString().Replace(" ,", ",")));
                // An index past the end selects the last entry. Each buttonUp click moves the
                // entry one place up, e.g. index 2 with 2 steps takes the third entry to the top.
                list.SelectedIndex = System.Math.Min(index, list.Items.Count - 1);
                for (int i = 0; i < steps; i++)
                    Ui.Click(f, "buttonUp");
                Ui.Click(f, "buttonOk");
                return true;
            });
            return listed;
        }

        [Fact]
        public void SplitAtAreaTextTakenFromPageThenReset()
        {
            string pdf = Six();
            Ui.Run(() =>
            {
                Start(pdf);
                // Area search is selected without criteria; the text is taken from the page below.
                Method("redCheckBoxAreaSearch", null);
                // the green area moved onto the heading and made smaller, its text taken on Bert's page
                RectangleF a = main.SplitArea;
                // Grabbing a point 5 mm inside the area and dropping it at 130,20 moves the area's
                // top left to 125,15. Dragging its bottom right corner to 185,25 then makes it 60
                // x 10 mm, the box around the heading.
                Drag(new PointF(a.X + 5, a.Y + 5), new PointF(130, 20));
                Drag(new PointF(125 + a.Width, 15 + a.Height), new PointF(185, 25));
                ShowPage(3);
                // The viewer's menu copies the area's text on the shown page, page 3, into the
                // criteria.
                Ui.Click(Viewer, "setAsSplitTextToolStripMenuItem");
                Assert.Equal("RECHNUNG", Settings.SplitCriteria);
                Ui.OnMessage(DialogResult.OK);
                Ui.Click(Settings, "roundButtonSplit");
                Assert.Equal(new[] { "1 document(s) split into 3 letters." }, Ui.Messages());
                Assert.Equal(new[] { Anna + " (2)", Bert + " (1)", Carla + " (3)" }, Shown());
                // Reset brings back the single six-page document and disables itself.
                Ui.Click(main, "roundButtonReset");
                Assert.Equal(new[] { Anna + " (6)" }, Shown());
                Assert.False(Get<Button>("roundButtonReset").Enabled);
                Assert.Empty(Ui.Messages());
            });
        }

        [Fact]
        public void MergeInChosenOrderThenPageOrderSelectAllAndDelete()
        {
            string pdf = Six();
            Ui.Run(() =>
            {
                Start(pdf);
                // Splits where the 'Seite 1 von #' search matches, before pages 1, 3 and 4.
                Split("redCheckBoxSearchPage", "Seite 1 von #");
                Ui.Click(main, "roundButtonSelect");
                Assert.Equal(3, Grid.SelectedRows.Count);
                // Moves the third letter up two places, to the top of the merge order. The merged
                // letter takes that letter's address and all six pages.
                List<string> order = Answer<Order>(2, 2);
                Ui.OnMessage(DialogResult.OK);
                Ui.Click(main, "roundButtonMerge");
                Assert.Equal(new[] { "1: Anna Alt, Altweg 1, 10115 Berlin", "2: Bert Bau, Bauweg 2, 20095 Hamburg",
                    "3: Carla Chic, Rue Neuve 3, 75001 Paris, France" }, order);
                Assert.Equal(new[] { "3 letters have been merged into one." }, Ui.Messages());
                Assert.Equal(new[] { Carla + " (6)" }, Shown());
                // duplex: each letter of the merged one begins on the front of a sheet
                Ui.Click(Settings, "checkBoxDuplex");
                SelectRows(0);
                Assert.Equal(new[] { "Seite 1 von 3", "Seite 2 von 3", "Seite 3 von 3", "", "Seite 1 von 2", "Seite 2 von 2", "Seite 1 von 1" },
                    PageLines(Viewer.Pdf));
                // Parts are listed by their loaded pages. Moving the second part ('Pages 1 - 2')
                // up puts it first, so the letter takes that part's address. The document's own
                // PDF holds the six pages without the blank.
                List<string> parts = Answer<SortGroup>(1, 1);
                Ui.Click(main, "roundButtonOrder");
                Assert.Equal(new[] { "Pages 4 - 6", "Pages 1 - 2", "Pages 3 - 3" }, parts);
                Assert.Equal(new[] { Anna + " (6)" }, Shown());
                Assert.Equal(new[] { "Seite 1 von 2", "Seite 2 von 2", "Seite 1 von 3", "Seite 2 von 3", "Seite 3 von 3", "Seite 1 von 1" },
                    PageLines(Docs()[0].VsPdf));
                Ui.OnMessage(DialogResult.OK);
                // Delete asks once for all selected letters; after OK none is left.
                Ui.Click(main, "roundButtonDelete");
                Assert.Equal(new[] { "Delete the selected letters?" }, Ui.Messages());
                Assert.Empty(Letters());
            });
        }

        [Fact]
        public void EachSplitMethodCutsWhereItsRuleSays()
        {
            string pdf = Six();
            Ui.Run(() =>
            {
                Start(pdf);
                // Every 4 pages: six pages make letters of 4 and 2 pages.
                Assert.Equal(new[] { "1 document(s) split into 2 letters." }, Split("redCheckBoxPage", "4"));
                Assert.Equal(new[] { "(1,4)", "(5,6)" }, Intervals());
                Ui.Click(main, "roundButtonReset");
                // The search split cuts before each page whose text matches, here the first pages
                // of the three invoices.
                Split("redCheckBoxSearchPage", "S?ite 1 von #");
                Assert.Equal(new[] { "(1,2)", "(3,3)", "(4,6)" }, Intervals());
                Ui.Click(main, "roundButtonReset");
                // page 5's "Rechnung" lies outside the area
                Split("redCheckBoxAreaSearch", "Rechnung", new RectangleF(125, 15, 60, 10));
                Assert.Equal(new[] { "(1,2)", "(3,3)", "(4,6)" }, Intervals());
                Ui.Click(main, "roundButtonReset");
                // The change split cuts where the text inside the area changes. Here that is the
                // customer number at 130,30, which differs between invoices but not within one.
                Split("redCheckBoxChange", null, new RectangleF(125, 28, 60, 8));
                Assert.Equal(new[] { "(1,2)", "(3,3)", "(4,6)" }, Intervals());
                Assert.Equal(new[] { Anna + " (2)", Bert + " (1)", Carla + " (3)" }, Shown());
            });
        }

        [Fact]
        public void SplitAtShownPageCutsThereInTheLoadedPages()
        {
            string pdf = Six();
            Ui.Run(() =>
            {
                Start(pdf);
                ShowPage(4);
                // Splitting at the shown page 4 cuts the loaded pages there. The first letter,
                // pages 1-3, keeps the first address although page 3 starts the second invoice.
                Ui.Click(main, "roundButtonSplitPage");
                Assert.Equal(new[] { Anna + " (3)", Carla + " (3)" }, Shown());
                Assert.Equal(new[] { "(1,3)", "(4,6)" }, Intervals());
                // merged with Carla's pages first, then split again before Anna's first page: the thumbnails' menu
                Ui.Click(main, "roundButtonSelect");
                // The second letter moves to the top of the merge, so its pages come first.
                Answer<Order>(1, 1);
                Ui.OnMessage(DialogResult.OK);
                Ui.Click(main, "roundButtonMerge");
                Assert.Equal(new[] { "(4,6)(1,3)" }, Intervals());
                // Page 4 of the merged letter is loaded page 1. The thumbnails' split cuts before
                // it, giving back two letters in the merged order.
                ShowPage(4);
                Ui.Click(Viewer, "toolStripMenuItemThumbsSplit");
                Assert.Equal(new[] { Carla + " (3)", Anna + " (3)" }, Shown());
                Assert.Equal(new[] { "(4,6)", "(1,3)" }, Intervals());
            });
        }

        [Fact]
        public void PageOrderOfLettersLoadedFromFilesAndResetLoadsThemAgain()
        {
            string a = Pdf("a.pdf", new[] { "Anna Alt", "Altweg 1", "10115 Berlin", "@22,120:Seite 1 von 1" });
            string b = Pdf("b.pdf", new[] { "Bert Bau", "Bauweg 2", "20095 Hamburg", "@22,120:Seite 1 von 2" }, new[] { "@22,120:Seite 2 von 2" });
            Ui.Run(() =>
            {
                // Answer for the DD form: entry 0, no moves, then OK. The files then load as two
                // letters, as asserted below.
                Answer<DD>(0, 0);
                Start(a, b);
                Assert.Equal(new[] { Anna + " (1)", Bert + " (2)" }, Shown());
                Ui.Click(main, "roundButtonSelect");
                // Merges in the listed order. The message that follows is taken off by the
                // Ui.Messages call below and not checked.
                Answer<Order>(0, 0);
                Ui.OnMessage(DialogResult.OK);
                Ui.Click(main, "roundButtonMerge");
                Ui.Messages();
                // The parts list gives the loaded pages in the order the files follow one another:
                // page 1 from the first file, 2 - 3 from the second. Moving the second part up
                // makes that file's address the letter's.
                List<string> parts = Answer<SortGroup>(1, 1);
                Ui.Click(main, "roundButtonOrder");
                Assert.Equal(new[] { "Pages 1 - 1", "Pages 2 - 3" }, parts);
                Assert.Equal(new[] { Bert + " (3)" }, Shown());
                Assert.Equal(new[] { "Seite 1 von 2", "Seite 2 von 2", "Seite 1 von 1" }, PageLines(Docs()[0].VsPdf));
                Ui.OnMessage(DialogResult.OK);
                // After confirmation, Reset loads the files again, undoing both the merge and the
                // new order.
                Ui.Click(main, "roundButtonReset");
                Assert.Equal(new[] { "Load the documents again? The letters made from them are discarded." }, Ui.Messages());
                Assert.Equal(new[] { Anna + " (1)", Bert + " (2)" }, Shown());
            });
        }

        [Fact]
        public void SplitsThatFindNothingSaySo()
        {
            string pdf = Six();
            Ui.Run(() =>
            {
                Start(pdf);
                // Every 6 pages on a six-page document makes no cut, so the split button stays
                // disabled.
                Method("redCheckBoxPage", "6");
                Assert.False(Ui.Get<Button>(Settings, "roundButtonSplit").Enabled);
                // No page holds 'Seite 4', so the split is refused and the document stays whole.
                Assert.Equal(new[] { "The document cannot be split this way." }, Split("redCheckBoxSearchPage", "Seite 4"));
                Assert.Equal(new[] { Anna + " (6)" }, Shown());
                // Every 2 pages gives three letters, all selected for the next split.
                Split("redCheckBoxPage", "2");
                Ui.Click(main, "roundButtonSelect");
                // Of (1,2), (3,4) and (5,6), only the first has 'Seite 2 von' on a page other than
                // its first. (5,6) has it only on page 5, where a cut makes nothing new, so two
                // letters stay whole.
                Assert.Equal(new[] { "2 document(s) could not be split this way." }, Split("redCheckBoxSearchPage", "Seite 2 von"));
                Assert.Equal(new[] { "(1,1)", "(2,2)", "(3,4)", "(5,6)" }, Intervals());
            });
        }
    }
}
