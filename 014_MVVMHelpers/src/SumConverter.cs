/*
 * Adds numbers for bindings. The multi-value form sums every value that implements IConvertible,
 * read as decimal with the binding culture. The single-value form adds the converter parameter to
 * the value, and ConvertBack subtracts it again so a two-way binding round-trips. Results are
 * changed to the target type, or to its underlying type when the target is nullable.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace MVVMHelpers
{
    public class SumConverter : IMultiValueConverter, IValueConverter
    {
        /// <summary>
        /// Nulls and values without IConvertible drop out through OfType, so no usable inputs give
        /// 0; e.g. 2, "3.5" and 1 in invariant culture sum to 6.5.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var sum = values.OfType<IConvertible>().Sum(n => n.ToDecimal(culture));

            // Convert.ChangeType cannot target Nullable<T> directly, so the underlying type is
            // used; the boxed result still fits the nullable target.
            if (Nullable.GetUnderlyingType(targetType) == null)
            {
                return System.Convert.ChangeType(sum, targetType, culture);
            }
            else
            {
                return System.Convert.ChangeType(sum, Nullable.GetUnderlyingType(targetType), culture);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var left = value as IConvertible;

            if (left == null)
            {
                // DoNothing leaves the target unchanged when the value or the parameter is missing
                // or not convertible.
                return Binding.DoNothing;
            }

            var right = parameter as IConvertible;

            if (right == null)
            {
                return Binding.DoNothing;
            }

            var dLeft = left.ToDecimal(culture);
            var dRight = right.ToDecimal(culture);

            // E.g. value 10 with parameter "5" gives 15; ConvertBack of 15 with the same parameter
            // gives 10.
            var dSum = dLeft + dRight;

            if (Nullable.GetUnderlyingType(targetType) == null)
            {
                return System.Convert.ChangeType(dSum, targetType, culture);
            }
            else
            {
                return System.Convert.ChangeType(dSum, Nullable.GetUnderlyingType(targetType), culture);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var left = value as IConvertible;

            if (left == null)
            {
                return Binding.DoNothing;
            }

            var right = parameter as IConvertible;

            if (right == null)
            {
                return Binding.DoNothing;
            }

            var dLeft = left.ToDecimal(culture);
            var dRight = right.ToDecimal(culture);

            // Reverses Convert, so a two-way binding writes back the target value minus the
            // parameter.
            var dsubtraction = dLeft - dRight;

            if (Nullable.GetUnderlyingType(targetType) == null)
            {
                return System.Convert.ChangeType(dsubtraction, targetType, culture);
            }
            else
            {
                return System.Convert.ChangeType(dsubtraction, Nullable.GetUnderlyingType(targetType), culture);
            }
        }
    }
}
