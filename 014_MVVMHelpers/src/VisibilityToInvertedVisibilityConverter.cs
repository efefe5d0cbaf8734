using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MVVMHelpers
{
    /// <summary>
    /// Converter with Visibility to inverted Visibility
    /// </summary>
    public class VisibilityToInvertedVisibilityConverter : IValueConverter
    {


        /// <summary>
        /// Convert Visibility to inverted Visibility
        /// </summary>
        /// <param name="value">Visibility value</param>
        /// <param name="targetType">Target type</param>
        /// <param name="parameter">Parameter</param>
        /// <param name="culture">Culture info</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Invert(value, parameter);
        }

        /// <summary>
        /// Convert from inverted visibility do Visibility
        /// </summary>
        /// <param name="value">Inverted Visibility</param>
        /// <param name="targetType">Target type</param>
        /// <param name="parameter">Parameter</param>
        /// <param name="culture">Culture info</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Invert(value, parameter);
        }

        /// <summary>
        /// Collapsed or Hidden becomes Visible; Visible becomes the Visibility passed as parameter,
        /// or Collapsed if none is given. Both directions use this same mapping.
        /// </summary>
        public object Invert(object value, object parameter)
        {
            try
            {
                var visibility = (Visibility)value;
                if (visibility == Visibility.Collapsed || visibility == Visibility.Hidden)
                    return Visibility.Visible;
                else
                {
                    if (parameter is Visibility)
                    {
                        return parameter;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
            catch (InvalidCastException)
            {
                // A value of another boxed type leaves the target unchanged instead of throwing.
                return Binding.DoNothing;
            }
        }
    }
}
