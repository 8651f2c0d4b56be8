// Stand-in for the Vintasoft Imaging SDK: annotations shown over a page and the tool that moves and sizes them.
// They live with the page for the viewer; the PDF work is handed on to PDFsharp and PdfPig.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vintasoft.Imaging.Pdf.Drawing;
using Vintasoft.Imaging.Pdf.Tree;
using Vintasoft.Imaging.Pdf.Tree.Annotations;
using Vintasoft.Imaging.UI.VisualTools;
using Vintasoft.Imaging.UI.VisualTools.UserInteraction;

namespace Vintasoft.Imaging.Pdf.Tree.Annotations
{
    [Flags]
    public enum PdfAnnotationFlags
    {
        NoView = 32,
        Locked = 128
    }

    public abstract class PdfAnnotation
    {
        public string Name { get; set; }
    }

    // A rectangle over a page (points, origin bottom left), drawn by the viewer.
    public class PdfSquareAnnotation : PdfAnnotation
    {
        internal readonly List<KeyValuePair<Bitmap, RectangleF>> Appearance = new List<KeyValuePair<Bitmap, RectangleF>>();

        public PdfSquareAnnotation(PdfPage page)
        {
            Page = page;
        }

        public PdfPage Page { get; }

        public RectangleF Rectangle { get; set; }

        public Color Color { get; set; } = Color.Black;

        public float BorderWidth { get; set; } = 1;

        public Color InteriorColor { get; set; } = Color.Transparent;

        public float Opacity { get; set; } = 1;

        // Locked (and NoView) annotations are shown but cannot be moved.
        public PdfAnnotationFlags Flags { get; set; }

        // What is drawn here (origin at the rectangle's bottom left) is shown instead of the frame.
        public PdfGraphics CreateNormalAppearanceGraphics()
        {
            Appearance.Clear();
            return new PdfGraphics(this);
        }
    }

    public class PdfAnnotationList : IEnumerable<PdfAnnotation>
    {
        readonly List<PdfAnnotation> items = new List<PdfAnnotation>();

        public PdfAnnotationList(PdfDocument document)
        {
        }

        public void Clear() => items.Clear();

        public void Add(PdfAnnotation annotation) => items.Add(annotation);

        public void Remove(PdfAnnotation annotation) => items.Remove(annotation);

        public bool Contains(PdfAnnotation annotation) => items.Contains(annotation);

        public IEnumerator<PdfAnnotation> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Vintasoft.Imaging.Pdf.UI.Annotations
{
    public enum PdfAnnotationInteractionMode
    {
        Edit
    }

    // In Edit mode the user moves an annotation (dragging inside it) or sizes it (dragging an edge or
    // corner); when the mouse is let go, the active interaction controller raises InteractionFinished.
    public class PdfAnnotationTool : VisualTool
    {
        const float Grip = 5;
        Controller active;
        int edges;
        RectangleF start;

        public PdfAnnotationTool(bool ignored)
        {
        }

        public event EventHandler<PropertyChangedEventArgs<IInteractionController>> ActiveInteractionControllerChanged;

        public PdfAnnotationInteractionMode InteractionMode { get; set; }

        public PdfPage FocusedPage => Viewer?.FocusedPage;

        public void InvalidateAnnotations(PdfAnnotationList annotations)
        {
            Viewer?.Invalidate();
        }

        IEnumerable<PdfSquareAnnotation> Editable => FocusedPage?.Annotations?.OfType<PdfSquareAnnotation>().Reverse()
            .Where(a => (a.Flags & (PdfAnnotationFlags.Locked | PdfAnnotationFlags.NoView)) == 0) ?? new PdfSquareAnnotation[0];

        // -1 outside; else the edges under the point: 1 left, 2 top, 4 right, 8 bottom (0: inside).
        static int Edges(RectangleF r, Point p)
        {
            if (p.X < r.Left - Grip || p.X > r.Right + Grip || p.Y < r.Top - Grip || p.Y > r.Bottom + Grip)
            {
                return -1;
            }
            return (Math.Abs(p.X - r.Left) <= Grip ? 1 : Math.Abs(p.X - r.Right) <= Grip ? 4 : 0)
                | (Math.Abs(p.Y - r.Top) <= Grip ? 2 : Math.Abs(p.Y - r.Bottom) <= Grip ? 8 : 0);
        }

        internal override bool Begin(MouseEventArgs e)
        {
            PdfSquareAnnotation hit = Editable.FirstOrDefault(a => (edges = Edges(Viewer.PageToClient(a.Rectangle), e.Location)) >= 0);
            if (hit == null || InteractionMode != PdfAnnotationInteractionMode.Edit)
            {
                return false;
            }
            if (active?.Annotation != hit)
            {
                Controller old = active;
                active = new Controller { Annotation = hit };
                ActiveInteractionControllerChanged?.Invoke(this, new PropertyChangedEventArgs<IInteractionController>(old, active));
            }
            start = hit.Rectangle;
            return true;
        }

        internal override void Hover(MouseEventArgs e)
        {
            if (FocusedPage != null)
            {
                int hover = Editable.Select(a => Edges(Viewer.PageToClient(a.Rectangle), e.Location)).Where(g => g >= 0).DefaultIfEmpty(-1).First();
                Viewer.Cursor = hover < 0 ? Cursors.Default : hover == 0 ? Cursors.SizeAll : hover == 1 || hover == 4 ? Cursors.SizeWE
                    : hover == 2 || hover == 8 ? Cursors.SizeNS : hover == 3 || hover == 12 ? Cursors.SizeNWSE : Cursors.SizeNESW;
            }
        }

        // Moves the edges under the press (all of them when it was inside) by the drag, in points.
        internal override void Drag()
        {
            PointF a = Viewer.ClientToPage(Start.Value), b = Viewer.ClientToPage(End);
            float dx = b.X - a.X, dy = b.Y - a.Y;
            float left = start.Left + (edges == 0 || (edges & 1) != 0 ? dx : 0), right = start.Right + (edges == 0 || (edges & 4) != 0 ? dx : 0);
            float top = start.Bottom + (edges == 0 || (edges & 2) != 0 ? dy : 0), bottom = start.Top + (edges == 0 || (edges & 8) != 0 ? dy : 0);
            active.Annotation.Rectangle = RectangleF.FromLTRB(Math.Min(left, right), Math.Min(bottom, top),
                Math.Max(Math.Max(left, right), Math.Min(left, right) + 2), Math.Max(Math.Max(bottom, top), Math.Min(bottom, top) + 2));
        }

        internal override void Finish(Rectangle span)
        {
            active.Finish();
        }

        internal override void Paint(Graphics g)
        {
            foreach (PdfSquareAnnotation a in Editable)
            {
                RectangleF r = Viewer.PageToClient(a.Rectangle);
                foreach (PointF p in new[] { r.Location, new PointF(r.Right, r.Top), new PointF(r.Left, r.Bottom), new PointF(r.Right, r.Bottom) })
                {
                    g.FillRectangle(Brushes.White, p.X - 3, p.Y - 3, 6, 6);
                    g.DrawRectangle(Pens.Black, p.X - 3, p.Y - 3, 6, 6);
                }
            }
        }

        class Controller : IInteractionController
        {
            internal PdfSquareAnnotation Annotation;

            public event EventHandler<InteractionEventArgs> InteractionFinished;

            internal void Finish()
            {
                InteractionFinished?.Invoke(this, new InteractionEventArgs());
            }
        }
    }
}
