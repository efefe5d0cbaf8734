/*
 * Keeps a RadMap's view and an attached VisibleArea property in step in both directions. Setting
 * the property calls SetView on the map, and the map's CenterChanged and ZoomChanged events write
 * the map's current LocationRect back into the property. Two static flags, shared by every map,
 * break the loop that each direction would otherwise start in the other.
 */
using System;
using System.Windows;
using Telerik.Windows.Controls;

namespace TelerikExtensions
{
    public class RadMapExtensions : DependencyObject
    {
        /// <summary>
        /// Cleared while SetView runs so that the map events it raises are ignored.
        /// </summary>
        static bool _handleEvents = true;
        /// <summary>
        /// Cleared while the event handler writes back, so OnVisibleAreaChanged does not call
        /// SetView again.
        /// </summary>
        static bool _handleValueChanged = true;

        public static readonly DependencyProperty VisibleAreaProperty = DependencyProperty.RegisterAttached("VisibleArea", typeof(Telerik.Windows.Controls.Map.LocationRect), typeof(RadMapExtensions),
            new FrameworkPropertyMetadata(default(Telerik.Windows.Controls.Map.LocationRect), OnVisibleAreaChanged));

        private static void OnVisibleAreaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!_handleValueChanged)
            {
                return;
            }

            RadMap map = d as RadMap;
            Telerik.Windows.Controls.Map.LocationRect oldValue = (Telerik.Windows.Controls.Map.LocationRect)e.OldValue;
            Telerik.Windows.Controls.Map.LocationRect newValue = (Telerik.Windows.Controls.Map.LocationRect)e.NewValue;

            // Events are subscribed when the property leaves its default value and unsubscribed
            // when it returns to it.
            if (oldValue == default(Telerik.Windows.Controls.Map.LocationRect))
            {
                map.CenterChanged += OnMapCenterOrZoomChanged;
                map.ZoomChanged += OnMapCenterOrZoomChanged;
            }

            if (newValue == default(Telerik.Windows.Controls.Map.LocationRect))
            {
                map.CenterChanged -= OnMapCenterOrZoomChanged;
                map.ZoomChanged -= OnMapCenterOrZoomChanged;
            }

            _handleEvents = false;
            map.SetView(newValue);
            _handleEvents = true;
        }

        private static void OnMapCenterOrZoomChanged(object sender, EventArgs e)
        {
            if (!_handleEvents)
            {
                return;
            }
         
            RadMap map = sender as RadMap;
            _handleValueChanged = false;
            // SetCurrentValue changes the value without replacing a binding set on the property,
            // so a two-way binding still carries the new area to its source.
            map.SetCurrentValue(VisibleAreaProperty, map.LocationRect);
            _handleValueChanged = true;
        }

        public static Telerik.Windows.Controls.Map.LocationRect GetVisibleArea(RadMap target)
        {
            return (Telerik.Windows.Controls.Map.LocationRect)target.GetValue(VisibleAreaProperty);
        }

        public static void SetVisibleArea(RadMap target, Telerik.Windows.Controls.Map.LocationRect value)
        {
            target.SetValue(VisibleAreaProperty, value);
        }
    }
}
