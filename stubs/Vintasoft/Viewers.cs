// Stand-in for the Vintasoft Imaging SDK: the image viewer and the thumbnail viewer, plain WinForms controls.
// The pages they show are rendered by PdfPig (the PDF work is handed on to PDFsharp and PdfPig).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Vintasoft.Imaging.Codecs.Decoders;
using Vintasoft.Imaging.ImageProcessing.Color;
using Vintasoft.Imaging.Pdf.Tree;
using Vintasoft.Imaging.Pdf.Tree.Annotations;
using Vintasoft.Imaging.UI.VisualTools;
using Vintasoft.Imaging.Utils;

namespace Vintasoft.Imaging.UI
{
    public enum ImageSizeMode
    {
        Zoom,
        BestFit,
        FitToWidth,
        FitToHeight,
        Normal
    }

    // What both viewers have: a border, scrolling, and the designer's settings.
    public abstract class ImageViewerBase : ScrollableControl
    {
        internal ImageViewerBase()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            AutoScroll = true;
        }

        public BorderStyle BorderStyle { get; set; }
        public WinFormsSystemClipboard Clipboard { get; set; }
        public Cursor FastScrollingCursor { get; set; }
        public int FastScrollingInterval { get; set; }
        public float FastScrollingMinDistance { get; set; }
        public MouseButtons FastScrollingMouseButton { get; set; }
        public float FastScrollingScale { get; set; }
        /// <summary>
        /// This stub only stores the angle and never rotates the images, unlike Vintasoft, whose
        /// viewer rotates the images it shows by this angle.
        /// </summary>
        public int ImageRotationAngle { get; set; }

        internal abstract void Draw(Graphics g);

