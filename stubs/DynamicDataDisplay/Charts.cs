// Part of the DynamicDataDisplay stand-in: graphs, lines and panels that a plotter holds. Each keeps
// its settings and its plotter; drawing is not rebuilt.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.DataSources;

namespace Microsoft.Research.DynamicDataDisplay
{
    public class LineGraph : FrameworkElement, IPlotterElement
    {
        public LineGraph(IPointDataSource dataSource)
        {
            DataSource = dataSource;
        }

        public IPointDataSource DataSource { get; }

        public Brush Stroke { get; set; }

        public double StrokeThickness { get; set; }

        public DataTransform DataTransform { get; set; }

        public Plotter Plotter { get; private set; }

        public void OnPlotterAttached(Plotter plotter) => Plotter = plotter;

        public void OnPlotterDetaching(Plotter plotter) => Plotter = null;
    }

    public static class Plotter2DExtensions
    {
        public static LineGraph AddLineGraph(this Plotter2D plotter, IPointDataSource pointSource, double lineThickness)
        {
            var graph = new LineGraph(pointSource) { StrokeThickness = lineThickness };
            plotter.Children.Add(graph);
            return graph;
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    public interface IPointDataSource
    {
        IEnumerable<Point> GetPoints();
    }

    /// <summary>
    /// Reads the points from the collection each time, so later changes are seen.
    /// </summary>
    public sealed class EnumerablePointDataSource : IPointDataSource
    {
        private readonly IEnumerable<Point> _points;

        public EnumerablePointDataSource(IEnumerable<Point> points)
        {
            _points = points;
        }

        public IEnumerable<Point> GetPoints() => _points;
    }

    public static class DataSourceExtensions
    {
        public static IPointDataSource AsDataSource(this IEnumerable<Point> points) => new EnumerablePointDataSource(points);
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    /// <summary>
    /// A panel whose children are placed by their ViewportBounds, in data coordinates.
    /// </summary>
    public class ViewportPanel : Panel
    {
        /// <summary>
        /// This stub stores each child's ViewportBounds but adds no measure or arrange override, so
        /// WPF's Panel base leaves the children unplaced; DynamicDataDisplay places each child at
        /// its ViewportBounds.
        /// </summary>
        public static readonly DependencyProperty ViewportBoundsProperty =
            DependencyProperty.RegisterAttached("ViewportBounds", typeof(DataRect), typeof(ViewportPanel), new PropertyMetadata(default(DataRect)));

        public static void SetViewportBounds(DependencyObject obj, DataRect value) => obj.SetValue(ViewportBoundsProperty, value);
    }

    public class ViewportHostPanel : ViewportPanel, IPlotterElement
    {
        public Plotter Plotter { get; private set; }

        public void OnPlotterAttached(Plotter plotter) => Plotter = plotter;

        public void OnPlotterDetaching(Plotter plotter) => Plotter = null;
    }

    /// <summary>
    /// A vertical line at X = Value.
    /// </summary>
    public class VerticalLine : FrameworkElement, IPlotterElement
    {
        public double Value { get; set; }

        public Brush Stroke { get; set; }

        public double StrokeThickness { get; set; } = 1;

        public Plotter Plotter { get; private set; }

        public void OnPlotterAttached(Plotter plotter) => Plotter = plotter;

        public void OnPlotterDetaching(Plotter plotter) => Plotter = null;
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Charts.Navigation
{
    /// <summary>
    /// Lines that follow the mouse cursor over the plotter.
    /// </summary>
    public class CursorCoordinateGraph : FrameworkElement, IPlotterElement
    {
        public bool ShowHorizontalLine { get; set; } = true;

        public Plotter Plotter { get; private set; }

        /// <summary>
        /// Attaching only stores the plotter and hooks no mouse handlers, so in this stub nothing
        /// reacts to the cursor, unlike DynamicDataDisplay, where these lines follow the mouse over
        /// the plotter.
        /// </summary>
        public void OnPlotterAttached(Plotter plotter) => Plotter = plotter;

        public void OnPlotterDetaching(Plotter plotter) => Plotter = null;
    }
}
