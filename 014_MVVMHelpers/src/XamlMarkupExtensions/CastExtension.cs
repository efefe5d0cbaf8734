using System;
using System.ComponentModel;
using System.Windows.Markup;

namespace MVVMHelpers.XamlMarkupExtensions
{
    /// <summary>
    /// Cast string value from xaml to user value
    /// </summary>
    /// <remarks>
    /// Use in xaml:
    /// <local:UserObject UserValue="{local:CastExtension Value=0.98, CastType={x:Type sys:Double}}"/>
    /// </remarks>
    public class CastExtension : MarkupExtension
    {
        /// <summary>
        /// Standard constructor
        /// </summary>
        public CastExtension()
        {

        }

        /// <summary>
        /// Parameterizable constructor
        /// </summary>
        /// <param name="value">Value from xaml</param>
        /// <param name="castType">CastType from xaml</param>
        public CastExtension(string value, Type castType)
        {
            Value = value;
            CastType = castType;
        }

        /// <summary>
        /// String value to convert
        /// </summary>
        [ConstructorArgument("value")]
        public string Value { get; set; }

        /// <summary>
        /// Type on which you want to convert
        /// </summary>
        [ConstructorArgument("castType")]
        public Type CastType { get; set; }

        /// <summary>
        /// Shared converter for string, used to turn the XAML text into CastType.
        /// </summary>
        private static readonly TypeConverter StringTypeConverter = TypeDescriptor.GetConverter(typeof(string));

        /// <summary>
        /// Provide value method overridden
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Null is returned when Value is missing or the string converter cannot produce
            // CastType, so loading does not fail on an unsupported type.
            if (Value != null && StringTypeConverter.CanConvertTo(CastType))
            {
                return StringTypeConverter.ConvertTo(Value, CastType);
            }
            else
            {
                return null;
            }
        }
    }
}
