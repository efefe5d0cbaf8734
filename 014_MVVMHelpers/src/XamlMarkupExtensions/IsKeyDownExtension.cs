using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace MVVMHelpers.XamlMarkupExtensions
{
    /// <summary>
    /// Check if key is down
    /// </summary>
    /// <remarks>
    /// <xaml:IsKeyDownExtension Key="Right" />
    /// </remarks>
    public class IsKeyDownExtension : MarkupExtension
    {

        /// <summary>
        /// Key to observe
        /// </summary>
        /// <remarks>
        /// Keyboard keys enumeration
        /// </remarks>
        public Key Key
        {
            get;
            set;
        }


        /// <summary>
        /// Overrided provide value
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns>Is key down</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The key state is read once, when the XAML is loaded; later key presses do not update
            // the value.
            return Keyboard.IsKeyDown(Key);
        }
    }
}
