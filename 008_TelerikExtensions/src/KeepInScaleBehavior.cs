/*
 * Keeps a gauge indicator's value inside the range of its enclosing scale. The ControlledValue
 * dependency property is coerced against the Min and Max of the nearest ScaleBase ancestor, and
 * every change is copied onto the attached GraphicIndicator's Value. The scale is found by walking
 * visual parents on attach, or later during coercion if it was not found yet.
 */
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media;
using Telerik.Windows.Controls.Gauge;

namespace TelerikExtensions
{
    public class KeepInScaleBehavior : Behavior<GraphicIndicator>
    {
        /// <summary>
        /// Coercion runs before the changed callback, so the callback only sees a clamped value.
        /// </summary>
        public static readonly DependencyProperty ControlledValueProperty =
            DependencyProperty.Register("ControlledValue", typeof(double), typeof(KeepInScaleBehavior),
                new PropertyMetadata(0d, OnControlledValueChanged, CoerceControlledValue));

        /// <summary>
        /// Cached nearest scale ancestor; stays null when no ScaleBase is above the indicator.
        /// </summary>
        ScaleBase _scale;

        public double ControlledValue
        {
            get { return (double)GetValue(ControlledValueProperty); }
            set { SetValue(ControlledValueProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            _scale = GetScale();
            // A value set before attaching is clamped and pushed to the indicator now.
            CoerceValue(ControlledValueProperty);
            // Assigned directly because the changed callback does not fire when coercion leaves
            // the effective value unchanged.
            AssociatedObject.Value = ControlledValue;
        }

        ScaleBase GetScale()
        {
            // Climbs the visual tree one parent at a time until it reaches a ScaleBase or the
            // root, and returns null in the latter case.
            DependencyObject dependencyObject = VisualTreeHelper.GetParent(this.AssociatedObject);
            ScaleBase scale = dependencyObject as ScaleBase;

            while (dependencyObject != null && scale == null)
            {
                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
                scale = dependencyObject as ScaleBase;
            }

            return scale;
        }

        private static object CoerceControlledValue(DependencyObject d, object baseValue)
        {
            KeepInScaleBehavior behavior = (KeepInScaleBehavior)d;
            if (behavior.AssociatedObject == null)
            {
                // Before attach, or without a scale, there are no bounds, so the value passes
                // through unclamped.
                return baseValue;
            }

            if (behavior._scale == null)
            {
                behavior._scale = behavior.GetScale();
            }

            if (behavior._scale == null)
            {
                return baseValue;
            }

            double value = (double)baseValue;
            // With Min 0 and Max 100, 150 becomes 100, -5 becomes 0, and 40 is kept.
            if (value < behavior._scale.Min)
            {
                value = behavior._scale.Min;
            }
            else if (value > behavior._scale.Max) 
            {
                value = behavior._scale.Max;
            }

            return value;
        }

        private static void OnControlledValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            KeepInScaleBehavior behavior = (KeepInScaleBehavior)d;
            if (behavior.AssociatedObject != null)
            {
                behavior.AssociatedObject.Value = (double)e.NewValue;
            }
        }
    }
}
