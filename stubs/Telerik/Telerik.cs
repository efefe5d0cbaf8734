// Stand-in for the Telerik UI controls, a commercial suite that is not served here: plain WPF
// controls with only the members that ControlExtensions and TelerikExtensions use. The real
// controls' looks and behaviour are not rebuilt.
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Map;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Makes a RadTabItem for each tab given through ItemsSource, as the real control does.
    /// </summary>
    public class RadTabControl : TabControl
    {
        protected override DependencyObject GetContainerForItemOverride() => new RadTabItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is RadTabItem;
    }

    public class RadTabItem : TabItem
    {
    }

    /// <summary>
    /// A map control reduced to its visible area: SetView moves it and raises CenterChanged and
    /// ZoomChanged, as a user's pan and zoom would.
    /// </summary>
    public class RadMap : Control
    {
        public LocationRect LocationRect { get; private set; }

        public event EventHandler CenterChanged;

        public event EventHandler ZoomChanged;

        public void SetView(LocationRect locationRect)
        {
            LocationRect = locationRect;
            CenterChanged?.Invoke(this, EventArgs.Empty);
            ZoomChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Telerik.Windows.Controls.Map
{
    /// <summary>
    /// A geographic rectangle given by its north and south latitudes and west and east longitudes.
    /// </summary>
    public struct LocationRect : IEquatable<LocationRect>
    {
        public LocationRect(double north, double west, double south, double east)
        {
            North = north;
            West = west;
            South = south;
            East = east;
        }

        public double North { get; }

        public double West { get; }

        public double South { get; }

        public double East { get; }

        public bool Equals(LocationRect other) =>
            North == other.North && West == other.West && South == other.South && East == other.East;

        public override bool Equals(object obj) => obj is LocationRect other && Equals(other);

        public override int GetHashCode() => (North, West, South, East).GetHashCode();

        public static bool operator ==(LocationRect left, LocationRect right) => left.Equals(right);

        public static bool operator !=(LocationRect left, LocationRect right) => !left.Equals(right);
    }
}

namespace Telerik.Windows.Controls.Gauge
{
    /// <summary>
    /// A gauge's scale: the range its indicators show.
    /// </summary>
    public class ScaleBase : Control
    {
        public double Min { get; set; }

        public double Max { get; set; }
    }

    /// <summary>
    /// A gauge's needle or bar, placed inside a scale, showing Value.
    /// </summary>
    public class GraphicIndicator : FrameworkElement
    {
        public double Value { get; set; }
    }
}
