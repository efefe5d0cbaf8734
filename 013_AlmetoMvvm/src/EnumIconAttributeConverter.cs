/*
 * One-way binding converter from an enum value to the path or image given by its
 * EnumIconAttribute.
 */
using System.Windows.Data;
using System.Globalization;
using System;

namespace Almeto.Mvvm
{
    public class EnumIconAttributeConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing leaves the target unchanged, rather than setting null, when there
            // is no icon or the target type is neither string nor ImageSource.
            return EnumIconAttributeConverterHelper.ConvertIf(value, targetType) ?? Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
