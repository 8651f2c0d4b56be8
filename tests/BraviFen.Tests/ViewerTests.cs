/*
 * UI tests of the PDF viewer and of what is printed with a letter. Each test writes PDFs with the
 * base class's Pdf helper, starts the program on one of them and drives toolbar buttons, key
 * messages, mouse events and drag-drop handlers through Ui.Click and Ui.Call. The checks read page
 * numbers, zoom modes and visual tools from the viewer, and page texts from the PDF it shows. The
 * last test merges stationery, terms and an attachment into the shown document.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tests;
using Vintasoft.Imaging.Pdf;
using Vintasoft.Imaging.Pdf.Tree;
using Vintasoft.Imaging.UI;
using Xunit;

namespace BraviFen.Tests
{
    // The viewer, and what is printed with each letter
    public class ViewerTests : App
    {
        /// <summary>
        /// Three address lines used as the first page's text; the copy test expects them back
        /// joined by CRLF.
        /// </summary>
        static readonly string[] Address = { "Max Mustermann", "Musterstr. 1", "12345 Berlin" };

        VsViewer Viewer
        {
            get { return Get<VsViewer>("vsViewer1"); }
        }

        ImageViewer Images
        {
            get { return Ui.Get<ImageViewer>(Viewer, "imageViewer1"); }
        }

        void Key(int key)
        {
            // Builds a window message for the images control carrying the key code and hands it to
            // the main form's PreFilterMessage. The form's key handling runs as for real input.
            Message m = Message.Create(Images.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
            main.PreFilterMessage(ref m);
        }

        static DragEventArgs Drop(params string[] files)
        {
            // Wraps the paths as a FileDrop data object, which is what the drag-drop handlers of
            // the settings control read.
            return new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
        }

        [Fact]
        public void ViewerPagesZoomAndMarks()
        {
            string pdf = Pdf("three.pdf", Address, new[] { "page 2" }, new[] { "page 3" });
            Ui.Run(() =>
            {
                Start(pdf);
                Assert.Equal(3, Viewer.GetPageCount());
                // Every page has a thumbnail, so the thumbnail count matches the page count.
                Assert.Equal(3, Ui.Get<ThumbnailViewer>(Viewer, "thumbnailViewer1").Images.Count);
                Ui.Click(Viewer, "toolStripButtonLast");
                Assert.Equal(3, Viewer.GetCurrentPage());
                Ui.Click(Viewer, "toolStripButtonPrev");
                Assert.Equal(2, Viewer.GetCurrentPage());
                Key(36); // Home
                Assert.Equal(1, Viewer.GetCurrentPage());
                Key(34); // Page Down
                Assert.Equal(2, Viewer.GetCurrentPage());
                ToolStripTextBox page = Ui.Get<ToolStripTextBox>(Viewer, "toolStripTextBoxPage");
                // Typing a page number does nothing until Enter is passed to the KeyPress handler.
                page.Text = "3";
                Ui.Call(Viewer, "toolStripTextBoxPage_KeyPress", page, new KeyPressEventArgs('\r'));
                Assert.Equal(3, Viewer.GetCurrentPage());
                Ui.Click(Viewer, "toolStripButtonFirst");
                Ui.Click(Viewer, "toolStripButtonActualView");
                Assert.Equal(ImageSizeMode.Normal, Images.SizeMode);
                Ui.Click(Viewer, "toolStripButtonZoomIn");
                Assert.Equal(ImageSizeMode.Zoom, Images.SizeMode);
                // Starting from the actual size of 100, one zoom step in gives 125, and one step
                // out returns to 100.
                Assert.Equal(125, Images.Zoom);
                Ui.Click(Viewer, "toolStripButtonZoomOut");
                Assert.Equal(100, Images.Zoom);
                Ui.Click(Viewer, "toolStripButtonFitWidth");
                Assert.Equal(ImageSizeMode.FitToWidth, Images.SizeMode);
                // Choosing a percentage in the combo box switches the mode back to Zoom with that
                // value.
                Ui.Get<ToolStripComboBox>(Viewer, "toolStripComboBoxZoom").SelectedItem = "50%";
                Assert.Equal(ImageSizeMode.Zoom, Images.SizeMode);
                Assert.Equal(50, Images.Zoom);
                Ui.Click(Viewer, "toolStripButtonBestFit");
                Assert.Equal(ImageSizeMode.BestFit, Images.SizeMode);
                Ui.Click(Viewer, "toolStripButtonSelection");
                Assert.Same(Ui.Get<object>(Viewer, "compositeSelectGrayTool"), Images.VisualTool);
                // the margin, the datamatrix with its frame and the address window on the first page
                PdfPage first = PdfDocumentController.GetPageAssociatedWithImage(Images.Images[0]);
                Assert.Equal(4, first.Annotations.Cast<object>().Count());
            });
        }

        [Fact]
        public void GrayPreviewFollowsColourAndTextIsCopied()
        {
            string pdf = Pdf("one.pdf", Address);
            Ui.Run(() =>
            {
                Start(pdf);
                // With colour off in the settings the viewer starts with the gray tool.
                Assert.Same(Ui.Get<object>(Viewer, "compositeGrayTool"), Images.VisualTool);
                Ui.Get<RedCheckBox>(Settings, "checkBoxColor").Checked = true;
                // Checking colour in the settings switches the viewer to the colour tool, while
                // the toolbar colour button stays unchecked.
                Assert.False(Ui.Get<ToolStripButton>(Viewer, "toolStripButtonColor").Checked);
                Assert.Same(Ui.Get<object>(Viewer, "compositeTool"), Images.VisualTool);
                Ui.Click(Viewer, "toolStripButtonColor");
                // Clicking the toolbar colour button clears the settings checkbox again, so the
                // two stay linked in both directions.
                Assert.False(Ui.Get<RedCheckBox>(Settings, "checkBoxColor").Checked);
                Ui.Click(Viewer, "toolStripButtonText");
                Ui.Click(Viewer, "toolStripButtonColor");
                // a drag over the address window, from 20 mm / 48 mm to 110 mm / 66 mm
                RectangleF window = (RectangleF)Ui.Call(Images, "PageToClient", new RectangleF(20 / 25.4f * 72, (297 - 66) / 25.4f * 72, 90 / 25.4f * 72, 18 / 25.4f * 72));
                Ui.Call(Images, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, (int)window.Left, (int)window.Top, 0));
                Ui.Call(Images, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, (int)window.Right, (int)window.Bottom, 0));
                Ui.Call(Images, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, (int)window.Right, (int)window.Bottom, 0));
                Ui.Call(Viewer, "copyTextToolStripMenuItem_Click", Viewer, EventArgs.Empty);
                Assert.Equal("Max Mustermann\r\nMusterstr. 1\r\n12345 Berlin", Clipboard.GetText());
            });
        }

        [Fact]
        public void StationeryTermsAndAttachmentsArePrintedWithTheLetter()
        {
            string pdf = Pdf("letter.pdf", Address, new[] { "second page" });
            string stationery = Pdf("stationery.pdf", new[] { "@150,10:Head 1" }, new[] { "@150,10:Head 2" });
            string terms = Pdf("terms.pdf", new[] { "@22,30:Terms" });
            string attachment = Pdf("attachment.pdf", new[] { "@22,30:Attachment" });
            // A text file given a .pdf name, which the program must refuse as stationery and as
            // attachment.
            string broken = System.IO.Path.Combine(root, "broken.pdf");
            System.IO.File.WriteAllText(broken, "no PDF");
            Ui.Run(() =>
            {
                Start(pdf);
                MainControl c = Settings;
                // a file that is no PDF is refused with a message, as stationery and as attachment
                Ui.Call(c, "textBoxSt_DragDrop", c, Drop(broken));
                Ui.Call(c, "dataGridViewAtts_DragDrop", c, Drop(broken));
                // Each refusal shows a message starting with the path and " - ", and afterwards
                // the cursor is back to default and no attachment is listed.
                Assert.Equal(2, Ui.Messages().Count(m => m.StartsWith(broken + " - ")));
                Assert.Equal(Cursors.Default, main.Cursor);
                Assert.Empty(c.GetAtts());
                Ui.Call(c, "textBoxSt_DragDrop", c, Drop(stationery));
                Ui.Get<RedCheckBox>(c, "checkBoxSta").Checked = true;
                Ui.Call(c, "textBoxAgb_DragDrop", c, Drop(terms));
                Ui.Get<RedCheckBox>(c, "checkBoxAgb").Checked = true;
                // Turning on the terms leaves the settings in duplex mode.
                Assert.True(c.Duplex);
                Ui.Call(c, "dataGridViewAtts_DragDrop", c, Drop(attachment));
                PdfDocument shown = Viewer.Pdf;
                // The stationery lies under each letter page. The terms come right after the first
                // page, an empty fourth page precedes the attachment, and the attachment is last.
                Assert.Equal(new[] { "Head 1|Max Mustermann|Musterstr. 1|12345 Berlin", "Terms", "Head 2|second page", "", "Attachment" },
                    shown.Pages.Select(p => p.TextRegion.TextContent.Replace("\r\n", "|")));
                Ui.Get<RedCheckBox>(c, "checkBoxAllPages").Checked = true;
                // With all pages checked, Pages[3], the fourth page, holds the terms instead of
                // being empty.
                Assert.Equal("Terms", Viewer.Pdf.Pages[3].TextRegion.TextContent);
            });
        }
    }
}
