// Stand-in for the Vintasoft Imaging SDK: images (pages of a PDF or bitmaps), their collection and small helpers.
// Page images are rendered by PdfPig (see Pdf.cs); the PDF work is handed on to PDFsharp and PdfPig.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Vintasoft.Imaging.ImageProcessing.Color;
using Vintasoft.Imaging.Pdf;
using Vintasoft.Imaging.Pdf.Tree;

namespace Vintasoft.Imaging
{
    // An image: a page of a PDF (rendered when shown, 96 pixels an inch) or a bitmap.
    public class VintasoftImage : IDisposable
    {
        internal readonly PdfPage Page;
        Bitmap bitmap;
        float scale;
        bool gray;
        Graphics graphics;

        internal VintasoftImage(PdfPage page)
        {
            Page = page;
        }

        internal VintasoftImage(Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        public VintasoftImage(Stream stream, bool closeStream)
        {
            using (Bitmap b = new Bitmap(stream))
            {
                bitmap = new Bitmap(b);
            }
            if (closeStream)
            {
                stream.Close();
            }
        }

        public int Width => Page == null ? bitmap.Width : (int)Math.Round(Page.Size.Width * 96 / 72);

        public int Height => Page == null ? bitmap.Height : (int)Math.Round(Page.Size.Height * 96 / 72);

        public bool IsProcessing => false;

        public Graphics OpenGraphics()
        {
            CloseGraphics();
            return graphics = Graphics.FromImage(Render(1));
        }

        public void CloseGraphics()
        {
            graphics?.Dispose();
            graphics = null;
        }

        public void Draw(Graphics g, Rectangle rect)
        {
            g.DrawImage(Render(rect.Width / (float)Width), rect);
        }

        public void Dispose()
        {
            CloseGraphics();
            bitmap?.Dispose();
            bitmap = null;
        }

        // The bitmap, for a page rendered at (at least) s pixels an image pixel, within limits.
        internal Bitmap Render(float s)
        {
            if (Page == null)
            {
                return bitmap;
            }
            s = Math.Min(3, Math.Max(0.25f, (float)Math.Ceiling(s * 4) / 4));
            if (bitmap == null || s != scale)
            {
                bitmap?.Dispose();
                bitmap = Page.Document.Render(Page.Index, s * 96 / 72);
                scale = s;
                if (gray)
                {
                    DesaturateCommand.Desaturate(bitmap);
                }
            }
            return bitmap;
        }

        // Lets a page's rendered bitmap go (it is rendered again when needed).
        internal void Release()
        {
            if (Page != null)
            {
                bitmap?.Dispose();
                bitmap = null;
            }
        }

        internal void MakeGray()
        {
            gray = true;
            if (bitmap != null)
            {
                DesaturateCommand.Desaturate(bitmap);
            }
        }

        internal MemoryStream Png()
        {
            MemoryStream png = new MemoryStream();
            Render(1).Save(png, ImageFormat.Png);
            png.Position = 0;
            return png;
        }

        // A page image made small (thumbnails are made of page images only).
        internal VintasoftImage Thumbnail(int width, int height)
        {
            float s = Math.Min(width / (float)Width, height / (float)Height);
            return new VintasoftImage(Page.Document.Render(Page.Index, s * 96 / 72));
        }
    }

    public static class VintasoftImageGdiExtensions
    {
        public static VintasoftImage Create(Bitmap bitmap, bool ignored)
        {
            return new VintasoftImage(new Bitmap(bitmap));
        }
    }

    // The images of a viewer: one image a page of each PDF added.
    public class ImageCollection
    {
        readonly List<VintasoftImage> items = new List<VintasoftImage>();
        readonly List<PdfDocument> documents = new List<PdfDocument>();

        internal event Action Changed;

        public int Count => items.Count;

        public VintasoftImage this[int index] => items[index];

        // Adds the pages of the PDF in stream (from its position on); each image is associated with its page.
        public void Add(Stream stream, bool closeStream)
        {
            MemoryStream data = new MemoryStream();
            stream.CopyTo(data);
            if (closeStream)
            {
                stream.Close();
            }
            PdfDocument document = new PdfDocument(data.ToArray());
            documents.Add(document);
            foreach (PdfPage page in document.Pages)
            {
                items.Add(new VintasoftImage(page));
            }
            Changed?.Invoke();
        }

        public void ClearAndDisposeItems()
        {
            items.ForEach(image => image.Dispose());
            documents.ForEach(document => document.Dispose());
            items.Clear();
            documents.Clear();
            Changed?.Invoke();
        }
    }

    public enum PaperSizeKind
    {
        A4
    }

    public class ImageSize
    {
        internal float Width, Height;

        public static ImageSize FromPaperKind(PaperSizeKind kind)
        {
            return new ImageSize { Width = 210 / 25.4f * 72, Height = 297 / 25.4f * 72 };
        }
    }

    public class PropertyChangedEventArgs<T> : EventArgs
    {
        internal PropertyChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }

        public T NewValue { get; }
    }

    // Only the designer's paddings (all 0) use it: nothing reads them.
    public struct PaddingF
    {
        public PaddingF(float left, float top, float right, float bottom)
        {
        }
    }
}

namespace Vintasoft.Imaging.ImageProcessing.Color
{
    // Turns images gray (as ImageViewerProcessingTool.ProcessingCommand: the viewer shows its pages gray).
    public class DesaturateCommand
    {
        public void ExecuteInPlace(VintasoftImage image)
        {
            image.MakeGray();
        }

        internal static void Desaturate(Bitmap bitmap)
        {
            Rectangle all = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            BitmapData data = bitmap.LockBits(all, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            int[] pixels = new int[bitmap.Width * bitmap.Height];
            Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            for (int i = 0; i < pixels.Length; i++)
            {
                int c = pixels[i];
                int y = (((c >> 16) & 255) * 77 + ((c >> 8) & 255) * 150 + (c & 255) * 29) >> 8;
                pixels[i] = (c & unchecked((int)0xFF000000)) | (y << 16) | (y << 8) | y;
            }
            Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
            bitmap.UnlockBits(data);
        }
    }
}

namespace Vintasoft.Imaging.Codecs.Decoders
{
    public class RenderingSettings
    {
    }
}

namespace Vintasoft.Imaging.Utils
{
    public class WinFormsSystemClipboard
    {
    }
}
