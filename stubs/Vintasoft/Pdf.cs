// Stand-in for the Vintasoft Imaging SDK: PDF documents, pages, drawing and text.
// The work is handed on to PDFsharp (building and saving the file) and PdfPig (text and page images).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Pdf.IO;
using SkiaSharp;
using UglyToad.PdfPig.Rendering.Skia;
using Vintasoft.Imaging.Pdf.Tree;
using Vintasoft.Imaging.Pdf.Tree.Annotations;
using Vintasoft.Imaging.Text;
using Pig = UglyToad.PdfPig;
using PS = PdfSharp.Pdf;

namespace Vintasoft.Imaging.Pdf
{
    // A PDF document. PDFsharp holds it; after every save it is read back from the saved bytes,
    // since PDFsharp saves a document only once.
    public class PdfDocument : IDisposable
    {
        PS.PdfDocument sharp;
        byte[] bytes; // the saved file, null while there are unsaved changes
        PS.PdfDocument import;
        XPdfForm form;
        Pig.PdfDocument text, render;
        readonly Dictionary<int, TextRegion> texts = new Dictionary<int, TextRegion>();

        public PdfDocument() : this((byte[])null)
        {
        }

        public PdfDocument(string fileName) : this(File.ReadAllBytes(fileName))
        {
        }

        /// <summary>
        /// readOnly is ignored in this stub: the file is read whole into memory and the document
        /// stays editable, whereas the SDK opens the document in read-only mode.
        /// </summary>
        public PdfDocument(string fileName, bool readOnly) : this(fileName)
        {
        }

        internal PdfDocument(byte[] data)
        {
            bytes = data;
            sharp = data == null ? new PS.PdfDocument() : PdfReader.Open(new MemoryStream(data), PdfDocumentOpenMode.Modify);
            Pages = new PdfPageCollection(this, sharp.PageCount);
        }

        public PdfPageCollection Pages { get; }

        public bool IsDisposed { get; private set; }

        internal PS.PdfDocument Sharp => sharp;

        public void Save(Stream stream)
        {
            byte[] data = Bytes();
            stream.Write(data, 0, data.Length);
            stream.Flush();
        }

        public void Save(string fileName)
        {
            File.WriteAllBytes(fileName, Bytes());
        }

        public void Dispose()
        {
            Edit();
            sharp.Dispose();
            IsDisposed = true;
        }

        // Called before every change: what was read from the saved bytes is out of date.
        internal void Edit()
        {
            bytes = null;
            import = null;
            form = null;
            texts.Clear();
            text?.Dispose();
            render?.Dispose();
            text = render = null;
        }

        internal byte[] Bytes()
        {
            if (bytes == null)
            {
                MemoryStream saved = new MemoryStream();
                sharp.Save(saved, false);
                bytes = saved.ToArray();
                sharp = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Modify);
            }
            return bytes;
        }

        // This document as a source of pages for other documents.
        internal PS.PdfDocument ImportSource()
        {
            return import ?? (import = PdfReader.Open(new MemoryStream(Bytes()), PdfDocumentOpenMode.Import));
        }

        // This document as a source of forms drawn on other pages.
        internal XPdfForm Form()
        {
            return form ?? (form = XPdfForm.FromStream(new MemoryStream(Bytes())));
        }

        internal TextRegion Text(int index)
        {
            if (!texts.TryGetValue(index, out TextRegion region))
            {
                try
                {
                    text = text ?? Pig.PdfDocument.Open(Bytes());
                    region = new TextRegion(text.GetPage(index + 1).Letters
                        .Where(l => !string.IsNullOrWhiteSpace(l.Value))
                        .Select(l => new TextRegion.Symbol(l.Value, (float)l.StartBaseLine.X, (float)l.EndBaseLine.X,
                            (float)l.StartBaseLine.Y, (float)(l.PointSize > 0 ? l.PointSize : l.BoundingBox.Height > 0 ? l.BoundingBox.Height : 10))));
                }
                catch (Exception)
                {
                    region = new TextRegion(new TextRegion.Symbol[0]);
                }
                texts[index] = region;
            }
            return region;
        }

