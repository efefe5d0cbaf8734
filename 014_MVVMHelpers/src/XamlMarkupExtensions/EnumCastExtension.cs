using System;
using System.Windows.Markup;

namespace MVVMHelpers.XamlMarkupExtensions
{
    /// <summary>
    /// Cast string value from xaml to user enum value
    /// </summary>
    /// <remarks>
    /// Use in xaml:
    /// <local:MyUserControl MyEnumProperty="{local:EnumCastExtension Value='FirstOption', CastType={x:Type sys:MyEnum}}"/>
    /// </remarks>
    public class EnumCastExtension : MarkupExtension
    {
        /// <summary>
        /// Standard constructor
        /// </summary>
        public EnumCastExtension()
        {

        }

        /// <summary>
        /// Parameterizable constructor
        /// </summary>
        /// <param name="value">The value of the enum member parameter</param>
        /// <param name="castType">Confirm which type Should the value be parsed</param>
        public EnumCastExtension(string value, Type castType)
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
            // Case-sensitive parse; a comma-separated list of names combines flag members. Throws
            // if CastType is not an enum or Value names no member, which surfaces as a load error.
            return Enum.Parse(CastType, Value);
        }
    }
}
