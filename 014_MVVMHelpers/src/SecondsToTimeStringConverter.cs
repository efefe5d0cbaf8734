using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Markup;
using System.Globalization;

namespace MVVMHelpers
{
    //It's not a required convention, but I often have the Convert and ConvertBack methods
    //validate input and return DependencyProperty.UnsetValue or Binding.DoNothing when the input
    //is invalid.  This effectively communicates when the binding doesn't know how to obtain a value.
    public class SecondsToTimeStringConverter : IValueConverter
    {
        /// <summary>
        /// Escaped colons and dot are literal separators in a custom TimeSpan format; 3723.5
        /// seconds shows as "01:02:03.500".
        /// </summary>
        private const string DefaultTimeSpanFormat = @"hh\:mm\:ss\.fff";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null value shows a placeholder instead of a time.
                if(value == null) { return "--:--"; }
                //try calling the conversion should throw an exception if there is a problem
                double valueDouble = ((IConvertible)value).ToDouble(culture);

                //Use an assumed default "timespan" format
                string useFormat = parameter == null ? DefaultTimeSpanFormat : parameter as string;

                // FromSeconds throws for NaN or out-of-range seconds, which falls through to the
                // return of no value below.
                TimeSpan time = TimeSpan.FromSeconds(valueDouble);
                return time.ToString(useFormat);
            }
            catch (Exception) { }
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string valueString = value as string;
            string useFormat = parameter == null ? DefaultTimeSpanFormat : parameter as string;
            TimeSpan valueTimeSpan;
            // Null text or text that does not match the format becomes zero seconds.
            if (!TimeSpan.TryParseExact(valueString, useFormat, culture, out valueTimeSpan))
            {
                valueTimeSpan = new TimeSpan();
            }

            return valueTimeSpan.TotalSeconds;
        }
    }
}
