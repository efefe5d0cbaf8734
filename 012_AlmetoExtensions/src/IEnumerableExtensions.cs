/*
 * Extension methods that count, search, index, sample, average and multiply sequences, mostly by
 * walking them once with a foreach or a raw enumerator. Several methods build on others: IsEmpty
 * counts with Length, Contains searches with IndexOfElement, and the Amostrate and Multiply
 * overloads pass their defaults to the fullest overload.
 */
namespace Almeto.Extensions
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public static class IEnumerableExtensions
    {
        #region Metodos

        public static int Length(this IEnumerable source)
        {
            var length = 0;

            // A null source counts as zero items, so IsEmpty on null returns true.
            if (source != null)
                foreach (var item in source)
                    length += 1;

            return length;
        }

        public static Boolean IsEmpty(this IEnumerable source) { return source.Length() == 0; }

        /// <summary>
        /// Returns the match only when exactly one item satisfies the predicate; with no match or
        /// with two or more it returns default(T).
        /// </summary>
        public static T OnlyOneOrDefault<T>(this IEnumerable<T> source, Func<T, Boolean> predicate)
        {
            var hay_alguno = false;
            var elemento = default(T);

            foreach (var item in source)
                if (predicate(item))
                {
                    if (!hay_alguno)
                    {
                        elemento = item;
                        hay_alguno = true;
                    }
                    else return default(T);
                }

            if (!hay_alguno)
                return default(T);

            return elemento;
        }

        public static decimal Mean<T>(this IEnumerable<T> source, Func<T, decimal> predicate)
        {
            decimal soma = default(decimal);
            Int32 numero = 0;

            foreach (var item in source)
            {
                soma += predicate(item);
                numero += 1;
            }

            // On an empty sequence numero stays 0, so this decimal division throws
            // DivideByZeroException.
            return soma / numero;
        }

        public static Double Mean<T>(this IEnumerable<T> source, Func<T, Double> predicate)
        {
            Double soma = 0.0;
            Int32 numero = 0;

            foreach (var item in source)
            {
                soma += predicate(item);
                numero += 1;
            }

            // Unlike the decimal overload, an empty sequence gives 0.0 / 0, which is NaN rather
            // than an exception.
            return soma / numero;
        }

        public static Int32 IndexOfElement<T>(this IEnumerable<T> source, T element)
        {
            var indice = 0;

            foreach (var item in source)
            {
                // The static object.Equals copes with null items and a null element, so searching
                // for null finds the first null item.
                if (Equals(item, element))
                    return indice;

                indice++;
            }
            return -1;
        }

        public static Int32 IndexOfElement(this IEnumerable source, Object element)
        {
            var indice = 0;

            foreach (var item in source)
            {
                if (Equals(item, element))
                    return indice;

                indice++;
            }
            return -1;
        }

        public static Boolean Contains(this IEnumerable source, Object element)
        {
            return !(source.IndexOfElement(element) == -1);
        }

        public static Object ElementAt(this IEnumerable source, Int32 index)
        {
            var enumerator = source.GetEnumerator();

            // Starting at -1 makes index + 1 calls to MoveNext, leaving Current on the item at
            // position index; for index 2 that is three moves.
            for (var i = -1; i < index; i++)
                if (!enumerator.MoveNext())
                    throw new IndexOutOfRangeException();

            return enumerator.Current;
        }

        public static Object ElementAtOrLast(this IEnumerable source, Int32 index)
        {
            var enumerator = source.GetEnumerator();
            Object last = null;

            // When the sequence runs out first, the last item read is returned; for items {a, b}
            // and index 5 the result is b, and an empty sequence gives null.
            for (var i = -1; i < index; i++)
            {
                if (!enumerator.MoveNext())
                    return last;

                last = enumerator.Current;
            }

            return last;
        }

        public static Object ElementAtOrDefault(this IEnumerable source, Int32 index)
        {
            var enumerator = source.GetEnumerator();

            for (var i = -1; i < index; i++)
                if (!enumerator.MoveNext())
                    return null;

            // A negative index skips the loop and returns null instead of reading Current before
            // any MoveNext.
            return index < 0 ? null : enumerator.Current;
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        public static IEnumerable<T> Amostrate<T>(this IEnumerable<T> source, Int32 interval)
        {
            return source.Amostrate(interval, 0);
        }

        public static IEnumerable<T> Amostrate<T>(this IEnumerable<T> source, Int32 interval, Int32 firstIndex)
        {
            var i = 0;
            foreach (var item in source.Skip(firstIndex))
            {
                // Counting restarts after the skipped items; with interval 3 and firstIndex 1 over
                // 0..9 the yielded items are 1, 4 and 7.
                if ((i++) % interval == 0)
                    yield return item;
            }
        }

        public static decimal Multiply<T>(this IEnumerable<T> source)
            where T : IConvertible
        {
            // Converts each item with the current culture's format settings.
            return source.Multiply(System.Globalization.CultureInfo.CurrentCulture);
        }

        public static decimal Multiply<T>(this IEnumerable<T> source, IFormatProvider format)
            where T : IConvertible
        {
            return source.Multiply(n => n.ToDecimal(format));
        }

        public static decimal Multiply<T>(this IEnumerable<T> source, Func<T, decimal> converter)
        {
            // Starting at 1 makes an empty sequence return 1; for {2, 3, 4} the result is 24.
            decimal result = 1;

            foreach (var item in source)
                result *= converter(item);

            return result;
        } 

        #endregion
    }
}
