using System;
using System.Windows.Markup;

namespace MVVMHelpers.XamlMarkupExtensions
{

    /// <summary>
    /// Markup extension for enums
    /// </summary>
    /// <remarks>
    /// xaml:
    /// <control:MyUserControl MyEnumProperty="{local:EnumValuesExtension {x:Type sys:DayOfWeek}}"/>
    /// </remarks>
    public class EnumValuesExtension : MarkupExtension
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public EnumValuesExtension()
        {

        }

        /// <summary>
        /// Constructor with type of the enum
        /// </summary>
        /// <param name="enumType">Enum type</param>
        /// <remarks>
        /// xaml:
        /// <control:MyUserControl MyEnumProperty="{local:EnumValuesExtension {x:Type sys:DayOfWeek}}"/>
        /// </remarks>
        public EnumValuesExtension(Type enumType)
        {
            EnumType = enumType;
        }

        /// <summary>
        /// Type of the enum
        /// </summary>
        [ConstructorArgument("enumType")]
        public Type EnumType { get; set; }

        /// <summary>
        /// Provide extension values
        /// </summary>
        /// <param name="serviceProvider">Service provider</param>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Without EnumType the target gets null. Enum.GetValues lists members in order of
            // their underlying values, e.g. Sunday through Saturday for DayOfWeek.
            if (EnumType != null)
            {
                return Enum.GetValues(EnumType);
            }
            else
            {
                return null;
            }
        }
    }


}
