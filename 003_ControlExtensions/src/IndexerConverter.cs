/*
 * Multi-binding converter that reads an indexer. The first bound value is the object to index, and
 * the remaining values are the index arguments. It looks up a property named Item whose parameter
 * types equal the arguments' runtime types and calls its getter. A null value or no match gives
 * Binding.DoNothing, and ConvertBack throws, so the converter serves one-way bindings only.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;

namespace ControlExtensions
{
    internal class IndexerConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Needs at least one value.
            object source = values[0];

            // For example, values {dictionary, "key"} give args {"key"} and types {string}, which
            // finds the string indexer and returns dictionary["key"]. A single value gives no
            // arguments, so only a non-indexed property named Item can match.
            object[] args = GetArgs(values, out int argsCount);
            // A null source or argument has no runtime type to match, so it gives no value.
            if (source == null || Array.IndexOf(args, null) >= 0)
                return Binding.DoNothing;
            Type[] argsTypes = GetArgsTypes(args, argsCount);

            // The lookup matches exact types only; for example, an int argument will not find an
            // indexer that takes long.
            PropertyInfo property = source.GetType().GetProperty("Item", argsTypes);

            if (property != null)
                return property.GetGetMethod().Invoke(source, args);

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        static object[] GetArgs(object[] values, out int argsCount)
        {
            argsCount = values.Length - 1;

            object[] args = new object[argsCount];

            Array.ConstrainedCopy(values, 1, args, 0, argsCount);

            return args;
        }

        static Type[] GetArgsTypes(object[] args, int count)
        {
            Type[] argsTypes = new Type[count];
            for (int i = 0; i < count; i++)
            {
                object o = args[i];
                if (o != null)
                    argsTypes[i] = o.GetType();
            }
            return argsTypes;
        }

        /// <summary>
        /// Checks that an indexer takes exactly count parameters whose types equal argsTypes, in
        /// order.
        /// </summary>
        static bool VerifyProperty(PropertyInfo property, Type[] argsTypes, int count)
        {
            var indexParams = property.GetIndexParameters();
            if (indexParams.Length != count)
                return false;

            for (int i = 0; i < count; i++)
            {
                if (indexParams[i].ParameterType != argsTypes[i])
                    return false;
            }

            return true;
        }
    }
}
