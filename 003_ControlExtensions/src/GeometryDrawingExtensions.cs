/*
 * Turns a text string into outline geometry for a GeometryDrawing through attached properties.
 * Setting Text runs the change callback, which builds a typeface from the font properties and lays
 * the text out with FormattedText. The callback then stores the outline in the drawing's Geometry,
 * placed so that its baseline sits at Coordinates. Only a change to Text rebuilds the geometry.
 * Later changes to the font or to Coordinates take effect the next time Text changes, so they must
 * be set before Text.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace ControlExtensions
{
    public class GeometryDrawingExtensions : DependencyObject
    {
        /// <summary>
        /// Defaults to null. The callback fires only when the new value differs from the old one,
        /// so setting the same text again does not rebuild the geometry.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.RegisterAttached("Text", typeof(string), typeof(GeometryDrawingExtensions),
                new UIPropertyMetadata(null, OnTextChanged));

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The target must be a GeometryDrawing; the cast throws on any other object.
            GeometryDrawing gd = (GeometryDrawing)d;
            gd.Geometry = BuildGeometry(gd, e.NewValue);
        }

        private static Geometry BuildGeometry(GeometryDrawing gd, object value)
        {
            // A null text returns null, which clears the drawing's Geometry.
            var text = value?.ToString();
            if (text == null)
                return null;

            // FontFamily has no default metadata, so it is null unless set; the system message
            // font stands in then.
            FontFamily fontFamily = GeometryDrawingExtensions.GetFontFamily(gd) ?? SystemFonts.MessageFontFamily;
            FontStyle fontStyle = GeometryDrawingExtensions.GetFontStyle(gd);
            FontWeight fontWeight = GeometryDrawingExtensions.GetFontWeight(gd);
            FontStretch fontStretch = GeometryDrawingExtensions.GetFontStretch(gd);

            // Style, weight and stretch fall back to their registered defaults when they are not
            // set.
            Typeface typeface = new Typeface(fontFamily, fontStyle, fontWeight, fontStretch);
            double size = GeometryDrawingExtensions.GetFontSize(gd);
            // The brush is not kept. BuildGeometry returns only the outline, and the
            // GeometryDrawing's own Brush and Pen paint it.
            FormattedText ft = new FormattedText(
                text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                typeface, size, Brushes.Black);

            Point actualLocation = GeometryDrawingExtensions.GetCoordinates(gd);
            // BuildGeometry takes the top-left origin of the text, so subtracting Baseline makes
            // Coordinates name the baseline point. For example, Coordinates (10, 100) with a
            // baseline of 40 units gives an origin of (10, 60), and the letters stand on y = 100.
            actualLocation.Y -= ft.Baseline;
            return ft.BuildGeometry(actualLocation);
        }

        public static string GetText(GeometryDrawing obj)
        {
            return (string)obj.GetValue(TextProperty);
        }

        public static void SetText(GeometryDrawing obj, string value)
        {
            obj.SetValue(TextProperty, value);
        }

        /// <summary>
        /// Has no metadata, so the default is Point (0, 0), and a change does not rebuild the
        /// geometry.
        /// </summary>
        public static readonly DependencyProperty CoordinatesProperty =
            DependencyProperty.RegisterAttached("Coordinates", typeof(Point), typeof(GeometryDrawingExtensions));

        public static Point GetCoordinates(GeometryDrawing obj)
        {
            return (Point)obj.GetValue(CoordinatesProperty);
        }

        public static void SetCoordinates(GeometryDrawing obj, Point value)
        {
            obj.SetValue(CoordinatesProperty, value);
        }

        public static readonly DependencyProperty FontFamilyProperty =
            DependencyProperty.RegisterAttached("FontFamily", typeof(FontFamily), typeof(GeometryDrawingExtensions));

        public static FontFamily GetFontFamily(GeometryDrawing obj)
        {
            return (FontFamily)obj.GetValue(FontFamilyProperty);
        }

        public static void SetFontFamily(GeometryDrawing obj, FontFamily value)
        {
            obj.SetValue(FontFamilyProperty, value);
        }

        /// <summary>
        /// The default is read from SystemFonts once, when this static field is initialized, and
        /// does not follow later system changes.
        /// </summary>
        public static readonly DependencyProperty FontStyleProperty =
            DependencyProperty.RegisterAttached("FontStyle", typeof(FontStyle), typeof(GeometryDrawingExtensions),
                new PropertyMetadata(SystemFonts.MessageFontStyle));

        public static FontStyle GetFontStyle(GeometryDrawing obj)
        {
            return (FontStyle)obj.GetValue(FontStyleProperty);
        }

        public static void SetFontStyle(GeometryDrawing obj, FontStyle value)
        {
            obj.SetValue(FontStyleProperty, value);
        }

        /// <summary>
        /// The default is captured from SystemFonts in the same way as FontStyle's.
        /// </summary>
        public static readonly DependencyProperty FontWeightProperty =
            DependencyProperty.RegisterAttached("FontWeight", typeof(FontWeight), typeof(GeometryDrawingExtensions),
                new PropertyMetadata(SystemFonts.MessageFontWeight));

        public static FontWeight GetFontWeight(GeometryDrawing obj)
        {
            return (FontWeight)obj.GetValue(FontWeightProperty);
        }

        public static void SetFontWeight(GeometryDrawing obj, FontWeight value)
        {
            obj.SetValue(FontWeightProperty, value);
        }

        public static readonly DependencyProperty FontStretchProperty =
            DependencyProperty.RegisterAttached("FontStretch", typeof(FontStretch), typeof(GeometryDrawingExtensions),
                new PropertyMetadata(FontStretches.Normal));

        public static FontStretch GetFontStretch(GeometryDrawing obj)
        {
            return (FontStretch)obj.GetValue(FontStretchProperty);
        }

        public static void SetFontStretch(GeometryDrawing obj, FontStretch value)
        {
            obj.SetValue(FontStretchProperty, value);
        }

        /// <summary>
        /// Defaults to 48.0, in the device-independent units that FormattedText takes as its em
        /// size.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty =
            DependencyProperty.RegisterAttached("FontSizeProperty", typeof(double), typeof(GeometryDrawingExtensions), new PropertyMetadata(48.0d));

        public static double GetFontSize(GeometryDrawing obj)
        {
            return (double)obj.GetValue(FontSizeProperty);
        }

        public static void SetFontSize(GeometryDrawing obj, double value)
        {
            obj.SetValue(FontSizeProperty, value);
        }
    }
}
