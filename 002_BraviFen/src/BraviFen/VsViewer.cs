/*
 * Shows PDF pages in an image viewer with a linked thumbnail strip, a zoom and page toolbar and
 * context menus. It also builds a new A4 PDF from a source document. OpenPdf or SetPdf supplies
 * the source document. RebuildPdf composes the new document with pages from the stationary file,
 * the agb file and the attachments, saves it into Program.pdfStream and loads that stream into
 * imageViewer1. While composing, RebuildPdf fills rectsToDraw with (page, rectangle index) pairs.
 * ReloadAreas turns the pairs for the focused page into square annotations, and the thumbnail
 * painter draws them onto thumbnails. A user area is kept in millimetres in areaRect, shown as a
 * green annotation and reported back through AreaChanged when an annotation interaction ends.
 */
using Vintasoft.Imaging.ImageProcessing.Color;
using Vintasoft.Imaging.Pdf.UI.Annotations;
using Vintasoft.Imaging.UI.VisualTools;

namespace BraviFen
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    using Vintasoft.Imaging;
    using Vintasoft.Imaging.Codecs.Decoders;
    using Vintasoft.Imaging.Pdf;
    using Vintasoft.Imaging.Pdf.Drawing;
    using Vintasoft.Imaging.Pdf.Tree;
    using Vintasoft.Imaging.Pdf.Tree.Annotations;
    using Vintasoft.Imaging.Pdf.UI.Annotations;
    using Vintasoft.Imaging.UI;
    using Vintasoft.Imaging.UI.VisualTools;
    using Vintasoft.Imaging.Utils;

    /// <include file='xmldoc.xml' path='doc/*'/>
    public class VsViewer : UserControl
    {
        /// <include file='xmldoc.xml' path='doc/*'/>
        public delegate void AddressChangedDelegate(string address);

        /// <include file='xmldoc.xml' path='doc/*'/>
        public delegate void AreaChangedDelegate(RectangleF area);

        /// <include file='xmldoc.xml' path='doc/*'/>
        public delegate bool IsAreaDelegate();

        /// <include file='xmldoc.xml' path='doc/*'/>
        public delegate void PageChangedDelegate(bool canSplit);

        /// <include file='xmldoc.xml' path='doc/*'/>
        public delegate void SetTextAreaDelegate(string text);

        /// <include file='xmldoc.xml' path='doc/*'/>
        public delegate void ThumbClickedDelegate(int page);

        /// <include file='xmldoc.xml' path='doc/*'/>
        PdfDocument pdf = null;

        /// <include file='xmldoc.xml' path='doc/*'/>
        PdfDocument origPdf = null;

        /// <include file='xmldoc.xml' path='doc/*'/>
        RectangleF areaRect = RectangleF.Empty;

        /// <include file='xmldoc.xml' path='doc/*'/>
        List<KeyValuePair<int, int>> rectsToDraw = new List<KeyValuePair<int, int>>();

        /// <include file='xmldoc.xml' path='doc/*'/>
        bool rebuilding = false;
        /// <include file='xmldoc.xml' path='doc/*'/>
        public bool Rebuilding
        {
            // While true, focus changes do not raise PageChanged, and thumbnail painting returns
            // without drawing anything.
            get { return rebuilding; }
            set { rebuilding = value; }
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public PdfDocument Pdf
        {
            get { return pdf; }
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        int[] zooms = new int[] { 5, 10, 15, 20, 30, 50, 75, 100, 125, 150, 200, 250, 300, 400, 600, 800, 1000, 1200, 1500, 2000 };

        /// <include file='xmldoc.xml' path='doc/*'/>
        public VsViewer()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            toolStripTextBoxPage.TextBox.MinimumSize = new Size(36, 0); // Mono lays the page box out 0 px wide (designer: 36)
            // One shared stream at the temp path is opened here, or created if missing. Every
            // RebuildPdf call that shows its result overwrites and truncates it.
            Program.pdfStream = new FileStream(Program.GetTempPath(), FileMode.OpenOrCreate, FileAccess.ReadWrite);
            this.Cursor = Cursors.Arrow;
            // The tools start out null and are built further down. SetVisualTool must run last,
            // because its default branch calls textTool.ClearSelection.
            selectTool = new ZoomSelectionTool();
            compositeSelectGrayTool = null;
            textTool = null;
            compositeTextGrayTool = null;
            annotationTool = null;

			grayTool = new ImageViewerProcessingTool();
			compositeGrayTool = null;
			compositeTool = null;

			PanTool panTool;

            // Combo items are added in zooms order, so a combo SelectedIndex doubles as an index
            // into zooms. ZoomIn and ZoomOut also rely on zooms being in ascending order.
            foreach (int zoomFactor in zooms)
                toolStripComboBoxZoom.Items.Add(zoomFactor.ToString() + "%");

            // The context-menu entries take their icons from the matching toolbar buttons.
            toolStripMenuItemZoomIn.Image = toolStripButtonZoomIn.Image;
            toolStripMenuItemZoomOut.Image = toolStripButtonZoomOut.Image;
            bestFitToolStripMenuItem.Image = toolStripButtonBestFit.Image;
            fitWidthToolStripMenuItem.Image = toolStripButtonFitWidth.Image;
            fitHeightToolStripMenuItem.Image = toolStripButtonFitHeight.Image;
            actualViewToolStripMenuItem.Image = toolStripButtonActualView.Image;
            firstPageToolStripMenuItem.Image = toolStripButtonFirst.Image;
            previousPageToolStripMenuItem.Image = toolStripButtonPrev.Image;
            nextPageToolStripMenuItem.Image = toolStripButtonNext.Image;
            lastPageToolStripMenuItem.Image = toolStripButtonLast.Image;
            zoomToRectToolStripMenuItem.Image = toolStripButtonSelection.Image;

            // Zoom-to-rectangle only completes through this handler, once the user finishes
            // drawing the rectangle.
            selectTool.BuildingFinished += SelectTool_BuildingFinished;

            // This runs before any image is loaded, so navigation and zoom controls start
            // disabled. ParentForm is still null here, so EnableSplit is skipped.
            UpdateControls();

            // Grayscale view is produced by running a desaturate command over the rendered image.
            grayTool.ProcessingCommand = new DesaturateCommand();
			panTool = new PanTool();

			// Each mode has a plain tool and a grayscale composite that adds grayTool.
			// SetVisualTool picks between them using the color button.
			compositeSelectGrayTool = new CompositeVisualTool(selectTool, grayTool);
            textTool = new TextSelectionTool(new SolidBrush(Color.FromArgb(100, SystemColors.Highlight)));
            compositeTextGrayTool = new CompositeVisualTool(textTool, grayTool);
            // In the default mode, annotation editing is combined with panning in one composite
            // tool.
            annotationTool = new PdfAnnotationTool(true);
			compositeTool = new CompositeVisualTool(annotationTool, panTool);

            // Watching controller changes means every finished move or resize of an annotation
            // ends in ChangeArea.
            annotationTool.ActiveInteractionControllerChanged += AnnotationTool_ActiveInteractionControllerChanged;
            annotationTool.InteractionMode = PdfAnnotationInteractionMode.Edit;

            compositeGrayTool = new CompositeVisualTool(annotationTool, panTool, grayTool);


			SetVisualTool();
		}

        private void AnnotationTool_ActiveInteractionControllerChanged(
            object sender, PropertyChangedEventArgs<Vintasoft.Imaging.UI.VisualTools.UserInteraction.IInteractionController> e)
        {
            // The old controller is unhooked so a replaced controller no longer reports
            // interactions.
            if (e.OldValue != null)
            {
                e.OldValue.InteractionFinished -= NewValue_InteractionFinished;
            }
            if (e.NewValue != null)
            {
                // Removing before adding keeps a controller that becomes active again from being
                // subscribed twice, which would call ChangeArea twice.
                e.NewValue.InteractionFinished -= NewValue_InteractionFinished;
                e.NewValue.InteractionFinished += NewValue_InteractionFinished;
            }
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void NewValue_InteractionFinished(
            object sender, Vintasoft.Imaging.UI.VisualTools.UserInteraction.InteractionEventArgs e)
        {
            // Reports the green area's new geometry after the user moves or resizes it.
            ChangeArea();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        void SelectTool_BuildingFinished(object sender, EventArgs e)
        {
            // This only acts while the selection button is checked. It zooms to the drawn
            // rectangle, unchecks the button and restores the default tool, so each
            // zoom-to-rectangle is used once.
            if (toolStripButtonSelection.Checked)
            {
                imageViewer1.ZoomToRectangle(selectTool.Rectangle);
                toolStripButtonSelection.Checked = false;
                SetVisualTool();
            }
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public static string GetText(RectangleF rect, PdfDocument pdf, int page)
        {
            // The input rect is in millimetres from the top-left of the page. Each value is
            // converted to points (mm / 25.4 * 72) and the rectangle is shrunk by 1.8 pt (0.025 *
            // 72) on every edge. Example: Left 20 mm gives 56.69 + 1.8 = 58.49 pt, and Width 90 mm
            // gives 255.12 − 3.6 = 251.52 pt. ChangeOrigin then flips Y into the page's bottom-up
            // space.
            string address = "";
            RectangleF currentArea = ChangeOrigin(pdf.Pages[page].Size.Height,
                new RectangleF(rect.Left / 25.4f * 72.0f + 0.025f * 72.0f,
                            rect.Top / 25.4f * 72.0f + 0.025f * 72.0f,
                            rect.Width / 25.4f * 72.0f - 0.05f * 72.0f,
                            rect.Height / 25.4f * 72.0f - 0.05f * 72.0f));
            // page is a 0-based index into the given document.
            Vintasoft.Imaging.Text.TextRegion region = pdf.Pages[page].ExtractTextRegion(currentArea, false);
            address = region.TextContent.Trim();
            return address.Trim();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public event AddressChangedDelegate AddressChanged = null;

        /// <include file='xmldoc.xml' path='doc/*'/>
        public void SetAddress(Service.Rect rect, PdfDocument pdf)
        {
            // Text is only extracted when a handler is attached. The address always comes from
            // page 0 of the document passed in.
            if (AddressChanged != null)
            {
                string address = GetText(rect.rect, pdf, 0);
                AddressChanged(address);
            }
        }

        /// <summary>
        /// True only when origPdf was opened by OpenPdf. ClosePdf disposes origPdf only in that
        /// case, so a document handed in through SetPdf stays with its owner.
        /// </summary>
        bool fromFile = false;
        bool needsReload = false;
        /// <include file='xmldoc.xml' path='doc/*'/>
        List<KeyValuePair<int, int>> origPages = new List<KeyValuePair<int, int>>();

        /// <include file='xmldoc.xml' path='doc/*'/>
        public PdfDocument RebuildPdf(ref string stationary, ref string agb, bool allPages, string[] atts, Service.Rect[] rects, bool full, bool fitWidth, bool evenPages, bool show, int[] forceFrontPages, bool registered)
        {
            // Both lists are rebuilt on every call. origPages maps each source page index to the
            // 1-based number of the page it got in the new document. rectsToDraw holds (0-based
            // page, index into Program.service.Rects) pairs, where index 10 places the Datamatrix
            // image at Rects[1].
            origPages.Clear();
            rectsToDraw.Clear();
            // The focused page is remembered only when rects is given, and a negative index
            // becomes 0. It is restored after the new document is shown.
            int focusedIndex = 0;
            if (rects != null)
                focusedIndex = imageViewer1.FocusedIndex;
            if (focusedIndex < 0)
                focusedIndex = 0;

            PdfDocument statPdf = null;
            PdfDocument agbPdf = null;
            // A non-empty path must name an existing file. If it does not, the user is told, the
            // caller's ref string is cleared and null is returned before the current document is
            // touched.
            if (stationary.Length > 0)
            {
                if (File.Exists(stationary))
                {
                    try
                    {
                        statPdf = new PdfDocument(stationary);
                    }
                    catch (Exception exc)
                    {
                        Program.MessageBox(exc.Message, Program.messageBoxIcon.error, false, false);
                        if (statPdf != null)
                        {
                            try
                            {
                                statPdf.Dispose();
                            }
                            catch { }
                            return null;
                        }
                    }
                }
                else
                {
                    Program.MessageBox(Properties.Resources.stat + ".", Program.messageBoxIcon.error, false, false);
                    stationary = "";
                    return null;
                }
            }
            // The agb path goes through the same checks as the stationary path.
            if (agb.Length > 0)
            {
                if (File.Exists(agb))
                {
                    try
                    {
                        agbPdf = new PdfDocument(agb);
                    }
                    catch (Exception exc)
                    {
                        Program.MessageBox(exc.Message, Program.messageBoxIcon.error, false, false);
                        if (agbPdf != null)
                        {
                            try
                            {
                                agbPdf.Dispose();
                            }
                            catch { }
                            return null;
                        }
                    }
                }
                else
                {
                    Program.MessageBox(Properties.Resources.agb + ".", Program.messageBoxIcon.error, false, false);
                    agb = "";
                    return null;
                }
            }
            // The previous composed document is disposed here. A reference obtained earlier from
            // Pdf or from a previous return value can no longer be used after this point.
            if (pdf != null)
                pdf.Dispose();

            pdf = new PdfDocument();

            // p is the insert position. It equals pdf.Pages.Count before every insert in the loop,
            // so pages are always appended at the end.
            int p = 0;
            if (origPdf != null)
            {
                for (int i = 0; i < origPdf.Pages.Count; i++)
                {
                    // In evenPages mode, when the document so far has an odd page count and source
                    // page i is listed in forceFrontPages, a blank A4 page goes in first. This
                    // puts page i at an even 0-based index. Example: with 3 pages so far, the
                    // blank becomes index 3 and page i becomes index 4.
                    if (evenPages)
                    {
                        if (pdf.Pages.Count % 2 != 0)
                        {
                            foreach (int forcedFrontPage in forceFrontPages)
                            {
                                if (forcedFrontPage == i)
                                {
                                    pdf.Pages.Insert(p++, ImageSize.FromPaperKind(PaperSizeKind.A4));
                                }
                            }
                        }
                    }
                    // Every source page gets a fresh A4 page whatever its own size. Its content is
                    // drawn onto that page as a form.
                    pdf.Pages.Insert(p, ImageSize.FromPaperKind(PaperSizeKind.A4));

                    // Stationary page 0 is the background for source page 0. Stationary page 1, if
                    // present, is the background for every later page; a one-page stationary file
                    // leaves later pages with no background.
                    if (statPdf != null)
                    {
                        if (i == 0) // first page
                        {
                            using (PdfGraphics g = pdf.Pages[p].GetGraphics())
                            {
                                g.DrawPageAsForm(statPdf.Pages[0]);
                            }
                        }
                        else if (statPdf.Pages.Count > 1)
                        {
                            using (PdfGraphics g = pdf.Pages[p].GetGraphics())
                            {
                                g.DrawPageAsForm(statPdf.Pages[1]);
                            }
                        }
                    }

                    // This is drawn after the stationary form, so the source content lies on top
                    // of it.
                    using (PdfGraphics g = pdf.Pages[p].GetGraphics())
                    {
                        g.DrawPageAsForm(origPdf.Pages[i]);
                    }
                    // This is recorded straight after the insert, so the value is p + 1, the
                    // 1-based page number that GetOrigPage looks for.
                    origPages.Add(new KeyValuePair<int, int>(i, pdf.Pages.Count));
                    // The address is read from the source document, not the composed one, using
                    // rects[0].
                    if (i == 0 && rects != null)
                    {
                        SetAddress(rects[0], origPdf);
                    }
                    // The lock matches the copies taken by ReloadAreas and the thumbnail painter.
                    if (rects != null)
                    {
                        using (PdfGraphics g = pdf.Pages[p].GetGraphics())
                        {
                            // draw rectangles only on page that has non-null rects set
                            lock (rectsToDraw)
                            {
                                // Index 2 is added for every composed source page. Indexes 10 and
                                // 1 are added on every page, or in evenPages mode only at even
                                // 0-based indexes. Index 0 is added only for source page 0.
                                rectsToDraw.Add(new KeyValuePair<int, int>(p, 2));
                                if (!evenPages || (p % 2) == 0)
                                {
                                    rectsToDraw.Add(new KeyValuePair<int, int>(p, 10));
                                    rectsToDraw.Add(new KeyValuePair<int, int>(p, 1));
                                }
                                if (i == 0)
                                {
                                    rectsToDraw.Add(new KeyValuePair<int, int>(p, 0));
                                }
                            }
                            if (i == 0)
                            {
                                // When registered is set, a resource image is drawn onto the first
                                // page at fixed point coordinates.
                                if (registered)
                                    using (VintasoftImage img = VintasoftImageGdiExtensions.Create(Properties.Resources.MELVETIA_Einschreiben, false))
                                    {
                                        g.DrawImage(img, new RectangleF(58.785F, 655.9F, 200.6F, 45.1F));
                                    }
                            }
                        }
                        if (full && agbPdf != null)
                        {
                            if (rects != null)
                            {
                                rectsToDraw.Add(new KeyValuePair<int, int>(p, 2));
                            }
                        }
                    }
                    p++;
                    // add AGBs
                    if (full && agbPdf != null)
                    {
                        // In full mode each source page is followed by one agb page. Its content
                        // is drawn only when allPages is set or the page sits at 0-based index 1;
                        // otherwise it stays blank.
                        pdf.Pages.Insert(p, ImageSize.FromPaperKind(PaperSizeKind.A4));
                        if (allPages || (p == 1))
                        {
                            using (PdfGraphics g = pdf.Pages[p].GetGraphics())
                            {
                                g.DrawPageAsForm(agbPdf.Pages[0]);
                            }
                        }
                        p++;
                    }
                }
            }

            // The stationary and agb documents are disposed once their pages have been drawn as
            // forms into the new document.
            if (statPdf != null)
            {
                statPdf.Dispose();
            }
            if (agbPdf != null)
            {
                agbPdf.Dispose();
            }

            // After the loop, the page count is padded to even only if an agb path was given.
            if (evenPages && agb.Length > 0)
            {
                if (pdf.Pages.Count % 2 == 1)
                {
                    pdf.Pages.Insert(p, ImageSize.FromPaperKind(PaperSizeKind.A4));
                }
            }
            if (full)
            {
                // Attachments are appended only in full mode. In evenPages mode a blank page is
                // added first when the count is odd, so each attachment starts at an even 0-based
                // index.
                foreach (string att in atts)
                {
                    if (evenPages)
                    {
                        if (pdf.Pages.Count % 2 == 1)
                        {
                            pdf.Pages.Add(ImageSize.FromPaperKind(PaperSizeKind.A4));
                        }
                    }
                    PdfDocument attPdf = null;
                    try
                    {
                        attPdf = new PdfDocument(att);
                    }
                    catch (Exception exc)
                    {
                        // A file that fails to open is reported and skipped, and the remaining
                        // attachments are still processed.
                        Program.MessageBox(exc.Message, Program.messageBoxIcon.error, false, false);
                        continue;
                    }

                    for (int i = 0; i < attPdf.Pages.Count; i++)
                    {
                        // Attachment pages are added directly rather than drawn as forms onto new
                        // A4 pages.
                        pdf.Pages.Add(attPdf.Pages[i]);
                        // p now holds the 0-based index of the page just added, for the marker
                        // entries below.
                        p = pdf.Pages.Count - 1;
                        // add page to lists
                        if (rects != null)
                        {
                            if (rects != null)
                            {
                                lock (rectsToDraw)
                                {
                                    rectsToDraw.Add(new KeyValuePair<int, int>(p, 2));
                                    if (!evenPages || (p % 2) == 0)
                                    {
                                        rectsToDraw.Add(new KeyValuePair<int, int>(p, 10));
                                        rectsToDraw.Add(new KeyValuePair<int, int>(p, 1));
                                    }
                                }
                            }
                        }
                    }
                    if (attPdf != null)
                    {
                        attPdf.Dispose();
                    }
                }
            }
            if (show)
            {
                // While printing, the viewer keeps its current images and the new document is not
                // loaded into it.
                if (!MainForm.Printing)
                {
                    imageViewer1.Images.ClearAndDisposeItems();
                }
                if (pdf != null)
                {
                    if (pdf.Pages != null && pdf.Pages.Count > 0)
                    {
                        SetRotations(pdf);
                        // The stream is rewound, overwritten and truncated to the new length so no
                        // bytes of a longer earlier document remain. It is then rewound again for
                        // loading.
                        Program.pdfStream.Seek(0, SeekOrigin.Begin);
                        pdf.Save(Program.pdfStream);
                        Program.pdfStream.SetLength(Program.pdfStream.Position);
                        Program.pdfStream.Seek(0, SeekOrigin.Begin);
                        if (!MainForm.Printing)
                        {
                            // The viewer loads the saved bytes rather than the in-memory document.
                            // The earlier focus is restored only if the new document has that many
                            // pages.
                            imageViewer1.Images.Add(Program.pdfStream, false);
                            if (imageViewer1.Images.Count > focusedIndex)
                                imageViewer1.FocusedIndex = focusedIndex;
                        }
                    }
                }
            }
            // The returned document stays owned by this control and is disposed by the next
            // RebuildPdf or ClosePdf.
            return pdf;
        }

        internal void TogglePan()
        {
            // Toggles zoom-to-rectangle mode, the same as the selection button.
            ZoomRect();
        }

        internal int GetPageCount()
        {
            // This counts viewer images, which can differ from Pdf.Pages.Count when RebuildPdf ran
            // without show or while printing.
            return imageViewer1.Images.Count;
        }

        private static RectangleF ChangeOrigin(float pageHeight, RectangleF rect)
        {
            // Converts a rectangle whose Y is measured from the top into one measured from the
            // bottom. Example: page height 842, Y 50 and height 100 give a new Y of 842 − 50 − 100
            // = 692.
            return new RectangleF(rect.X, pageHeight - rect.Y - rect.Height, rect.Width, rect.Height);
        }

        private void UpdateControls()
        {
            // First and Prev need a page before the focused one, and Next and Last need one after
            // it. The page box is editable only when there is more than one page, and zoom
            // controls need at least one image.
            toolStripButtonFirst.Enabled = imageViewer1.FocusedIndex > 0;
            toolStripButtonPrev.Enabled = imageViewer1.FocusedIndex > 0;
            toolStripButtonLast.Enabled = imageViewer1.FocusedIndex < imageViewer1.Images.Count - 1;
            toolStripButtonNext.Enabled = imageViewer1.FocusedIndex < imageViewer1.Images.Count - 1;
            toolStripTextBoxPage.Text = (imageViewer1.FocusedIndex + 1).ToString();
            toolStripLabelPages.Enabled = imageViewer1.Images.Count > 0;
            toolStripTextBoxPage.Enabled = imageViewer1.Images.Count > 1;
            toolStripLabelPages.Text = " /  " + imageViewer1.Images.Count.ToString();
            toolStripButtonBestFit.Enabled = imageViewer1.Images.Count > 0;
            toolStripButtonFitWidth.Enabled = imageViewer1.Images.Count > 0;
            toolStripButtonFitHeight.Enabled = imageViewer1.Images.Count > 0;
            toolStripButtonActualView.Enabled = imageViewer1.Images.Count > 0;
            toolStripButtonZoomIn.Enabled = imageViewer1.Images.Count > 0;
            toolStripButtonSelection.Enabled = imageViewer1.Images.Count > 0;
            toolStripButtonZoomOut.Enabled = imageViewer1.Images.Count > 0;
            toolStripLabelZoom.Enabled = imageViewer1.Images.Count > 0;
            toolStripComboBoxZoom.Enabled = imageViewer1.Images.Count > 0;
            toolStripButtonText.Enabled = imageViewer1.Images.Count > 0;
            toolStripButtonColor.Enabled = imageViewer1.Images.Count > 0;
            // Each context-menu entry mirrors the enabled state of its toolbar button.
            toolStripMenuItemZoomIn.Enabled = toolStripButtonZoomIn.Enabled;
            toolStripMenuItemZoomOut.Enabled = toolStripButtonZoomOut.Enabled;
            bestFitToolStripMenuItem.Enabled = toolStripButtonBestFit.Enabled;
            fitWidthToolStripMenuItem.Enabled = toolStripButtonFitWidth.Enabled;
            fitHeightToolStripMenuItem.Enabled = toolStripButtonFitHeight.Enabled;
            actualViewToolStripMenuItem.Enabled = toolStripButtonActualView.Enabled;
            firstPageToolStripMenuItem.Enabled = toolStripButtonFirst.Enabled;
            previousPageToolStripMenuItem.Enabled = toolStripButtonPrev.Enabled;
            nextPageToolStripMenuItem.Enabled = toolStripButtonNext.Enabled;
            lastPageToolStripMenuItem.Enabled = toolStripButtonLast.Enabled;
            // The main form re-evaluates its split command on every state change. This is skipped
            // while the control has no parent form.
            if (ParentForm != null)
                ((MainForm)ParentForm).EnableSplit();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        internal static void SetRotations(PdfDocument pdf)
        {
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public static bool CheckA4(PdfDocument pdf)
        {
            // Returns false at the first page that is not A4, and true for a document with no
            // pages. Sizes are in points. Both sides are converted to mm (pt / 72 * 25.4) and must
            // be within 0.5 mm of 210 × 297. Example: 595 × 842 pt gives 209.9 × 297.0 mm and
            // passes; 612 × 792 pt gives 215.9 mm and fails.
            foreach (PdfPage page in pdf.Pages)
            {
                float w = page.Size.Width;
                float h = page.Size.Height;

                if (page.Rotate % 90 == 90)
                {
                    float t = h;
                    h = w;
                    w = t;
                }
                // The longer side is swapped into h, so A4 passes in either orientation.
                if (h < w)
                {
                    float t = h;
                    h = w;
                    w = t;
                }
                // the page must be in A4 (210x297 mm)
                if (Math.Abs(w / 72f * 25.4 - 210) > .5 || Math.Abs(h / 72f * 25.4 - 297) > .5)
                    return false;
            }
            return true;
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public void ClosePdf()
        {
            // Forgets the area annotation and always disposes the composed document. The source
            // document is disposed only if it was opened from a file.
            area = null;
            if (pdf != null)
                pdf.Dispose();
            pdf = null;
            if (origPdf != null)
                if (fromFile)
                {
                    origPdf.Dispose();
                    origPdf = null;
                }
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public void Clear()
        {
            // Empties the viewer and the thumbnail cache so overlays are painted afresh for the
            // next document. The documents themselves stay open.
            imageViewer1.Images.ClearAndDisposeItems();
            ClearCachedImages();
            UpdateControls();
            area = null;
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public void SetPdf(PdfDocument pdf, bool remove = true)
        {
            // With remove set, the current documents are closed first and any exception from that
            // is ignored. The given document becomes the source and is never disposed by ClosePdf.
            if (remove)
            {
                try
                {
                    ClosePdf();
                }
                catch { }
            }
            this.origPdf = pdf;
            fromFile = false;
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public int OpenPdf(string path)
        {
            // Returns the source page count, or 0 when the document could not be loaded.
            int pages = 0;
            try
            {
                ClosePdf();
            }
            catch { }
            if (path.Length == 0 || !File.Exists(path))
            {
                // An empty or missing path minimizes the parent form, shows the error and asks the
                // application to exit.
                ParentForm.WindowState = FormWindowState.Minimized;
                Application.DoEvents();
                Program.MessageBox(Properties.Resources.open + " " + path, Program.messageBoxIcon.error, false, false);
                Application.Exit();
            }
            try
            {
                origPdf = new PdfDocument(path);
                pages = origPdf.Pages.Count;
            }
            catch (Exception exc)
            {
                // On a load error the message is shown and 0 is returned.
                Program.MessageBox(exc.Message, Program.messageBoxIcon.error, false, false);
            }
            fromFile = true;
            return pages;
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public void PageFirst()
        {
            imageViewer1.FocusedIndex = 0;
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripButtonFirst_Click(object sender, EventArgs e)
        {
            PageFirst();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public void PageLast()
        {
            imageViewer1.FocusedIndex = imageViewer1.Images.Count - 1;
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripButtonLast_Click(object sender, EventArgs e)
        {
            PageLast();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void imageViewer1_FocusedIndexChanged(object sender, Vintasoft.Imaging.UI.FocusedIndexChangedEventArgs e)
        {
            // On every focus change the toolbar state, the owner notification and the page
            // annotations are refreshed. canSplit is true for every page except the first.
            UpdateControls();
            if (!rebuilding)
                PageChanged(e.FocusedIndex > 0);
            // ReloadAreas rebuilds only the focused page, so it has to run again each time the
            // focus moves.
            ReloadAreas();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripButtonPrev_Click(object sender, EventArgs e)
        {
            PagePrev();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        internal void PagePrev()
        {
            // Stays on the first page rather than moving below index 0.
            if (imageViewer1.FocusedIndex > 0)
                imageViewer1.FocusedIndex--;
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        internal void PageNext()
        {
            // Stays on the last page rather than moving past it.
            if (imageViewer1.FocusedIndex < imageViewer1.Images.Count - 1)
                imageViewer1.FocusedIndex++;
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripButtonNext_Click(object sender, EventArgs e)
        {
            PageNext();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripButtonZoomIn_Click(object sender, EventArgs e)
        {
            ZoomIn();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public void ZoomIn()
        {
            // Steps to the next preset above the current zoom plus 10 %. Example: 100 gives 110,
            // and the first preset above it is 125. 1900 gives 2090, which is capped at 2000.
            // Integer math truncates, so 5 gives 5 and the next preset above it is 10.
            int zoomFactor = imageViewer1.Zoom * 110 / 100;
            if (zoomFactor >= zooms[zooms.Length - 1])
            {
                zoomFactor = zooms[zooms.Length - 1];
            }
            else
            {

                for (int i = 0; i < zooms.Length; i++)
                    if (zooms[i] > zoomFactor)
                    {
                        zoomFactor = zooms[i];
                        break;
                    }
            }
            // Switches to explicit zoom, which leaves any fit mode. HandleZoom(0) unchecks all the
            // fit buttons.
            imageViewer1.SizeMode = ImageSizeMode.Zoom;
            imageViewer1.Zoom = zoomFactor;
            HandleZoom(0);
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public void ZoomOut()
        {
            // Steps to the largest preset below the current zoom minus 10 %. Example: 100 gives
            // 90, which becomes 75. 10 gives 9, which becomes 5. Anything at or below 5 stays at
            // 5.
            int zoomFactor = imageViewer1.Zoom * 90 / 100;
            if (zoomFactor <= zooms[0])
            {
                zoomFactor = zooms[0];
            }
            else
            {
                for (int i = zooms.Length - 1; i >= 0; i--)
                    if (zooms[i] < zoomFactor)
                    {
                        zoomFactor = zooms[i];
                        break;
                    }
            }
            imageViewer1.SizeMode = ImageSizeMode.Zoom;
            imageViewer1.Zoom = zoomFactor;
            HandleZoom(0);
        }

        private void toolStripComboBoxZoom_SelectedIndexChanged(object sender, EventArgs e)
        {
            imageViewer1.SizeMode = ImageSizeMode.Zoom;
            // This relies on the combo items matching zooms by index.
            imageViewer1.Zoom = zooms[toolStripComboBoxZoom.SelectedIndex];
            HandleZoom(0);
        }

        private void HandleZoom(int zoom)
        {
            // Codes are 0 for explicit zoom (nothing checked), 1 best fit, 2 fit width, 3 fit
            // height and 4 actual size. For codes 1 to 4, exactly one fit button ends up checked.
            toolStripButtonBestFit.Checked = zoom == 1;
            toolStripButtonFitWidth.Checked = zoom == 2;
            toolStripButtonFitHeight.Checked = zoom == 3;
            toolStripButtonActualView.Checked = zoom == 4;
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripButtonZoomOut_Click(object sender, EventArgs e)
        {
            ZoomOut();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripButtonBestFit_Click(object sender, EventArgs e)
        {
            BestFit();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public void BestFit()
        {
            imageViewer1.SizeMode = ImageSizeMode.BestFit;
            HandleZoom(1);
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public void SetVisualTool()
        {
            // Selection mode takes priority over text mode, and text mode over the default
            // annotation-and-pan tool. A checked color button wraps whichever tool is chosen with
            // the grayscale tool.
            if (toolStripButtonSelection.Checked)
                imageViewer1.VisualTool = toolStripButtonColor.Checked ? compositeSelectGrayTool : selectTool;
            else if (toolStripButtonText.Checked)
            {
                if (toolStripButtonColor.Checked)
                    imageViewer1.VisualTool = compositeTextGrayTool;
                else
                    imageViewer1.VisualTool = textTool;
            }
            else
            {
                if (toolStripButtonColor.Checked)
                    imageViewer1.VisualTool = compositeGrayTool;
                else
                    imageViewer1.VisualTool = compositeTool;

                // Outside text mode, any leftover text selection is cleared.
                textTool.ClearSelection();
            }
            // Thumbnails are repainted so they follow the current mode.
            thumbnailViewer1.InvalidateViewer();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripButtonSelection_Click(object sender, EventArgs e)
        {
            ZoomRect();
        }

        private void ZoomRect()
        {
            // Turning selection on unchecks every fit button, because the coming zoom-to-rectangle
            // replaces the fit mode.
            toolStripButtonSelection.Checked = !toolStripButtonSelection.Checked;
            if (toolStripButtonSelection.Checked)
            {
                toolStripButtonBestFit.Checked = false;
                toolStripButtonFitWidth.Checked = false;
                toolStripButtonFitHeight.Checked = false;
                toolStripButtonActualView.Checked = false;
            }
            SetVisualTool();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripTextBoxPage_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters (code at or below space) and digits pass through; every other
            // character is swallowed.
            if (e.KeyChar <= ' ' || (e.KeyChar >= '0' && e.KeyChar <= '9'))
            {
            }
            else
            {
                e.Handled = true;
            }

            // Enter applies the typed page number.
            if (e.KeyChar == '\n' || e.KeyChar == '\r')
            {
                // A result of 0 means the text did not parse or there are no pages, so nothing
                // moves.
                int n = AdjustPage();
                if (n > 0)
                    GotoPage(n);
            }
        }

        private void GotoPage(int n)
        {
            // n is 1-based. Focus then moves to the viewer, away from the page box.
            imageViewer1.FocusedIndex = n - 1;
            imageViewer1.Focus();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripTextBoxPage_Leave(object sender, EventArgs e)
        {
            int n = AdjustPage();
            if (n > 0)
                GotoPage(n);
        }

        private int AdjustPage()
        {
            int n = 0;
            // Clamps a parsed number into the range 1 to page count. Example: with 5 pages, "9"
            // gives 5 and "0" gives 1. With no pages the result ends at 0, and text that does not
            // parse returns 0.
            if (int.TryParse(toolStripTextBoxPage.Text, out n))
            {
                if (n < 1)
                    n = 1;

                if (n > imageViewer1.Images.Count)
                    n = imageViewer1.Images.Count;
            }
            return n;
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void imageViewer1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Right clicks open the view menu at the cursor.
                contextMenuStripView.Show(Cursor.Position);
            }
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripButtonText_Click(object sender, EventArgs e)
        {
            // CheckedChanged follows from this toggle and adds or removes the green area.
            toolStripButtonText.Checked = !toolStripButtonText.Checked;
            SetVisualTool();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripButtonFitWidth_Click(object sender, EventArgs e)
        {
            FitWidth();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        internal void FitWidth()
        {
            imageViewer1.SizeMode = ImageSizeMode.FitToWidth;
            HandleZoom(2);
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        internal void FitHeight()
        {
            imageViewer1.SizeMode = ImageSizeMode.FitToHeight;
            HandleZoom(3);
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripButtonFitHeight_Click(object sender, EventArgs e)
        {
            FitHeight();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void fitWidthToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FitWidth();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void fitHeightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FitHeight();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        internal void ActualView()
        {
            imageViewer1.SizeMode = ImageSizeMode.Normal;
            HandleZoom(4);
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripButtonActualView_Click(object sender, EventArgs e)
        {
            ActualView();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void actualViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ActualView();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void bestFitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BestFit();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripMenuItemZoomIn_Click(object sender, EventArgs e)
        {
            ZoomIn();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void zoomToRectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ZoomRect();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripMenuItemZoomOut_Click(object sender, EventArgs e)
        {
            ZoomOut();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public event ThumbClickedDelegate ThumbClicked;

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void thumbnailViewer1_MouseClick(object sender, MouseEventArgs e)
        {
            // Only right clicks raise ThumbClicked, and they pass the 1-based page number.
            if (ThumbClicked != null)
                if (e.Button == MouseButtons.Right)
                {
                    ThumbClicked(thumbnailViewer1.FocusedIndex + 1);
                }
        }

        internal int GetCurrentPage()
        {
            // Converts the 0-based focus into a 1-based page number.
            return imageViewer1.FocusedIndex + 1;
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void ReloadAreas()
        {
            // Rebuilds every annotation on the focused page from areaRect and rectsToDraw. Nothing
            // happens when no page is focused.
            int index = imageViewer1.FocusedIndex;
            if (index < 0) return;

            PdfPage page = PdfDocumentController.GetPageAssociatedWithImage(imageViewer1.Images[index]);
            // All existing annotations on the page are removed before the overlays are added
            // again.
            if (page.Annotations != null)
                page.Annotations.Clear();

            // In text mode the page is left with no annotations at all.
            if (toolStripButtonText.Checked) return;

            if (page.Annotations == null)
                page.Annotations = new PdfAnnotationList(page.Document);

            // Each call replaces area with a new square, even when areaRect is empty and nothing
            // gets added to the page.
            area = new PdfSquareAnnotation(page);
            if (!areaRect.IsEmpty)
            {
                // areaRect is in mm from the top. X and the size become points, and Y is flipped
                // to bottom-up. Example: page height 842 with Top 30 mm and Height 20 mm gives
                // Bottom 50 mm = 141.73 pt, so Y = 700.27.
                RectangleF rect = new RectangleF(
                        areaRect.X / 25.4f * 72.0f,
                        page.Size.Height - areaRect.Bottom / 25.4f * 72.0f,
                        areaRect.Width / 25.4f * 72.0f,
                        areaRect.Height / 25.4f * 72.0f);
                area.Rectangle = rect;
                area.Color = Color.Green;
                area.BorderWidth = 2f;
                area.InteriorColor = Color.Transparent;
                area.Opacity = 1.0f;
                // The name "green" lets toolStripButtonText_CheckedChanged find this annotation
                // and remove it.
                area.Name = "green";
                page.Annotations.Add(area);
            }

            // The list is copied under the lock and iterated outside it, so RebuildPdf can keep
            // adding entries meanwhile.
            List<KeyValuePair<int, int>> temp = new List<KeyValuePair<int, int>>();
            lock (rectsToDraw)
            {
                temp.AddRange(rectsToDraw);
            }
            foreach (KeyValuePair<int, int> toDraw in temp)
            {
                if (toDraw.Key == index)
                {
                    // Index 10 draws the Datamatrix resource as the annotation's appearance,
                    // inside the rectangle of Rects[1].
                    if (toDraw.Value == 10)
                    {
                        Service.Rect r = Program.service.Rects[1];
                        PdfSquareAnnotation square = new PdfSquareAnnotation(page);
                        // Rects are in mm from the top-left and get the same point conversion and
                        // Y flip as areaRect.
                        RectangleF rect = new RectangleF(
                            r.rect.X * 72.0f / 25.4f,
                            page.Size.Height - (r.rect.Y + r.rect.Height) * 72.0f / 25.4f,
                            r.rect.Width * 72.0f / 25.4f,
                            r.rect.Height * 72.0f / 25.4f);
                        square.Rectangle = rect;
                        square.Color = r.pen.Color;
                        square.BorderWidth = 1.5f;
                        square.InteriorColor = Color.Transparent;
                        square.Opacity = 1.0f;
                        // While the color button is checked, this square is made fully
                        // transparent.
                        if (toolStripButtonColor.Checked)
                            square.Opacity = 0f;
                        square.Flags = PdfAnnotationFlags.NoView | PdfAnnotationFlags.Locked;
                        // set graphics of annotation
                        using (PdfGraphics g = square.CreateNormalAppearanceGraphics())
                        {
                            using (MemoryStream m = new MemoryStream())
                            {
                                // The bitmap resource is passed through a PNG memory stream to
                                // obtain a VintasoftImage that PdfGraphics can draw.
                                Properties.Resources.Datamatrix.Save(m, System.Drawing.Imaging.ImageFormat.Png);
                                m.Seek(0, SeekOrigin.Begin);
                                using (VintasoftImage code = new VintasoftImage(m, false))
                                {
                                    // The image covers slightly more than the square: from −1 to
                                    // width + 1 horizontally and from −1 to height vertically.
                                    g.DrawImage(code, new RectangleF(-1, -1, square.Rectangle.Width + 2f, square.Rectangle.Height + 1f));
                                }
                            }
                        }
                        // add new annotation
                        page.Annotations.Add(square);
                    }
                    else
                    {
                        // Every other index outlines Rects[index] in its pen color with a 1 pt
                        // border.
                        Service.Rect r = Program.service.Rects[toDraw.Value];
                        PdfSquareAnnotation square = new PdfSquareAnnotation(page);
                        RectangleF rect = new RectangleF(
                            r.rect.X * 72.0f / 25.4f,
                            page.Size.Height - (r.rect.Y + r.rect.Height) * 72.0f / 25.4f,
                            r.rect.Width * 72.0f / 25.4f,
                            r.rect.Height * 72.0f / 25.4f);
                        square.Rectangle = rect;
                        square.Color = r.pen.Color;
                        square.BorderWidth = 1.0f;
                        square.InteriorColor = Color.Transparent;
                        square.Opacity = 1.0f;
                        square.Flags = PdfAnnotationFlags.NoView | PdfAnnotationFlags.Locked;
                        // add new annotation
                        page.Annotations.Add(square);
                    }
                }
            }
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        internal void CloseTextSelection()
        {
            // Unchecking raises CheckedChanged, which restores the areas.
            toolStripButtonText.Checked = false;
            SetVisualTool();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        internal void AddArea(RectangleF rect)
        {
            // The rectangle is stored before the early returns, so it still appears at the next
            // ReloadAreas if no page is focused yet.
            areaRect = rect;
            if (annotationTool == null) return;
            textTool.ClearSelection();
            SetVisualTool();
            if (annotationTool.FocusedPage == null) return;
            ReloadAreas();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        internal void SetColor(bool color)
        {
            // A checked button means grayscale, so a true color argument unchecks it. The
            // CheckedChanged handler then swaps the tools and rebuilds the annotations.
            toolStripButtonColor.Checked = !color;
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        internal void RemoveArea()
        {
            // Clears the stored rectangle. If the green annotation is still on its page, it is
            // removed and the viewer repaints.
            areaRect = RectangleF.Empty;
            if (area != null)
                if (area.Page != null)
                    if (area.Page.Annotations != null)
                    {
                        PdfPage page = area.Page;
                        if (page.Annotations.Contains(area))
                        {
                            page.Annotations.Remove(area);
                            annotationTool.InvalidateAnnotations(area.Page.Annotations);
                            imageViewer1.Refresh();
                        }
                    }
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public event IsAreaDelegate IsArea;

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void contextMenuStripView_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // No menu is shown while the viewer is empty.
            if (imageViewer1.Images == null || imageViewer1.Images.Count == 0)
            {
                e.Cancel = true;
                return;
            }
            // reposition to point
            Point position = imageViewer1.PointToClient(Cursor.Position);
            // The cursor is mapped to image pixels, then to mm on a 210 × 297 page with Y measured
            // from the bottom, matching the annotation's PDF space. Example: on a 2480 × 3508 px
            // image, pixel (1240, 877) gives (105, 222.75) mm.
            PointF pdfPos = imageViewer1.PointToImageF(position);
            
            Size ms = new Size(imageViewer1.Images[imageViewer1.FocusedIndex].Width, imageViewer1.Images[imageViewer1.FocusedIndex].Height);
            PointF mousePos = new PointF(pdfPos.X * 210f / ms.Width, (ms.Height - pdfPos.Y) * 297f / ms.Height);

            if (IsArea != null)
            {
                // The split-text item is shown only when the owner reports an area and the click
                // lies inside the green rectangle. The rectangle is scaled from points to mm by
                // page size.
                bool isArea = IsArea() && area != null;
                if (isArea)
                {
                    RectangleF pageRect = new RectangleF(
                        area.Rectangle.X * 210f / area.Page.Size.Width, area.Rectangle.Y * 297f / area.Page.Size.Height,
                        area.Rectangle.Width * 210f / area.Page.Size.Width, area.Rectangle.Height * 297f / area.Page.Size.Height);
                    if (!pageRect.Contains(mousePos))
                        isArea = false;
                }
                setAsSplitTextToolStripMenuItem.Visible = isArea;
            }
            // Text mode always hides the split-text item.
            if (toolStripButtonText.Checked)
            {
                setAsSplitTextToolStripMenuItem.Visible = false;
            }
            // Copy is enabled only when a text tool is active and its selection is not empty.
            copyTextToolStripMenuItem.Enabled = (imageViewer1.VisualTool == textTool || imageViewer1.VisualTool == compositeTextGrayTool)
                && textTool.SelectedRegion != null && !textTool.SelectedRegion.IsEmpty;
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public event SetTextAreaDelegate SetTextArea;

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void setAsSplitTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string address = "";
            // area.Rectangle is already in bottom-up points, so it goes to extraction unchanged.
            // The text comes from the composed document's page at the focused index.
            Vintasoft.Imaging.Text.TextRegion region = pdf.Pages[imageViewer1.FocusedIndex].ExtractTextRegion(area.Rectangle, false);
            address = region.TextContent.Trim();
            if (SetTextArea != null)
                SetTextArea(address.Trim());
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public event AreaChangedDelegate AreaChanged;

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void ChangeArea()
        {
            // Converts the annotation rectangle from points back to mm, with Y measured from the
            // top of a 297 mm page, and reports it. Zero or negative sizes are ignored. Example: Y
            // 700 pt and Height 56.69 pt give a height of 20 mm and y = 297 − 20 − 246.94 = 30.06
            // mm.
            if (AreaChanged != null && area != null)
            {
                float x = area.Rectangle.X * 25.4f / 72.0f;
                float width = area.Rectangle.Width * 25.4f / 72.0f;
                float height = area.Rectangle.Height * 25.4f / 72.0f;
                float y = 297.0f - height - (area.Rectangle.Y * 25.4f / 72.0f);
                if (width > 0 && height > 0)
                {
                    areaRect = new RectangleF(x, y, width, height);
                    AreaChanged(areaRect);
                }
            }
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        public event PageChangedDelegate PageChanged;

        /// <include file='xmldoc.xml' path='doc/*'/>
        public PdfDocument GetOrigPdf()
        {
            return origPdf;
        }

        /// <summary>
        /// Takes a 1-based page number of the composed document and returns the 0-based source page
        /// placed there. Pages with no source page, such as blanks, agb pages and attachments, give
        /// 0.
        /// </summary>
        public int GetOrigPage(int p)
        {
            int ret = 0;
            foreach (KeyValuePair<int, int> it in origPages)
            {
                if (it.Value == p)
                {
                    ret = it.Key;
                    break;
                }
            }
            return ret;
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        internal byte[] GetContent(bool duplex)
        {
            byte[] buffer = null;
            // In duplex mode an odd page count is padded with a blank A4 page. This changes Pdf
            // itself, not just the returned bytes.
            if (duplex)
            {
                if (pdf.Pages.Count % 2 == 1)
                {
                    pdf.Pages.Add(ImageSize.FromPaperKind(PaperSizeKind.A4));
                }
            }
            using (MemoryStream ms = new MemoryStream())
            {
                // The whole document is serialized through a memory stream and copied into a new
                // array.
                pdf.Save(ms);
                ms.Seek(0, SeekOrigin.Begin);
                buffer = new byte[ms.Length];
                ms.Read(buffer, 0, (int)ms.Length);
            }
            return buffer;
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripMenuItemThumbsSplit_Click(object sender, EventArgs e)
        {
            // Sends the same notification as a right click on a thumbnail.
            ThumbClicked(thumbnailViewer1.FocusedIndex + 1);
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void contextMenuStripThumbs_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (thumbnailViewer1.Images == null || thumbnailViewer1.Images.Count == 0)
            {
                e.Cancel = true;
                return;
            }
            // Splitting is offered for every page except the first, and only when the main form
            // allows it.
            toolStripMenuItemThumbsSplit.Enabled = thumbnailViewer1.FocusedIndex > 0 && ((MainForm)ParentForm).IsSplitEnabled();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void thumbnailViewer1_ThumbnailPainting(object sender, Vintasoft.Imaging.UI.ThumbnailPaintEventArgs e)
        {
            if (rebuilding) return;

            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            // Each thumbnail image is processed once. Images still rendering or already in
            // thumbnailImages skip desaturation and overlays, so neither is applied twice;
            // ClearCachedImages resets this.
            if (!(e.ThumbnailImage.IsProcessing || thumbnailImages.Contains(e.ThumbnailImage)))
            {
                if (toolStripButtonColor.Checked)
                {
                    DesaturateCommand c = new DesaturateCommand();
                    // Desaturation changes the thumbnail image in place.
                    c.ExecuteInPlace(e.ThumbnailImage);
                }
                List<KeyValuePair<int, int>> temp = new List<KeyValuePair<int, int>>();
                lock (rectsToDraw)
                {
                    temp.AddRange(rectsToDraw);
                }
                // Graphics are opened only when at least one overlay targets this thumbnail.
                bool draw = false;
                foreach (KeyValuePair<int, int> toDraw in temp)
                {
                    if (toDraw.Key == e.ThumbnailIndex)
                    {
                        draw = true;
                        break;
                    }
                }
                if (draw)
                {
                    Graphics g = e.ThumbnailImage.OpenGraphics();
                    foreach (KeyValuePair<int, int> toDraw in temp)
                    {
                        if (toDraw.Key == e.ThumbnailIndex)
                        {
                            if (toDraw.Value == 10)
                            {
                                // The Datamatrix bitmap is drawn at Rects[1], scaled from mm to
                                // thumbnail pixels.
                                g.DrawImage(Properties.Resources.Datamatrix, DocToImageF(Program.service.Rects[1].rect, e.ThumbnailImage.Width, e.ThumbnailImage.Height));
                            }
                            else
                            {
                                Service.Rect r = Program.service.Rects[toDraw.Value];
                                using (System.Drawing.Pen pen = new Pen(r.pen.Color))
                                {
                                    g.DrawRectangle(pen, DocToImage(r.rect, e.ThumbnailImage.Width, e.ThumbnailImage.Height));
                                }
                            }
                        }
                    }
                    e.ThumbnailImage.CloseGraphics();
                }
                // The image is recorded even when nothing was drawn, so the check above runs once
                // per image.
                thumbnailImages.Add(e.ThumbnailImage);
            }
            e.ThumbnailImage.Draw(e.Graphics, new Rectangle(0, 0, e.ThumbnailImage.Width, e.ThumbnailImage.Height));
            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                // The caption, made of the prefix and the 1-based page number, is centred in the
                // strip below the image.
                e.Graphics.DrawString(thumbnailViewer1.ThumbnailAutoToolTipPrefix + " " + (e.ThumbnailIndex + 1).ToString(), this.Font,
                    Brushes.Black, new RectangleF(0, e.ThumbnailImage.Height, e.ThumbnailImage.Width, e.ThumbnailRect.Height - e.ThumbnailImage.Height), sf);
            }
            // Handled stops the viewer's own thumbnail painting.
            e.Handled = true;
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void copyTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ((imageViewer1.VisualTool == textTool || imageViewer1.VisualTool == compositeTextGrayTool)
                && textTool.SelectedRegion != null && !textTool.SelectedRegion.IsEmpty)
            {
                textTool.CopyAction.Execute();
            }
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        private void toolStripButtonColor_Click(object sender, EventArgs e)
        {
            // Toggling Checked raises CheckedChanged, which swaps tools and rebuilds annotations
            // before the image is re-rendered. The main form is then told whether color is on.
            toolStripButtonColor.Checked = !toolStripButtonColor.Checked;
            imageViewer1.ReloadImage();
            if (ParentForm != null)
                ((MainForm)ParentForm).SetControlColor(!toolStripButtonColor.Checked);
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        internal void ClearCachedImages()
        {
            // Forgetting the processed images makes the next paint desaturate them and draw
            // overlays again.
            thumbnailImages.Clear();
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        HashSet<VintasoftImage> thumbnailImages = new HashSet<VintasoftImage>();

        /// <include file='xmldoc.xml' path='doc/*'/>
        System.ComponentModel.IContainer components = null;

        /// <include file='xmldoc.xml' path='doc/*'/>
        Rectangle DocToImage(RectangleF rect, float imgw, float imgh)
        {
            // Scales mm on a 210 × 297 page to pixels, rounding to the nearest pixel. Example: on
            // a 120 px wide thumbnail fx = 0.571, so X 20 mm gives 11.43 + 0.5, which truncates to
            // 11.
            float fx = imgw / 210.0f;
            float fy = imgh / 297.0f;
            return new Rectangle((int)(rect.X * fx + .5f), (int)(rect.Y * fy + .5f), (int)(rect.Width * fx + .5f), (int)(rect.Height * fy + .5f));
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        RectangleF DocToImageF(RectangleF rect, float imgw, float imgh)
        {
            // Unrounded variant of DocToImage, used where DrawImage takes float bounds.
            float fx = imgw / 210.0f;
            float fy = imgh / 297.0f;
            return new RectangleF(rect.X * fx, rect.Y * fy, rect.Width * fx, rect.Height * fy);
        }

        /// <summary>
        /// These tools are built in the constructor. Each composite pairs a base tool with grayTool
        /// for grayscale mode.
        /// </summary>
        private ZoomSelectionTool selectTool;
        private CompositeVisualTool compositeSelectGrayTool = null;
        private TextSelectionTool textTool = null;
        private CompositeVisualTool compositeTextGrayTool = null;
        private PdfAnnotationTool annotationTool = null;
		private ImageViewerProcessingTool grayTool;
		private CompositeVisualTool compositeGrayTool;
		private CompositeVisualTool compositeTool;
        /// <summary>
        /// The current green area annotation. Each ReloadAreas replaces it, ClosePdf and Clear
        /// reset it, and ChangeArea and the view menu read it.
        /// </summary>
        private PdfSquareAnnotation area = null;
        private void toolStripButtonColor_CheckedChanged(object sender, EventArgs e)
        {
            SetVisualTool();
            ReloadAreas();
        }

        private void imageViewer1_KeyUp(object sender, KeyEventArgs e)
        {
            // Ctrl+C copies the selected text only when a text tool is active and its selection is
            // not empty.
            if (e.KeyCode == Keys.C && e.Modifiers == Keys.Control)
            {
                if ((imageViewer1.VisualTool == textTool || imageViewer1.VisualTool == compositeTextGrayTool)
                    && textTool.SelectedRegion != null && !textTool.SelectedRegion.IsEmpty)
                {
                    Clipboard.SetText(textTool.SelectedRegion.ToString());
                }
            }
        }

        private void toolStripButtonText_CheckedChanged(object sender, EventArgs e)
        {
            if (toolStripButtonText.Checked)
            {
                // Entering text mode removes the green area from the focused page and clears any
                // earlier selection.
                int page = imageViewer1.FocusedIndex;
                if (page >= 0)
                {
                    PdfPage pdfPage = PdfDocumentController.GetPageAssociatedWithImage(imageViewer1.Images[page]);
                    foreach (PdfAnnotation annot in pdfPage.Annotations)
                    {
                        if (annot.Name == "green")
                        {
                            pdfPage.Annotations.Remove(annot);
                            // The loop stops right after the removal, before the changed
                            // collection is enumerated again.
                            break;
                        }
                    }
                }
                textTool.ClearSelection();
            }
            else
            {
                // Leaving text mode rebuilds all annotations on the focused page.
                ReloadAreas();
            }
        }

        /// <include file='xmldoc.xml' path='doc/*'/>
        protected override void Dispose(bool disposing)
        {
            // The designer container owns both context menus and is disposed with the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Vintasoft.Imaging.Utils.WinFormsSystemClipboard winFormsSystemClipboard1 = new Vintasoft.Imaging.Utils.WinFormsSystemClipboard();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VsViewer));
            Vintasoft.Imaging.Codecs.Decoders.RenderingSettings imageRenderingSettings1 = new Vintasoft.Imaging.Codecs.Decoders.RenderingSettings();
            Vintasoft.Imaging.UI.ThumbnailAppearance thumbnailAppearance1 = new Vintasoft.Imaging.UI.ThumbnailAppearance();
            Vintasoft.Imaging.UI.ThumbnailAppearance thumbnailAppearance2 = new Vintasoft.Imaging.UI.ThumbnailAppearance();
            Vintasoft.Imaging.UI.ThumbnailAppearance thumbnailAppearance3 = new Vintasoft.Imaging.UI.ThumbnailAppearance();
            Vintasoft.Imaging.UI.ThumbnailAppearance thumbnailAppearance4 = new Vintasoft.Imaging.UI.ThumbnailAppearance();
            Vintasoft.Imaging.UI.ThumbnailAppearance thumbnailAppearance5 = new Vintasoft.Imaging.UI.ThumbnailAppearance();
            Vintasoft.Imaging.UI.ThumbnailCaption thumbnailCaption1 = new Vintasoft.Imaging.UI.ThumbnailCaption();
            this.imageViewer1 = new Vintasoft.Imaging.UI.ImageViewer();
            this.thumbnailViewer1 = new Vintasoft.Imaging.UI.ThumbnailViewer();
            this.contextMenuStripThumbs = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemThumbsSplit = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.zoomToRectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoomIn = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoomOut = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.bestFitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fitWidthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fitHeightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actualViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.firstPageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.previousPageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextPageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lastPageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCopy = new System.Windows.Forms.ToolStripSeparator();
            this.setAsSplitTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripView = new BraviFen.MyToolStrip();
            this.toolStripButtonSelection = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonZoomIn = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoomOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabelZoom = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxZoom = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripButtonBestFit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFitWidth = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFitHeight = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonActualView = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonFirst = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPrev = new System.Windows.Forms.ToolStripButton();
            this.toolStripTextBoxPage = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripButtonColor = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabelPages = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButtonNext = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLast = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonText = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuStripThumbs.SuspendLayout();
            this.contextMenuStripView.SuspendLayout();
            this.toolStripView.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageViewer1
            // 
            this.imageViewer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.imageViewer1.Clipboard = winFormsSystemClipboard1;
            this.imageViewer1.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.imageViewer1, "imageViewer1");
            this.imageViewer1.FastScrollingCursor = System.Windows.Forms.Cursors.SizeAll;
            this.imageViewer1.FastScrollingInterval = 10;
            this.imageViewer1.FastScrollingMinDistance = 5F;
            this.imageViewer1.FastScrollingMouseButton = System.Windows.Forms.MouseButtons.Middle;
            this.imageViewer1.FastScrollingScale = 0.5F;
            this.imageViewer1.ImageRenderingSettings = imageRenderingSettings1;
            this.imageViewer1.ImageRotationAngle = 0;
            this.imageViewer1.Name = "imageViewer1";
            this.imageViewer1.RendererCacheSize = 128F;
            this.imageViewer1.RenderOnlyVisibleImages = false;
            this.imageViewer1.VectorRenderingQualityFactor = 2F;
            this.imageViewer1.ViewerBufferSize = 60F;
            this.imageViewer1.FocusedIndexChanged += new System.EventHandler<Vintasoft.Imaging.UI.FocusedIndexChangedEventArgs>(this.imageViewer1_FocusedIndexChanged);
            this.imageViewer1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.imageViewer1_KeyUp);
            this.imageViewer1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.imageViewer1_MouseClick);
            // 
            // thumbnailViewer1
            // 
            this.thumbnailViewer1.AllowDrop = true;
            resources.ApplyResources(this.thumbnailViewer1, "thumbnailViewer1");
            this.thumbnailViewer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.thumbnailViewer1.Clipboard = winFormsSystemClipboard1;
            this.thumbnailViewer1.ContextMenuStrip = this.contextMenuStripThumbs;
            this.thumbnailViewer1.FastScrollingCursor = System.Windows.Forms.Cursors.SizeAll;
            this.thumbnailViewer1.FastScrollingInterval = 10;
            this.thumbnailViewer1.FastScrollingMinDistance = 5F;
            this.thumbnailViewer1.FastScrollingMouseButton = System.Windows.Forms.MouseButtons.Middle;
            this.thumbnailViewer1.FastScrollingScale = 0.5F;
            thumbnailAppearance1.BackColor = System.Drawing.SystemColors.Highlight;
            thumbnailAppearance1.BorderColor = System.Drawing.SystemColors.Highlight;
            thumbnailAppearance1.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            thumbnailAppearance1.BorderWidth = 1;
            this.thumbnailViewer1.FocusedThumbnailAppearance = thumbnailAppearance1;
            thumbnailAppearance2.BackColor = System.Drawing.Color.PowderBlue;
            thumbnailAppearance2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(186)))), ((int)(((byte)(210)))), ((int)(((byte)(235)))));
            thumbnailAppearance2.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            thumbnailAppearance2.BorderWidth = 0;
            this.thumbnailViewer1.HoveredThumbnailAppearance = thumbnailAppearance2;
            this.thumbnailViewer1.ImageRotationAngle = 0;
            this.thumbnailViewer1.MasterViewer = this.imageViewer1;
            this.thumbnailViewer1.MultiSelect = false;
            this.thumbnailViewer1.Name = "thumbnailViewer1";
            thumbnailAppearance3.BackColor = System.Drawing.Color.White;
            thumbnailAppearance3.BorderColor = System.Drawing.Color.Black;
            thumbnailAppearance3.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            thumbnailAppearance3.BorderWidth = 1;
            this.thumbnailViewer1.NotReadyThumbnailAppearance = thumbnailAppearance3;
            thumbnailAppearance4.BackColor = System.Drawing.Color.SkyBlue;
            thumbnailAppearance4.BorderColor = System.Drawing.SystemColors.Highlight;
            thumbnailAppearance4.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            thumbnailAppearance4.BorderWidth = 1;
            this.thumbnailViewer1.SelectedThumbnailAppearance = thumbnailAppearance4;
            thumbnailAppearance5.BackColor = System.Drawing.Color.Transparent;
            thumbnailAppearance5.BorderColor = System.Drawing.SystemColors.WindowFrame;
            thumbnailAppearance5.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            thumbnailAppearance5.BorderWidth = 1;
            this.thumbnailViewer1.ThumbnailAppearance = thumbnailAppearance5;
            thumbnailCaption1.Padding = new Vintasoft.Imaging.PaddingF(0F, 0F, 0F, 0F);
            thumbnailCaption1.TextColor = System.Drawing.Color.Black;
            this.thumbnailViewer1.ThumbnailCaption = thumbnailCaption1;
            this.thumbnailViewer1.ThumbnailControlPadding = new Vintasoft.Imaging.PaddingF(0F, 0F, 0F, 0F);
            this.thumbnailViewer1.ThumbnailImagePadding = new Vintasoft.Imaging.PaddingF(0F, 0F, 0F, 0F);
            this.thumbnailViewer1.ThumbnailMargin = new System.Windows.Forms.Padding(3);
            this.thumbnailViewer1.ThumbnailRenderingSettings = null;
            this.thumbnailViewer1.ThumbnailRenderingThreadCount = 4;
            this.thumbnailViewer1.ThumbnailSize = new System.Drawing.Size(120, 190);
            this.thumbnailViewer1.ThumbnailPainting += new System.EventHandler<Vintasoft.Imaging.UI.ThumbnailPaintEventArgs>(this.thumbnailViewer1_ThumbnailPainting);
            // 
            // contextMenuStripThumbs
            // 
            this.contextMenuStripThumbs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemThumbsSplit});
            this.contextMenuStripThumbs.Name = "contextMenuStripList";
            this.contextMenuStripThumbs.ShowImageMargin = false;
            resources.ApplyResources(this.contextMenuStripThumbs, "contextMenuStripThumbs");
            this.contextMenuStripThumbs.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripThumbs_Opening);
            // 
            // toolStripMenuItemThumbsSplit
            // 
            resources.ApplyResources(this.toolStripMenuItemThumbsSplit, "toolStripMenuItemThumbsSplit");
            this.toolStripMenuItemThumbsSplit.Name = "toolStripMenuItemThumbsSplit";
            this.toolStripMenuItemThumbsSplit.Click += new System.EventHandler(this.toolStripMenuItemThumbsSplit_Click);
            // 
            // contextMenuStripView
            // 
            this.contextMenuStripView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomToRectToolStripMenuItem,
            this.toolStripMenuItemZoomIn,
            this.toolStripMenuItemZoomOut,
            this.toolStripSeparator1,
            this.bestFitToolStripMenuItem,
            this.fitWidthToolStripMenuItem,
            this.fitHeightToolStripMenuItem,
            this.actualViewToolStripMenuItem,
            this.toolStripMenuItem1,
            this.firstPageToolStripMenuItem,
            this.previousPageToolStripMenuItem,
            this.nextPageToolStripMenuItem,
            this.lastPageToolStripMenuItem,
            this.toolStripMenuItemCopy,
            this.setAsSplitTextToolStripMenuItem,
            this.copyTextToolStripMenuItem});
            this.contextMenuStripView.Name = "contextMenuStripView";
            resources.ApplyResources(this.contextMenuStripView, "contextMenuStripView");
            this.contextMenuStripView.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripView_Opening);
            // 
            // zoomToRectToolStripMenuItem
            // 
            resources.ApplyResources(this.zoomToRectToolStripMenuItem, "zoomToRectToolStripMenuItem");
            this.zoomToRectToolStripMenuItem.Name = "zoomToRectToolStripMenuItem";
            this.zoomToRectToolStripMenuItem.Click += new System.EventHandler(this.zoomToRectToolStripMenuItem_Click);
            // 
            // toolStripMenuItemZoomIn
            // 
            resources.ApplyResources(this.toolStripMenuItemZoomIn, "toolStripMenuItemZoomIn");
            this.toolStripMenuItemZoomIn.Name = "toolStripMenuItemZoomIn";
            this.toolStripMenuItemZoomIn.Click += new System.EventHandler(this.toolStripMenuItemZoomIn_Click);
            // 
            // toolStripMenuItemZoomOut
            // 
            resources.ApplyResources(this.toolStripMenuItemZoomOut, "toolStripMenuItemZoomOut");
            this.toolStripMenuItemZoomOut.Name = "toolStripMenuItemZoomOut";
            this.toolStripMenuItemZoomOut.Click += new System.EventHandler(this.toolStripMenuItemZoomOut_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // bestFitToolStripMenuItem
            // 
            resources.ApplyResources(this.bestFitToolStripMenuItem, "bestFitToolStripMenuItem");
            this.bestFitToolStripMenuItem.Name = "bestFitToolStripMenuItem";
            this.bestFitToolStripMenuItem.Click += new System.EventHandler(this.bestFitToolStripMenuItem_Click);
            // 
            // fitWidthToolStripMenuItem
            // 
            resources.ApplyResources(this.fitWidthToolStripMenuItem, "fitWidthToolStripMenuItem");
            this.fitWidthToolStripMenuItem.Name = "fitWidthToolStripMenuItem";
            this.fitWidthToolStripMenuItem.Click += new System.EventHandler(this.fitWidthToolStripMenuItem_Click);
            // 
            // fitHeightToolStripMenuItem
            // 
            resources.ApplyResources(this.fitHeightToolStripMenuItem, "fitHeightToolStripMenuItem");
            this.fitHeightToolStripMenuItem.Name = "fitHeightToolStripMenuItem";
            this.fitHeightToolStripMenuItem.Click += new System.EventHandler(this.fitHeightToolStripMenuItem_Click);
            // 
            // actualViewToolStripMenuItem
            // 
            resources.ApplyResources(this.actualViewToolStripMenuItem, "actualViewToolStripMenuItem");
            this.actualViewToolStripMenuItem.Name = "actualViewToolStripMenuItem";
            this.actualViewToolStripMenuItem.Click += new System.EventHandler(this.actualViewToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // firstPageToolStripMenuItem
            // 
            resources.ApplyResources(this.firstPageToolStripMenuItem, "firstPageToolStripMenuItem");
            this.firstPageToolStripMenuItem.Name = "firstPageToolStripMenuItem";
            this.firstPageToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonFirst_Click);
            // 
            // previousPageToolStripMenuItem
            // 
            resources.ApplyResources(this.previousPageToolStripMenuItem, "previousPageToolStripMenuItem");
            this.previousPageToolStripMenuItem.Name = "previousPageToolStripMenuItem";
            this.previousPageToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonPrev_Click);
            // 
            // nextPageToolStripMenuItem
            // 
            resources.ApplyResources(this.nextPageToolStripMenuItem, "nextPageToolStripMenuItem");
            this.nextPageToolStripMenuItem.Name = "nextPageToolStripMenuItem";
            this.nextPageToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonNext_Click);
            // 
            // lastPageToolStripMenuItem
            // 
            resources.ApplyResources(this.lastPageToolStripMenuItem, "lastPageToolStripMenuItem");
            this.lastPageToolStripMenuItem.Name = "lastPageToolStripMenuItem";
            this.lastPageToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonLast_Click);
            // 
            // toolStripMenuItemCopy
            // 
            this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
            resources.ApplyResources(this.toolStripMenuItemCopy, "toolStripMenuItemCopy");
            // 
            // setAsSplitTextToolStripMenuItem
            // 
            resources.ApplyResources(this.setAsSplitTextToolStripMenuItem, "setAsSplitTextToolStripMenuItem");
            this.setAsSplitTextToolStripMenuItem.Name = "setAsSplitTextToolStripMenuItem";
            this.setAsSplitTextToolStripMenuItem.Click += new System.EventHandler(this.setAsSplitTextToolStripMenuItem_Click);
            // 
            // copyTextToolStripMenuItem
            // 
            resources.ApplyResources(this.copyTextToolStripMenuItem, "copyTextToolStripMenuItem");
            this.copyTextToolStripMenuItem.Name = "copyTextToolStripMenuItem";
            this.copyTextToolStripMenuItem.Click += new System.EventHandler(this.copyTextToolStripMenuItem_Click);
            // 
            // toolStripView
            // 
            this.toolStripView.BackColor = System.Drawing.SystemColors.Window;
            this.toolStripView.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonSelection,
            this.toolStripSeparator2,
            this.toolStripButtonZoomIn,
            this.toolStripButtonZoomOut,
            this.toolStripLabelZoom,
            this.toolStripComboBoxZoom,
            this.toolStripButtonBestFit,
            this.toolStripButtonFitWidth,
            this.toolStripButtonFitHeight,
            this.toolStripButtonActualView,
            this.toolStripSeparator3,
            this.toolStripButtonFirst,
            this.toolStripButtonPrev,
            this.toolStripTextBoxPage,
            this.toolStripButtonColor,
            this.toolStripLabelPages,
            this.toolStripButtonNext,
            this.toolStripButtonLast,
            this.toolStripSeparator4,
            this.toolStripButtonText,
            this.toolStripSeparator5});
            resources.ApplyResources(this.toolStripView, "toolStripView");
            this.toolStripView.Name = "toolStripView";
            // 
            // toolStripButtonSelection
            // 
            this.toolStripButtonSelection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSelection, "toolStripButtonSelection");
            this.toolStripButtonSelection.Margin = new System.Windows.Forms.Padding(8, 1, 0, 2);
            this.toolStripButtonSelection.Name = "toolStripButtonSelection";
            this.toolStripButtonSelection.Click += new System.EventHandler(this.toolStripButtonSelection_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonZoomIn
            // 
            this.toolStripButtonZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonZoomIn, "toolStripButtonZoomIn");
            this.toolStripButtonZoomIn.Name = "toolStripButtonZoomIn";
            this.toolStripButtonZoomIn.Click += new System.EventHandler(this.toolStripButtonZoomIn_Click);
            // 
            // toolStripButtonZoomOut
            // 
            this.toolStripButtonZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonZoomOut, "toolStripButtonZoomOut");
            this.toolStripButtonZoomOut.Name = "toolStripButtonZoomOut";
            this.toolStripButtonZoomOut.Click += new System.EventHandler(this.toolStripButtonZoomOut_Click);
            // 
            // toolStripLabelZoom
            // 
            resources.ApplyResources(this.toolStripLabelZoom, "toolStripLabelZoom");
            this.toolStripLabelZoom.Name = "toolStripLabelZoom";
            // 
            // toolStripComboBoxZoom
            // 
            resources.ApplyResources(this.toolStripComboBoxZoom, "toolStripComboBoxZoom");
            this.toolStripComboBoxZoom.Name = "toolStripComboBoxZoom";
            this.toolStripComboBoxZoom.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxZoom_SelectedIndexChanged);
            // 
            // toolStripButtonBestFit
            // 
            this.toolStripButtonBestFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonBestFit, "toolStripButtonBestFit");
            this.toolStripButtonBestFit.Name = "toolStripButtonBestFit";
            this.toolStripButtonBestFit.Click += new System.EventHandler(this.toolStripButtonBestFit_Click);
            // 
            // toolStripButtonFitWidth
            // 
            this.toolStripButtonFitWidth.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFitWidth, "toolStripButtonFitWidth");
            this.toolStripButtonFitWidth.Name = "toolStripButtonFitWidth";
            this.toolStripButtonFitWidth.Click += new System.EventHandler(this.toolStripButtonFitWidth_Click);
            // 
            // toolStripButtonFitHeight
            // 
            this.toolStripButtonFitHeight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFitHeight, "toolStripButtonFitHeight");
            this.toolStripButtonFitHeight.Name = "toolStripButtonFitHeight";
            this.toolStripButtonFitHeight.Click += new System.EventHandler(this.toolStripButtonFitHeight_Click);
            // 
            // toolStripButtonActualView
            // 
            this.toolStripButtonActualView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonActualView, "toolStripButtonActualView");
            this.toolStripButtonActualView.Name = "toolStripButtonActualView";
            this.toolStripButtonActualView.Click += new System.EventHandler(this.toolStripButtonActualView_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonFirst
            // 
            this.toolStripButtonFirst.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFirst, "toolStripButtonFirst");
            this.toolStripButtonFirst.Name = "toolStripButtonFirst";
            this.toolStripButtonFirst.Click += new System.EventHandler(this.toolStripButtonFirst_Click);
            // 
            // toolStripButtonPrev
            // 
            this.toolStripButtonPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPrev, "toolStripButtonPrev");
            this.toolStripButtonPrev.Name = "toolStripButtonPrev";
            this.toolStripButtonPrev.Click += new System.EventHandler(this.toolStripButtonPrev_Click);
            // 
            // toolStripTextBoxPage
            // 
            resources.ApplyResources(this.toolStripTextBoxPage, "toolStripTextBoxPage");
            this.toolStripTextBoxPage.Margin = new System.Windows.Forms.Padding(1, 0, 0, 1);
            this.toolStripTextBoxPage.Name = "toolStripTextBoxPage";
            this.toolStripTextBoxPage.Leave += new System.EventHandler(this.toolStripTextBoxPage_Leave);
            this.toolStripTextBoxPage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.toolStripTextBoxPage_KeyPress);
            // 
            // toolStripButtonColor
            // 
            this.toolStripButtonColor.Checked = true;
            this.toolStripButtonColor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripButtonColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonColor, "toolStripButtonColor");
            this.toolStripButtonColor.Name = "toolStripButtonColor";
            this.toolStripButtonColor.CheckedChanged += new System.EventHandler(this.toolStripButtonColor_CheckedChanged);
            this.toolStripButtonColor.Click += new System.EventHandler(this.toolStripButtonColor_Click);
            // 
            // toolStripLabelPages
            // 
            resources.ApplyResources(this.toolStripLabelPages, "toolStripLabelPages");
            this.toolStripLabelPages.Name = "toolStripLabelPages";
            // 
            // toolStripButtonNext
            // 
            this.toolStripButtonNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNext, "toolStripButtonNext");
            this.toolStripButtonNext.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.toolStripButtonNext.Name = "toolStripButtonNext";
            this.toolStripButtonNext.Click += new System.EventHandler(this.toolStripButtonNext_Click);
            // 
            // toolStripButtonLast
            // 
            this.toolStripButtonLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonLast, "toolStripButtonLast");
            this.toolStripButtonLast.Name = "toolStripButtonLast";
            this.toolStripButtonLast.Click += new System.EventHandler(this.toolStripButtonLast_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripButtonText
            // 
            this.toolStripButtonText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonText, "toolStripButtonText");
            this.toolStripButtonText.Name = "toolStripButtonText";
            this.toolStripButtonText.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical90;
            this.toolStripButtonText.CheckedChanged += new System.EventHandler(this.toolStripButtonText_CheckedChanged);
            this.toolStripButtonText.Click += new System.EventHandler(this.toolStripButtonText_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.imageViewer1);
            this.Controls.Add(this.thumbnailViewer1);
            this.Controls.Add(this.toolStripView);
            this.Name = "VsViewer";
            this.contextMenuStripThumbs.ResumeLayout(false);
            this.contextMenuStripView.ResumeLayout(false);
            this.toolStripView.ResumeLayout(false);
            this.toolStripView.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private BraviFen.MyToolStrip toolStripView;
        private System.Windows.Forms.ToolStripButton toolStripButtonSelection;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonZoomIn;
        private System.Windows.Forms.ToolStripButton toolStripButtonZoomOut;
        private System.Windows.Forms.ToolStripLabel toolStripLabelZoom;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBoxZoom;
        private System.Windows.Forms.ToolStripButton toolStripButtonBestFit;
        private System.Windows.Forms.ToolStripButton toolStripButtonFitWidth;
        private System.Windows.Forms.ToolStripButton toolStripButtonFitHeight;
        private System.Windows.Forms.ToolStripButton toolStripButtonActualView;
        private System.Windows.Forms.ToolStripButton toolStripButtonFirst;
        private System.Windows.Forms.ToolStripButton toolStripButtonPrev;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxPage;
        private System.Windows.Forms.ToolStripLabel toolStripLabelPages;
        private System.Windows.Forms.ToolStripButton toolStripButtonNext;
        private Vintasoft.Imaging.UI.ImageViewer imageViewer1;
        /// <summary>
        /// InitializeComponent sets its MasterViewer to imageViewer1, so it shows that viewer's
        /// images.
        /// </summary>
        private Vintasoft.Imaging.UI.ThumbnailViewer thumbnailViewer1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripView;
        private System.Windows.Forms.ToolStripMenuItem zoomToRectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoomIn;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoomOut;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem bestFitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fitWidthToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fitHeightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem actualViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem firstPageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem previousPageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nextPageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lastPageToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItemCopy;
        private System.Windows.Forms.ToolStripMenuItem setAsSplitTextToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButtonText;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton toolStripButtonLast;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripThumbs;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemThumbsSplit;
        private System.Windows.Forms.ToolStripMenuItem copyTextToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton toolStripButtonColor;
    }
}
