/*
 * Finds the EnumIconAttribute on the enum member matching a value and returns its path as a string
 * or loads it as a BitmapImage. Both the binding converter and the type converter use it, with
 * null meaning no icon.
 */
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Reflection;
using System.Windows;
using System;

namespace Almeto.Mvvm
{
    internal static class EnumIconAttributeConverterHelper
    {
        public static bool CanConvert(Type targetType)
        {
            // Only exact type matches pass, so a target type of object or BitmapSource is
            // rejected.
            return (targetType == typeof(string)) || (targetType == typeof(ImageSource));
        }

        public static object Convert(object value, Type targetType)
        {
            if (value == null)
            {
                return null;
            }

            var type = value.GetType();
            if (!type.IsEnum)
            {
                return null;
            }

            // A value that names no single member, such as combined flags, gives a null name and
            // no icon.
            var enumText = Enum.GetName(type, value);
            if (enumText == null)
            {
                return null;
            }
            var fieldInfo = type.GetField(enumText);

            var attr = fieldInfo.GetCustomAttribute<EnumIconAttribute>();
            if (attr == null)
            {
                return null;
            }
            
            if (targetType == typeof(string))
            {
                return attr.ImgPath;
            }
            // Convert itself does not check CanConvert, so any target type other than string gets
            // a new BitmapImage on each call.
            return new BitmapImage(new Uri(attr.ImgPath, attr.PathUriKind));
        }

        public static object ConvertIf(object value, Type targetType)
        {
            if (!CanConvert(targetType))
            {
                return null;
            }

            return Convert(value, targetType);

        }


    }
}
