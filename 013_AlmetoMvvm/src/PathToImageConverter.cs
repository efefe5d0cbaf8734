/*
 * WPF binding converter that turns a path value into an Image control showing the bitmap at that
 * path. A null value returns Binding.DoNothing, so the target keeps its value, and converting back
 * is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Almeto.Mvvm
{
    public class PathToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Binding.DoNothing;
            }
            var path = value.ToString();
            // A boxed UriKind parameter decides how the path is read. Any other parameter, or
            // none, falls back to a relative URI.
            var uriKind = parameter as UriKind? ?? UriKind.Relative;
            var image = new BitmapImage(new System.Uri(path, uriKind));
            return new Image() { Source = image };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
