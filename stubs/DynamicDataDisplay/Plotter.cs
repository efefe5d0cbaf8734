// Stand-in for the DynamicDataDisplay chart library, which is not served here. It is a renderer,
// so drawing is not rebuilt: the plotter keeps its elements, its visible area and the linear
// mapping between data and screen, with only the members that AnalisadorLogico2 uses.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.Research.DynamicDataDisplay.Navigation;

[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay")]

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>
    /// A part of a chart: a graph, a line, a panel or the mouse navigation.
    /// </summary>
    public interface IPlotterElement
    {
        Plotter Plotter { get; }

        void OnPlotterAttached(Plotter plotter);

        void OnPlotterDetaching(Plotter plotter);
    }

    public static class PlotterElementExtensions
    {
        public static void AddToPlotter(this IPlotterElement element, Plotter plotter) => plotter.Children.Add(element);

        public static void RemoveFromPlotter(this IPlotterElement element) => element.Plotter?.Children.Remove(element);
    }

    /// <summary>
    /// The elements of a plotter; each is attached when added and detached when removed, and the
    /// visual ones are laid in the plotter's main grid.
    /// </summary>
    public sealed class PlotterChildrenCollection : Collection<IPlotterElement>
    {
        private readonly Plotter _plotter;

        internal PlotterChildrenCollection(Plotter plotter)
        {
            _plotter = plotter;
        }

        protected override void InsertItem(int index, IPlotterElement item)
        {
            base.InsertItem(index, item);
            if (item is UIElement element)
                _plotter.MainGrid.Children.Add(element);
            item.OnPlotterAttached(_plotter);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            item.OnPlotterDetaching(_plotter);
            if (item is UIElement element)
                _plotter.MainGrid.Children.Remove(element);
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, IPlotterElement item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            while (Count > 0)
                RemoveItem(Count - 1);
        }
    }

    public abstract class Plotter : ContentControl
    {
        protected Plotter()
        {
            MainGrid = new Grid();
            Content = MainGrid;
            Children = new PlotterChildrenCollection(this);
        }

        public Grid MainGrid { get; }

        public PlotterChildrenCollection Children { get; }

        public void AddToPlotter(IPlotterElement element) => Children.Add(element);
    }

    /// <summary>
    /// A plotter with a viewport; the viewport's output follows the plotter's size.
    /// </summary>
    public abstract class Plotter2D : Plotter
    {
        protected Plotter2D()
        {
            Viewport = new Viewport2D();
            SizeChanged += (s, e) => Viewport.Output = new Rect(e.NewSize);
        }

        public Viewport2D Viewport { get; }
    }

    public class ChartPlotter : Plotter2D
    {
        private MouseNavigationBase _mouseNavigation;

        public Control MainHorizontalAxis { get; } = new Control();

        public Control MainVerticalAxis { get; } = new Control();

        public MouseNavigationBase MouseNavigation
        {
            get => _mouseNavigation;
            set
            {
                if (_mouseNavigation != null)
                    Children.Remove(_mouseNavigation);
                _mouseNavigation = value;
                if (value != null)
                    Children.Add(value);
            }
        }
    }

    /// <summary>
    /// The visible data area (Visible) and the screen area it is shown in (Output).
    /// </summary>
    public class Viewport2D
    {
        private DataRect _visible = new DataRect(0, 0, 1, 1);

        public static readonly DependencyProperty UsesApproximateContentBoundsComparisonProperty =
            DependencyProperty.RegisterAttached("UsesApproximateContentBoundsComparison", typeof(bool), typeof(Viewport2D), new PropertyMetadata(true));

        public static void SetUsesApproximateContentBoundsComparison(DependencyObject obj, bool value) =>
            obj.SetValue(UsesApproximateContentBoundsComparisonProperty, value);

        public event EventHandler<VisibleChangedEventArgs> VisibleChanged;

        public DataRect Visible
        {
            get => _visible;
            set
            {
                var old = _visible;
                _visible = value;
                if (!old.Equals(value))
                    VisibleChanged?.Invoke(this, new VisibleChangedEventArgs(value, old));
            }
        }

        public Rect Output { get; set; } = new Rect(0, 0, 1, 1);

        public bool UseApproximateContentBoundsComparison { get; set; } = true;

        public CoordinateTransform Transform => new CoordinateTransform(Visible, Output);
    }

    public class VisibleChangedEventArgs : EventArgs
    {
        public VisibleChangedEventArgs(DataRect newRect, DataRect oldRect)
        {
            NewRect = newRect;
            OldRect = oldRect;
        }

        public DataRect NewRect { get; }

        public DataRect OldRect { get; }
    }
}