        // The page as a bitmap, scale pixels a point; a white page where PdfPig cannot render it.
        internal Bitmap Render(int index, float scale)
        {
            SizeF size = Pages[index].Size;
            Bitmap page = new Bitmap(Math.Max(1, (int)Math.Round(size.Width * scale)), Math.Max(1, (int)Math.Round(size.Height * scale)));
            using (Graphics g = Graphics.FromImage(page))
            {
                g.Clear(Color.White);
                try
                {
                    if (render == null)
                    {
                        render = Pig.PdfDocument.Open(Bytes(), SkiaRenderingParsingOptions.Instance);
                        render.AddSkiaPageFactory();
                    }
                    using (SKBitmap sk = render.GetPageAsSKBitmap(index + 1, scale))
                    using (SKData png = sk.Encode(SKEncodedImageFormat.Png, 100))
                    using (Bitmap b = new Bitmap(png.AsStream()))
                    {
                        g.DrawImage(b, 0, 0, page.Width, page.Height);
                    }
                }
                catch (Exception)
                {
                    // the renderer is not rebuilt here: the page stays white
                }
            }
            return page;
        }
    }

    public static class PdfDocumentController
    {
        public static PdfPage GetPageAssociatedWithImage(VintasoftImage image)
        {
            return image.Page;
        }
    }
}

namespace Vintasoft.Imaging.Pdf.Tree
{
    public class PdfPageCollection : IEnumerable<PdfPage>
    {
        readonly PdfDocument document;
        internal readonly List<PdfPage> List = new List<PdfPage>();

        internal PdfPageCollection(PdfDocument document, int count)
        {
            this.document = document;
            for (int i = 0; i < count; i++)
            {
                List.Add(new PdfPage(document));
            }
        }

        public int Count => List.Count;

        public PdfPage this[int index] => List[index];

        public void Insert(int index, ImageSize size)
        {
            document.Edit();
            PS.PdfPage page = document.Sharp.InsertPage(index);
            page.Width = XUnit.FromPoint(size.Width);
            page.Height = XUnit.FromPoint(size.Height);
            List.Insert(index, new PdfPage(document));
        }

        public void Add(ImageSize size)
        {
            Insert(Count, size);
        }

        // Adds a copy of a page of another document (PDFsharp imports it at once).
        public void Add(PdfPage page)
        {
            PS.PdfPage source = page.Document.ImportSource().Pages[page.Index];
            document.Edit();
            document.Sharp.AddPage(source);
            List.Add(new PdfPage(document));
        }

        public void AddRange(PdfPage[] pages)
        {
            foreach (PdfPage page in pages)
            {
                Add(page);
            }
        }

        public PdfPage[] ToArray() => List.ToArray();

        public IEnumerator<PdfPage> GetEnumerator() => List.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    // A page, in points with the origin at the bottom left.
    public class PdfPage
    {
        SizeF? size;
        int? rotate;

        internal PdfPage(PdfDocument document)
        {
            Document = document;
            Annotations = new PdfAnnotationList(document);
        }

        public PdfDocument Document { get; }

        // Shown by the viewer over the page; not written into the file.
        public PdfAnnotationList Annotations { get; set; }

        internal int Index => Document.Pages.List.IndexOf(this);

        PS.PdfPage Native => Document.Sharp.Pages[Index];

        public SizeF Size
        {
            get
            {
                if (size == null)
                {
                    PS.PdfRectangle box = Native.MediaBox;
                    size = new SizeF((float)box.Width, (float)box.Height);
                }
                return size.Value;
            }
        }

        public int Rotate => rotate ?? (rotate = Native.Rotate).Value;

        // The whole page's text, line by line from the top.
        public TextRegion TextRegion => Document.Text(Index);

        // The text of the letters whose middle lies in rect (points, origin bottom left).
        public TextRegion ExtractTextRegion(RectangleF rect, bool ignored)
        {
            return TextRegion.Within(rect);
        }

