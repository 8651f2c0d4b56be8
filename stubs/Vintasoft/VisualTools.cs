// Stand-in for the Vintasoft Imaging SDK: the viewer's visual tools (zoom selection, text selection, pan, gray view).
// Text comes from PdfPig (see Pdf.cs); the PDF work is handed on to PDFsharp and PdfPig.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Vintasoft.Imaging.ImageProcessing.Color;
using Vintasoft.Imaging.Pdf.Tree;
using Vintasoft.Imaging.Text;

namespace Vintasoft.Imaging.UI.VisualTools
{
    // Gets the viewer's mouse while it is the viewer's VisualTool (or part of it) and paints over the page.
    // A tool that takes a left press (Begin) is dragged (Start to End) until the button is let go (Finish).
    public abstract class VisualTool
    {
        internal Point? Start;
        internal Point End;

        internal ImageViewer Viewer { get; private set; }

        internal virtual DesaturateCommand Command => null;

        internal Rectangle Span => Rectangle.FromLTRB(Math.Min(Start.Value.X, End.X), Math.Min(Start.Value.Y, End.Y),
            Math.Max(Start.Value.X, End.X), Math.Max(Start.Value.Y, End.Y));

        internal virtual void Attach(ImageViewer viewer)
        {
            Viewer = viewer;
        }

        internal virtual bool Down(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || Viewer.FocusedImage == null || !Begin(e))
            {
                return false;
            }
            Start = End = e.Location;
            return true;
        }

        internal virtual void Move(MouseEventArgs e)
        {
            if (Start == null)
            {
                Hover(e);
                return;
            }
            End = e.Location;
            Drag();
            Viewer.Invalidate();
        }

        internal virtual void Up(MouseEventArgs e)
        {
            if (Start != null)
            {
                Move(e);
                Rectangle span = Span;
                Start = null;
                Viewer.Invalidate();
                Finish(span);
            }
        }

        internal virtual bool Begin(MouseEventArgs e) => false;

        internal virtual void Hover(MouseEventArgs e)
        {
        }

        internal virtual void Drag()
        {
        }

        internal virtual void Finish(Rectangle span)
        {
        }

        internal virtual void Paint(Graphics g)
        {
        }

        internal void DrawFrame(Graphics g)
        {
            if (Start != null)
            {
                using (Pen pen = new Pen(Color.DimGray) { DashStyle = DashStyle.Dash })
                {
                    g.DrawRectangle(pen, Span);
                }
            }
        }
    }

    // Several tools at once: a press goes to the first that takes it.
    public class CompositeVisualTool : VisualTool
    {
        readonly VisualTool[] tools;
        VisualTool active;

        public CompositeVisualTool(params VisualTool[] tools)
        {
            this.tools = tools;
        }

        internal override DesaturateCommand Command => tools.Select(t => t.Command).FirstOrDefault(c => c != null);

        internal override void Attach(ImageViewer viewer)
        {
            base.Attach(viewer);
            foreach (VisualTool tool in tools)
            {
                tool.Attach(viewer);
            }
        }

        internal override bool Down(MouseEventArgs e)
        {
            active = tools.FirstOrDefault(t => t.Down(e));
            return active != null;
        }

        internal override void Move(MouseEventArgs e)
        {
            foreach (VisualTool tool in tools.Where(t => active == null || active == t))
            {
                tool.Move(e);
            }
        }

        internal override void Up(MouseEventArgs e)
        {
            active?.Up(e);
            active = null;
        }

        internal override void Paint(Graphics g)
        {
            foreach (VisualTool tool in tools)
            {
                tool.Paint(g);
            }
        }
    }

    // The user drags a rectangle; Rectangle (image pixels) is then set and BuildingFinished raised.
    public class ZoomSelectionTool : VisualTool
    {
        public event EventHandler BuildingFinished;

        public RectangleF Rectangle { get; private set; }

        internal override bool Begin(MouseEventArgs e) => true;

        internal override void Finish(Rectangle span)
        {
            PointF a = Viewer.PointToImageF(span.Location), b = Viewer.PointToImageF(span.Location + span.Size);
            Rectangle = RectangleF.FromLTRB(a.X, a.Y, b.X, b.Y);
            if (span.Width > 2 && span.Height > 2)
            {
                BuildingFinished?.Invoke(this, EventArgs.Empty);
            }
        }

        internal override void Paint(Graphics g) => DrawFrame(g);
    }

    // The user drags a rectangle over text; the letters in it are the SelectedRegion.
    public class TextSelectionTool : VisualTool
    {
        readonly Brush brush;
        PdfPage page;

        public TextSelectionTool(Brush brush)
        {
            this.brush = brush;
            CopyAction = new UIAction(() =>
            {
                if (SelectedRegion != null && !SelectedRegion.IsEmpty)
                {
                    Clipboard.SetText(SelectedRegion.TextContent);
                }
            });
        }

        public TextRegion SelectedRegion { get; private set; }

        // Copies the selected text to the clipboard.
        public UIAction CopyAction { get; }

        public void ClearSelection()
        {
            SelectedRegion = null;
            Viewer?.Invalidate();
        }

        internal override bool Begin(MouseEventArgs e)
        {
            page = Viewer.FocusedPage;
            SelectedRegion = null;
            return page != null;
        }

        internal override void Hover(MouseEventArgs e)
        {
            Viewer.Cursor = Cursors.IBeam;
        }

        internal override void Drag()
        {
            Rectangle span = Span;
            PointF a = Viewer.ClientToPage(span.Location), b = Viewer.ClientToPage(span.Location + span.Size);
            SelectedRegion = page.ExtractTextRegion(RectangleF.FromLTRB(a.X, b.Y, b.X, a.Y), false);
        }

        internal override void Paint(Graphics g)
        {
            if (SelectedRegion != null && page == Viewer.FocusedPage)
            {
                foreach (RectangleF line in SelectedRegion.Lines)
                {
                    g.FillRectangle(brush, Viewer.PageToClient(line));
                }
            }
            DrawFrame(g);
        }
    }

    public class UIAction
    {
        readonly Action action;

        internal UIAction(Action action)
        {
            this.action = action;
        }

        public void Execute() => action();
    }

    // The user drags the page to scroll it.
    public class PanTool : VisualTool
    {
        Point scroll;

        internal override bool Begin(MouseEventArgs e)
        {
            scroll = new Point(-Viewer.AutoScrollPosition.X, -Viewer.AutoScrollPosition.Y);
            Viewer.Cursor = Cursors.Hand;
            return true;
        }

        internal override void Drag()
        {
            Viewer.AutoScrollPosition = new Point(scroll.X - End.X + Start.Value.X, scroll.Y - End.Y + Start.Value.Y);
        }

        internal override void Finish(Rectangle span)
        {
            Viewer.Cursor = Cursors.Default;
        }
    }

    // While the viewer has it, the viewer shows its pages through ProcessingCommand (gray).
    public class ImageViewerProcessingTool : VisualTool
    {
        /// <summary>
        /// Only a DesaturateCommand can be set in this stub, whereas the SDK's tool takes any
        /// processing command.
        /// </summary>
        public DesaturateCommand ProcessingCommand { get; set; }

        internal override DesaturateCommand Command => ProcessingCommand;
    }
}

namespace Vintasoft.Imaging.UI.VisualTools.UserInteraction
{
    public interface IInteractionController
    {
        event EventHandler<InteractionEventArgs> InteractionFinished;
    }

    public class InteractionEventArgs : EventArgs
    {
    }
}
