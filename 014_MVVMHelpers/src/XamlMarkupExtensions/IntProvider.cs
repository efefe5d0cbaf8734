using System;
using System.Windows.Markup;

namespace MVVMHelpers.XamlMarkupExtensions
{
    /// <summary>
    /// Convert string value to int
    /// </summary>
    /// <remarks>
    /// Use in xaml:
    /// <local:UserObject UserValue="{local:IntProvider Value=50}"/>
    /// </remarks>
    public class IntProvider : MarkupExtension
    {
        /// <summary>
        /// Standard constructor
        /// </summary>
        public IntProvider()
        {
        }

        /// <summary>
        /// Parameterizable constructor
        /// </summary>
        /// <param name="value">Value from xaml</param>
        public IntProvider(string value)
        {
            Value = value;
        }

        /// <summary>
        /// String value to convert
        /// </summary>
        [ConstructorArgument("value")]
        public string Value { get; set; }


        /// <summary>
        /// Provide value method overridden
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Convert.ToInt32 returns 0 for a null string; text that is not an integer, such as
            // "0.5", throws a FormatException when the XAML loads.
            return Convert.ToInt32(Value);
        }
    }
}