        public Drawing.PdfGraphics GetGraphics()
        {
            Document.Edit();
            return new Drawing.PdfGraphics(XGraphics.FromPdfPage(Native, XGraphicsPdfPageOptions.Append), Size.Height);
        }
    }
}

namespace Vintasoft.Imaging.Pdf.Drawing
{
    // Draws on a page (PDFsharp) or on an annotation's appearance (kept for the viewer).
    public class PdfGraphics : IDisposable
    {
        readonly XGraphics graphics;
        readonly float height;
        readonly PdfSquareAnnotation annotation;

        internal PdfGraphics(XGraphics graphics, float height)
        {
            this.graphics = graphics;
            this.height = height;
        }

        internal PdfGraphics(PdfSquareAnnotation annotation)
        {
            this.annotation = annotation;
        }

        // Draws another document's page over the whole of this page, as a form.
        public void DrawPageAsForm(PdfPage page)
        {
            XPdfForm form = page.Document.Form();
            form.PageNumber = page.Index + 1;
            graphics.DrawImage(form, new XRect(0, 0, form.PointWidth, form.PointHeight));
        }

        // Draws an image into rect (points, origin bottom left).
        public void DrawImage(VintasoftImage image, RectangleF rect)
        {
            if (annotation != null)
            {
                annotation.Appearance.Add(new KeyValuePair<Bitmap, RectangleF>(new Bitmap(image.Render(1)), rect));
                return;
            }
            graphics.DrawImage(XImage.FromStream(image.Png()), rect.X, height - rect.Bottom, rect.Width, rect.Height);
        }

        public void Dispose()
        {
            graphics?.Dispose();
        }
    }

    public class PdfPen
    {
        public PdfPen(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }
}

namespace Vintasoft.Imaging.Text
{
    // Letters with their places, and their text line by line from the top of the page.
    public class TextRegion
    {
        internal struct Symbol
        {
            internal readonly string Value;
            internal readonly float X0, X1, Y, Size;

            internal Symbol(string value, float x0, float x1, float y, float size)
            {
                Value = value;
                X0 = x0;
                X1 = Math.Max(x1, x0 + size / 4);
                Y = y;
                Size = size;
            }
        }

        readonly List<Symbol> symbols;
        internal readonly List<RectangleF> Lines = new List<RectangleF>();

        internal TextRegion(IEnumerable<Symbol> symbols)
        {
            this.symbols = symbols.ToList();
            TextContent = Compose();
        }

        public string TextContent { get; }

        public bool IsEmpty => symbols.Count == 0;

        public override string ToString() => TextContent;

        internal TextRegion Within(RectangleF rect)
        {
            return new TextRegion(symbols.Where(s => rect.Contains((s.X0 + s.X1) / 2, s.Y + s.Size * 0.3f)));
        }

        string Compose()
        {
            List<List<Symbol>> lines = new List<List<Symbol>>();
            foreach (Symbol s in symbols.OrderByDescending(s => s.Y))
            {
                List<Symbol> line = lines.LastOrDefault();
                if (line == null || Math.Abs(line[0].Y - s.Y) > 0.5f * Math.Max(line[0].Size, s.Size))
                {
                    lines.Add(line = new List<Symbol>());
                }
                line.Add(s);
            }
            StringBuilder text = new StringBuilder();
            foreach (List<Symbol> line in lines)
            {
                if (text.Length > 0)
                {
                    text.Append("\r\n");
                }
                Symbol? last = null;
                foreach (Symbol s in line.OrderBy(s => s.X0))
                {
                    if (last != null)
                    {
                        Symbol l = last.Value;
                        if (s.Value == l.Value && Math.Abs(s.X0 - l.X0) < 0.1f * s.Size)
                        {
                            continue; // the same letter printed twice (bold by overprinting)
                        }
                        if (s.X0 - l.X1 > 0.15f * Math.Max(s.Size, l.Size))
                        {
                            text.Append(' ');
                        }
                    }
                    text.Append(s.Value);
                    last = s;
                }
                float size = line.Max(s => s.Size);
                Lines.Add(RectangleF.FromLTRB(line.Min(s => s.X0), line.Min(s => s.Y) - 0.25f * size,
                    line.Max(s => s.X1), line.Max(s => s.Y) + 0.9f * size));
            }
            return text.ToString();
        }
    }
}
