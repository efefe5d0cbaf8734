using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace MVVMHelpers.XamlMarkupExtensions
{
    /// <summary>
    /// Converting number values. If value is not string.
    /// </summary>
    /// <example>
    /// <TextBlock Text = "{local:StringFormatExtension Format=\{0:00\}, Value={Binding Path=TotalSeconds}, ValueType={x:Type sys:Double}}" />
    /// </example>
    /// <remarks>
    /// set in xaml:
    /// xmlns:sys="clr-namespace:System;assembly=mscorlib"
    /// </remarks>
    public class StringFormatExtension : MarkupExtension
    {

        /// <summary>
        /// Default constructor
        /// </summary>
        public StringFormatExtension()
        {
        }


        /// <summary>
        /// User parameters constructor
        /// </summary>
        /// <param name="format">Format can be changed - adding letters in {0}mm</param>
        /// <param name="value">Value binding path example:  Binding Path=TotalSeconds</param>
        /// <param name="valueType">Value type double, float, Int, etc.</param>
        public StringFormatExtension(string format, object value, Type valueType)
        {
            Format = format;
            Value = value;
            ValueType = valueType;
        }

        /// <summary>
        /// String format the same as StringFormat=
        /// </summary>
        /// <example>
        /// {0:0.00}
        /// </example>
        [ConstructorArgument("format")]
        public string Format { get; set; }

        /// <summary>
        /// Value to converting binding when value is eg: double type
        /// </summary>
        [ConstructorArgument("value")]
        public object Value { get; set; }

        /// <summary>
        /// Value types double, float, Int, etc.
        /// </summary>
        public Type ValueType { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // A bound Value reaches here as the binding itself, which then formats its source
            // value, so the text follows the source; ValueType does not apply to it.
            if (Value is MarkupExtension)
                return ProvideBindingValue(serviceProvider);
            // When ValueType is set, Value is converted first so numeric formats apply: 7 as Int32
            // with format {0:00} gives "07".
            var value = ValueType != null ? Convert.ChangeType(Value, ValueType) : Value;
            // Format is required; string.Format throws on a null format.
            return string.Format(Format, value);
        }

        private object ProvideBindingValue(IServiceProvider serviceProvider)
        {
            var binding = (BindingBase)Value;
            binding.StringFormat = Format;
            return binding.ProvideValue(serviceProvider);
        }
    }


}
