using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Markup;
using System.Globalization;

namespace MVVMHelpers
{
    //It's not a required convention, but I often have the Convert and ConvertBack methods
    //validate input and return DependencyProperty.UnsetValue or Binding.DoNothing when the input
    //is invalid.  This effectively communicates when the binding doesn't know how to obtain a value.
    public class PowConverter : IValueConverter
    {
        #region IValueConverter Members
        /// <summary>
        /// Convert raises the parameter, used as the base, to the bound value; with base 10 and
        /// value 2 the result is 100.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IConvertible valueConv = value as IConvertible;
            IConvertible baseConv = parameter as IConvertible;
            if (valueConv == null) { return Binding.DoNothing; }
            else
            {
                double baseDouble = baseConv == null ? 1.0 : baseConv.ToDouble(culture);
                double valueDouble = valueConv.ToDouble(culture);
                double resultDouble = Math.Pow(baseDouble, valueDouble);
                // Converting to the target type can throw, for example for an integer type when
                // the result is out of range; the binding then keeps its current value.
                try { return ((IConvertible)resultDouble).ToType(targetType, culture); }
                catch (Exception) { return Binding.DoNothing; }
            }
        }

        /// <summary>
        /// ConvertBack inverts Convert by taking the log of the value in the parameter's base, so
        /// 100 with base 10 gives back 2.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IConvertible valueConv = value as IConvertible;
            IConvertible baseConv = parameter as IConvertible;
            if (valueConv == null) { return Binding.DoNothing; }
            else
            {
                double baseDouble = baseConv == null ? 1.0 : baseConv.ToDouble(culture);
                double resultDouble = Math.Log(valueConv.ToDouble(culture), baseDouble);
                try { return ((IConvertible)resultDouble).ToType(targetType, culture); }
                catch (Exception) { return Binding.DoNothing; }
            }
        }
        #endregion
    }
}
