// Part of the DynamicDataDisplay stand-in: the base of a plotter's mouse navigation, which hands
// the plotter's mouse events and visible-area changes to its virtual methods, and the adorner that
// outlines a selection.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Microsoft.Research.DynamicDataDisplay.Navigation
{
    public abstract class MouseNavigationBase : ContentControl, IPlotterElement
    {
        public Plotter2D Plotter { get; private set; }

        Plotter IPlotterElement.Plotter => Plotter;

        public Viewport2D Viewport => Plotter?.Viewport;

        public void OnPlotterAttached(Plotter plotter)
        {
            Plotter = (Plotter2D)plotter;
            Plotter.MouseDown += OnMouseDownRaised;
            Plotter.MouseMove += OnMouseMoveRaised;
            Plotter.MouseUp += OnMouseUpRaised;
            Plotter.MouseWheel += OnMouseWheelRaised;
            Plotter.Viewport.VisibleChanged += OnViewportVisibleChanged;
        }

        public void OnPlotterDetaching(Plotter plotter)
        {
            Plotter.MouseDown -= OnMouseDownRaised;
            Plotter.MouseMove -= OnMouseMoveRaised;
            Plotter.MouseUp -= OnMouseUpRaised;
            Plotter.MouseWheel -= OnMouseWheelRaised;
            Plotter.Viewport.VisibleChanged -= OnViewportVisibleChanged;
            Plotter = null;
        }

        private void OnMouseDownRaised(object sender, MouseButtonEventArgs e) => OnPlotterMouseDown(e);

        private void OnMouseMoveRaised(object sender, MouseEventArgs e) => OnPlotterMouseMove(e);

        private void OnMouseUpRaised(object sender, MouseButtonEventArgs e) => OnPlotterMouseUp(e);

        private void OnMouseWheelRaised(object sender, MouseWheelEventArgs e) => OnPlotterMouseWheel(e);

        private void OnViewportVisibleChanged(object sender, VisibleChangedEventArgs e) => OnVisibleChanged(e.NewRect, e.OldRect);

        protected virtual void OnPlotterMouseDown(MouseButtonEventArgs e)
        {
        }

        protected virtual void OnPlotterMouseMove(MouseEventArgs e)
        {
        }

        protected virtual void OnPlotterMouseUp(MouseButtonEventArgs e)
        {
        }

        protected virtual void OnPlotterMouseWheel(MouseWheelEventArgs e)
        {
        }

        protected virtual void OnVisibleChanged(DataRect newRect, DataRect oldRect)
        {
        }
    }

    /// <summary>
    /// Outlines Border, in screen coordinates, over the adorned element.
    /// </summary>
    public class RectangleSelectionAdorner : Adorner
    {
        private static readonly Pen BorderPen = new Pen(Brushes.Blue, 1);

        public RectangleSelectionAdorner(UIElement element) : base(element)
        {
        }

        public Rect? Border { get; set; }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (Border.HasValue && !Border.Value.IsEmpty)
                drawingContext.DrawRectangle(null, BorderPen, Border.Value);
        }
    }
}
