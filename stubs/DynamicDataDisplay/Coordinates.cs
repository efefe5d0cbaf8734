// Part of the DynamicDataDisplay stand-in: data rectangles and the linear mapping between the
// viewport's visible data area and its screen output. Data and viewport coordinates are the same
// here; a graph's own DataTransform is applied by the graph.
using System;
using System.Windows;

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>
    /// A rectangle in data coordinates, Y growing upwards.
    /// </summary>
    public struct DataRect
    {
        public DataRect(double xMin, double yMin, double width, double height)
        {
            XMin = xMin;
            YMin = yMin;
            Width = width;
            Height = height;
        }

        public DataRect(Point point1, Point point2)
            : this(Math.Min(point1.X, point2.X), Math.Min(point1.Y, point2.Y), Math.Abs(point2.X - point1.X), Math.Abs(point2.Y - point1.Y))
        {
        }

        public double XMin { get; set; }

        public double YMin { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double XMax => XMin + Width;

        public double YMax => YMin + Height;

        /// <summary>
        /// Scales the width by factor around center.X; the Y range is kept.
        /// </summary>
        public DataRect ZoomX(Point center, double factor) =>
            new DataRect(center.X - (center.X - XMin) * factor, YMin, Width * factor, Height);
    }

    public sealed class CoordinateTransform
    {
        public CoordinateTransform(DataRect visible, Rect output)
        {
            Visible = visible;
            Output = output;
        }

        public DataRect Visible { get; }

        public Rect Output { get; }

        public Point ViewportToScreen(Point point) => new Point(
            Output.Left + (point.X - Visible.XMin) * Output.Width / Visible.Width,
            Output.Bottom - (point.Y - Visible.YMin) * Output.Height / Visible.Height);

        public Point ScreenToViewport(Point point) => new Point(
            Visible.XMin + (point.X - Output.Left) * Visible.Width / Output.Width,
            Visible.YMin + (Output.Bottom - point.Y) * Visible.Height / Output.Height);
    }

    public static class CoordinateTransformExtensions
    {
        public static Point ScreenToViewport(this Point point, CoordinateTransform transform) => transform.ScreenToViewport(point);

        public static Point ScreenToData(this Point point, CoordinateTransform transform) => transform.ScreenToViewport(point);

        public static Point DataToScreen(this Point point, CoordinateTransform transform) => transform.ViewportToScreen(point);

        public static DataRect ScreenToViewport(this Rect rect, CoordinateTransform transform) =>
            new DataRect(transform.ScreenToViewport(rect.TopLeft), transform.ScreenToViewport(rect.BottomRight));

        public static Rect ScreenToData(this Rect rect, CoordinateTransform transform) =>
            rect.IsEmpty ? Rect.Empty : new Rect(transform.ScreenToViewport(rect.TopLeft), transform.ScreenToViewport(rect.BottomRight));
    }

    /// <summary>
    /// Maps a graph's data points to viewport points and back.
    /// </summary>
    public abstract class DataTransform
    {
        public abstract Point DataToViewport(Point pt);

        public abstract Point ViewportToData(Point pt);
    }

    public sealed class LambdaDataTransform : DataTransform
    {
        private readonly Func<Point, Point> _dataToViewport;
        private readonly Func<Point, Point> _viewportToData;

        public LambdaDataTransform(Func<Point, Point> dataToViewport, Func<Point, Point> viewportToData)
        {
            _dataToViewport = dataToViewport;
            _viewportToData = viewportToData;
        }

        public override Point DataToViewport(Point pt) => _dataToViewport(pt);

        public override Point ViewportToData(Point pt) => _viewportToData(pt);
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Common
{
    public static class DoubleExtensions
    {
        public static bool IsNaN(this double value) => double.IsNaN(value);

        public static bool IsInfinite(this double value) => double.IsInfinity(value);
    }
}
