/*
 * TypeConverter that exposes the enum icon lookup through TypeDescriptor: it offers conversion to
 * string or ImageSource and refuses conversion from any type.
 */
using System.Globalization;
using System;
using System.ComponentModel;

namespace Almeto.Mvvm
{
    public class EnumIconTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Returns null instead of throwing for any input.
            return null;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return EnumIconAttributeConverterHelper.CanConvert(destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Calls Convert directly, without CanConvert. It returns null for a value that is not
            // an enum or has no icon.
            return EnumIconAttributeConverterHelper.Convert(value, destinationType);
        }
    }
}
