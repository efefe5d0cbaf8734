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
        /// Provide value method overridden
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // CastType's own converter turns the XAML text into it. Null is returned when Value is
            // missing or that converter cannot read text, so loading does not fail on an
            // unsupported type.
            var converter = TypeDescriptor.GetConverter(CastType);
            if (Value != null && converter.CanConvertFrom(typeof(string)))
            {
                return converter.ConvertFromInvariantString(Value);
            }
            else
            {
                return null;
            }
        }
    }
}