        internal abstract void UpdateLayout();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics);
            if (BorderStyle != BorderStyle.None)
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateLayout();
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            Invalidate();
        }
    }

    // Shows the focused image (a page with its annotations) and hands the mouse to the visual tool.
    public class ImageViewer : ImageViewerBase
    {
        int focused = -1;
        int zoom = 100;
        ImageSizeMode sizeMode = ImageSizeMode.BestFit;
        VisualTool visualTool;
        Bitmap gray, graySource;

        public ImageViewer()
        {
            BackColor = SystemColors.ControlDark;
            Images.Changed += ImagesChanged;
        }

        public event EventHandler<FocusedIndexChangedEventArgs> FocusedIndexChanged;

        public ImageCollection Images { get; } = new ImageCollection();

        public RenderingSettings ImageRenderingSettings { get; set; }
        public float RendererCacheSize { get; set; }
        public bool RenderOnlyVisibleImages { get; set; }
        public float VectorRenderingQualityFactor { get; set; }
        public float ViewerBufferSize { get; set; }

        public int FocusedIndex
        {
            get => focused;
            set
            {
                if (value == focused || (Images.Count == 0 ? value != -1 : value < 0 || value >= Images.Count))
                {
                    return;
                }
                if (focused >= 0 && focused < Images.Count)
                {
                    Images[focused].Release();
                }
                SetFocus(value);
            }
        }

        public VisualTool VisualTool
        {
            get => visualTool;
            set
            {
                visualTool?.Attach(null);
                visualTool = value;
                visualTool?.Attach(this);
                Invalidate();
            }
        }

        public ImageSizeMode SizeMode
        {
            get => sizeMode;
            set
            {
                sizeMode = value;
                UpdateLayout();
            }
        }

        // The zoom in percent (what the size mode gives, where it is not Zoom).
        public int Zoom
        {
            get => (int)Math.Round(ScaleFactor * 100);
            set
            {
                zoom = Math.Min(2000, Math.Max(1, value));
                UpdateLayout();
            }
        }

        // Zooms so that rect (image pixels) fills the viewer, and scrolls to it.
        public void ZoomToRectangle(RectangleF rect)
        {
            if (rect.Width < 1 || rect.Height < 1)
            {
                return;
            }
            sizeMode = ImageSizeMode.Zoom;
            Zoom = (int)(Math.Min(ClientSize.Width / rect.Width, ClientSize.Height / rect.Height) * 100);
            float s = ScaleFactor;
            AutoScrollPosition = new Point((int)(rect.X * s), (int)(rect.Y * s));
            Invalidate();
        }

        // A point of the control in pixels of the focused image (origin top left).
        public PointF PointToImageF(Point point)
        {
            PointF o = Origin;
            float s = ScaleFactor;
            return new PointF((point.X - o.X) / s, (point.Y - o.Y) / s);
        }

        public void ReloadImage()
        {
            FocusedImage?.Release();
            graySource = null;
            Invalidate();
        }

        internal VintasoftImage FocusedImage => focused >= 0 && focused < Images.Count ? Images[focused] : null;

        internal PdfPage FocusedPage => FocusedImage?.Page;

        // A rectangle of the focused page (points, origin bottom left) in the control.
        internal RectangleF PageToClient(RectangleF rect)
        {
            SizeF size = FocusedPage.Size, s = PageScale;
            PointF o = Origin;
            return new RectangleF(o.X + rect.X * s.Width, o.Y + (size.Height - rect.Bottom) * s.Height, rect.Width * s.Width, rect.Height * s.Height);
        }

        // A point of the control on the focused page (points, origin bottom left).
        internal PointF ClientToPage(PointF point)
        {
            SizeF size = FocusedPage.Size, s = PageScale;
            PointF o = Origin;
            return new PointF((point.X - o.X) / s.Width, size.Height - (point.Y - o.Y) / s.Height);
        }

        // Pixels of the control a point of the focused page.
        SizeF PageScale => new SizeF(ScaleFactor * FocusedImage.Width / FocusedPage.Size.Width, ScaleFactor * FocusedImage.Height / FocusedPage.Size.Height);

        float ScaleFactor
        {
            get
            {
                VintasoftImage image = FocusedImage;
                if (image == null)
                {
                    return zoom / 100f;
                }
                float w = (Width - 2f) / image.Width, h = (Height - 2f) / image.Height;
                float bar = SystemInformation.VerticalScrollBarWidth;
                return Math.Max(0.01f, sizeMode == ImageSizeMode.Normal ? 1 : sizeMode == ImageSizeMode.BestFit ? Math.Min(w, h)
                    : sizeMode == ImageSizeMode.FitToWidth ? w - bar / image.Width : sizeMode == ImageSizeMode.FitToHeight ? h - bar / image.Height : zoom / 100f);
            }
        }

        // Where the image's top left corner is: centred where it is smaller than the control.
        PointF Origin
        {
            get
            {
                Size m = AutoScrollMinSize, c = ClientSize;
                return new PointF(m.Width < c.Width ? (c.Width - m.Width) / 2f : AutoScrollPosition.X,
                    m.Height < c.Height ? (c.Height - m.Height) / 2f : AutoScrollPosition.Y);
            }
        }

        void SetFocus(int index)
        {
            focused = index;
            AutoScrollPosition = Point.Empty;
            UpdateLayout();
            FocusedIndexChanged?.Invoke(this, new FocusedIndexChangedEventArgs(index));
        }

        void ImagesChanged()
        {
            int index = Images.Count == 0 ? -1 : Math.Min(Math.Max(focused, 0), Images.Count - 1);
            if (index != focused)
            {
                SetFocus(index);
            }
            UpdateLayout();
        }

        internal override void UpdateLayout()
        {
            VintasoftImage image = FocusedImage;
            float s = ScaleFactor;
            AutoScrollMinSize = image == null ? Size.Empty : new Size((int)(image.Width * s), (int)(image.Height * s));
            Invalidate();
        }

        internal override void Draw(Graphics g)
        {
            VintasoftImage image = FocusedImage;
            if (image == null)
            {
                return;
            }
            float s = ScaleFactor;
            PointF o = Origin;
            Bitmap bitmap = image.Render(s);
            if (visualTool?.Command != null)
            {
                if (graySource != bitmap)
                {
                    gray?.Dispose();
                    gray = new Bitmap(bitmap);
                    DesaturateCommand.Desaturate(gray);
                    graySource = bitmap;
                }
                bitmap = gray;
            }
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.DrawImage(bitmap, o.X, o.Y, image.Width * s, image.Height * s);
            if (image.Page?.Annotations != null)
            {
                foreach (PdfSquareAnnotation a in image.Page.Annotations.OfType<PdfSquareAnnotation>())
                {
                    DrawAnnotation(g, a);
                }
            }
            visualTool?.Paint(g);
        }

        void DrawAnnotation(Graphics g, PdfSquareAnnotation a)
        {
            if (a.Opacity <= 0)
            {
                return;
            }
            foreach (KeyValuePair<Bitmap, RectangleF> item in a.Appearance)
            {
                RectangleF r = item.Value;
                g.DrawImage(item.Key, PageToClient(new RectangleF(a.Rectangle.X + r.X, a.Rectangle.Y + r.Y, r.Width, r.Height)));
            }
            if (a.Appearance.Count > 0)
            {
                return;
            }
            RectangleF rect = PageToClient(a.Rectangle);
            float opacity = Math.Min(1, a.Opacity);
            if (a.InteriorColor.A > 0)
            {
                using (Brush brush = new SolidBrush(Color.FromArgb((int)(a.InteriorColor.A * opacity), a.InteriorColor)))
                {
                    g.FillRectangle(brush, rect);
                }
            }
            float width = Math.Max(1, PageToClient(new RectangleF(0, 0, a.BorderWidth, a.BorderWidth)).Width);
            using (Pen pen = new Pen(Color.FromArgb((int)(a.Color.A * opacity), a.Color), width))
            {
                g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            if (visualTool != null && visualTool.Down(e))
            {
                Capture = true;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            visualTool?.Move(e);
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            visualTool?.Up(e);
            base.OnMouseUp(e);
        }
    }

    // The MasterViewer's pages as small images in rows; a click focuses a page in the MasterViewer.
    public class ThumbnailViewer : ImageViewerBase
    {
        readonly ImageCollection none = new ImageCollection();
        readonly Dictionary<VintasoftImage, VintasoftImage> thumbnails = new Dictionary<VintasoftImage, VintasoftImage>();
        ImageViewer master;

        public event EventHandler<ThumbnailPaintEventArgs> ThumbnailPainting;

        public ImageCollection Images => master?.Images ?? none;

        public int FocusedIndex => master?.FocusedIndex ?? -1;

        public ImageViewer MasterViewer
        {
            get => master;
            set
            {
                master = value;
                master.Images.Changed += InvalidateViewer;
                master.FocusedIndexChanged += MasterFocusChanged;
                InvalidateViewer();
            }
        }

        /// <summary>
        /// This stub shows no tool tips; it draws the prefix, followed by the page number, as the
        /// caption under each thumbnail, unlike Vintasoft, which uses the prefix to build the
        /// thumbnails' automatic tool tips.
        /// </summary>
        public string ThumbnailAutoToolTipPrefix { get; set; } = "";

        public ThumbnailAppearance ThumbnailAppearance { get; set; }
        public ThumbnailAppearance FocusedThumbnailAppearance { get; set; }
        /// <summary>
        /// This stub never uses the hovered, selected or not-ready appearances, only
        /// ThumbnailAppearance and FocusedThumbnailAppearance, unlike Vintasoft, which draws
        /// hovered, selected and not-yet-rendered thumbnails with them.
        /// </summary>
        public ThumbnailAppearance HoveredThumbnailAppearance { get; set; }
        public ThumbnailAppearance SelectedThumbnailAppearance { get; set; }
        public ThumbnailAppearance NotReadyThumbnailAppearance { get; set; }
        public ThumbnailCaption ThumbnailCaption { get; set; }
        public PaddingF ThumbnailControlPadding { get; set; }
        public PaddingF ThumbnailImagePadding { get; set; }
        public Padding ThumbnailMargin { get; set; } = new Padding(3);

        public RenderingSettings ThumbnailRenderingSettings { get; set; }
        public int ThumbnailRenderingThreadCount { get; set; }
        public Size ThumbnailSize { get; set; } = new Size(100, 100);

        /// <summary>
        /// This stub only stores the flag; a click just focuses one page in the master viewer,
        /// unlike Vintasoft, where MultiSelect lets several thumbnails be selected at once.
        /// </summary>
        public bool MultiSelect { get; set; }

        // Makes the thumbnails anew (from the pages as they are now) and paints them.
        public void InvalidateViewer()
        {
            foreach (VintasoftImage thumbnail in thumbnails.Values)
            {
                thumbnail.Dispose();
            }
            thumbnails.Clear();
            UpdateLayout();
        }

        Size Cell => ThumbnailSize + ThumbnailMargin.Size;

        int Columns => Math.Max(1, ClientSize.Width / Cell.Width);

        Rectangle CellRectangle(int index)
        {
            return new Rectangle(AutoScrollPosition.X + index % Columns * Cell.Width + ThumbnailMargin.Left,
                AutoScrollPosition.Y + index / Columns * Cell.Height + ThumbnailMargin.Top, ThumbnailSize.Width, ThumbnailSize.Height);
        }

        int HitTest(Point point)
        {
            for (int i = 0; i < Images.Count; i++)
            {
                if (CellRectangle(i).Contains(point))
                {
                    return i;
                }
            }
            return -1;
        }

        internal override void UpdateLayout()
        {
            AutoScrollMinSize = new Size(Cell.Width, (Images.Count + Columns - 1) / Columns * Cell.Height);
            Invalidate();
        }

        void MasterFocusChanged(object sender, FocusedIndexChangedEventArgs e)
        {
            if (e.FocusedIndex >= 0)
            {
                Rectangle cell = CellRectangle(e.FocusedIndex);
                if (cell.Top < 0 || cell.Bottom > ClientSize.Height)
                {
                    AutoScrollPosition = new Point(-AutoScrollPosition.X, cell.Top - AutoScrollPosition.Y - ThumbnailMargin.Top);
                }
            }
            Invalidate();
        }

        internal override void Draw(Graphics g)
        {
            int captionHeight = Font.Height + 4;
            for (int i = 0; i < Images.Count; i++)
            {
                Rectangle cell = CellRectangle(i);
                if (!cell.IntersectsWith(ClientRectangle))
                {
                    continue;
                }
                ThumbnailAppearance look = i == FocusedIndex ? FocusedThumbnailAppearance : ThumbnailAppearance;
                if (look != null && look.BackColor.A > 0)
                {
                    using (Brush brush = new SolidBrush(look.BackColor))
                    {
                        g.FillRectangle(brush, cell);
                    }
                }
                if (!thumbnails.TryGetValue(Images[i], out VintasoftImage thumbnail))
                {
                    thumbnails[Images[i]] = thumbnail = Images[i].Thumbnail(ThumbnailSize.Width, ThumbnailSize.Height - captionHeight);
                }
                GraphicsState state = g.Save();
                g.TranslateTransform(cell.X, cell.Y);
                ThumbnailPaintEventArgs args = new ThumbnailPaintEventArgs(g, thumbnail, i, new Rectangle(Point.Empty, cell.Size));
                ThumbnailPainting?.Invoke(this, args);
                if (!args.Handled)
                {
                    thumbnail.Draw(g, new Rectangle((cell.Width - thumbnail.Width) / 2, 0, thumbnail.Width, thumbnail.Height));
                    TextRenderer.DrawText(g, ThumbnailAutoToolTipPrefix + " " + (i + 1),
                        Font, new Rectangle(0, cell.Height - captionHeight, cell.Width, captionHeight),
                        ThumbnailCaption?.TextColor ?? ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
                g.Restore(state);
                if (look != null && look.BorderWidth > 0)
                {
                    ControlPaint.DrawBorder(g, cell, look.BorderColor, look.BorderStyle);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            int index = HitTest(e.Location);
            if (index >= 0 && master != null)
            {
                master.FocusedIndex = index;
            }
            base.OnMouseDown(e);
        }
    }

    public class ThumbnailAppearance
    {
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public ButtonBorderStyle BorderStyle { get; set; }
        public int BorderWidth { get; set; }
    }

    public class ThumbnailCaption
    {
        public PaddingF Padding { get; set; }
        public Color TextColor { get; set; }
    }

    public class ThumbnailPaintEventArgs : EventArgs
    {
        internal ThumbnailPaintEventArgs(Graphics graphics, VintasoftImage image, int index, Rectangle rect)
        {
            Graphics = graphics;
            ThumbnailImage = image;
            ThumbnailIndex = index;
            ThumbnailRect = rect;
        }

        public Graphics Graphics { get; }

        public VintasoftImage ThumbnailImage { get; }

        public int ThumbnailIndex { get; }

        // The thumbnail's cell; Graphics has its origin at the cell's top left.
        public Rectangle ThumbnailRect { get; }

        public bool Handled { get; set; }
    }

    public class FocusedIndexChangedEventArgs : EventArgs
    {
        internal FocusedIndexChangedEventArgs(int index)
        {
            FocusedIndex = index;
        }

        public int FocusedIndex { get; }
    }
}
