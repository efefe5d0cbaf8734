/*
 * Adds reading, searching and sampling helpers to sequences, several of them for the non-generic
 * IEnumerable. Each walks the sequence with foreach or a manual enumerator and stops once the
 * answer is known. Contains is built on IndexOfElement, the one-argument Amostrate starts at index
 * 0, and the params Concat forwards to LINQ's Concat.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace CollectionExtensions
{
    public static class IEnumerableExtensions
    {
        public static int Length(this IEnumerable source)
        {
            int ret = 0;
            // A null source counts as zero items instead of throwing.
            if (source != null)
                foreach (var item in source)
                    ret++;
            return ret;
        }

        public static bool IsEmpty(this IEnumerable source)
        {
            return !source.GetEnumerator().MoveNext();
        }

        public static T OnlyOneOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            T ret = default(T);
            bool setted = false;

            // Scanning stops at a second match. Zero matches and two or more matches both give
            // default(T), so a single match equal to default(T) looks the same as none.
            foreach (var item in source)
                if (predicate(item))
                    if (!setted)
                    {
                        ret = item;
                        setted = true;
                    }
                    else
                        return default(T); // Se já existe um objeto que satisfaz a condição, return zero, pois agora tem mais de um

            if (!setted) return default(T); // Nenhum elemento foi encontrado
            return ret;
        }

        public static decimal Mean<T>(this IEnumerable<T> source, Func<T, decimal> predicate)
        {
            decimal soma = 0;
            int n = 0;
            foreach (var item in source)
            {
                soma += predicate(item);
                n++;
            }
            // With an empty source n stays 0, and decimal division throws DivideByZeroException.
            return soma / n;
        }

        public static double Mean<T>(this IEnumerable<T> source, Func<T, double> predicate)
        {
            double soma = 0;
            int n = 0;
            foreach (var item in source)
            {
                soma += predicate(item);
                n++;
            }
            // With an empty source this is 0.0 / 0, which gives NaN.
            return soma / n;
        }

        public static int IndexOfElement<T>(this IEnumerable<T> source, T element)
        {
            int i = 0;
            foreach (var item in source)
            {
                // Static object.Equals treats two nulls as equal and otherwise calls the item's
                // own Equals.
                if (Equals(item, element))
                    return i;
                i++;
            }
            return -1;
        }

        public static int IndexOfElement(this IEnumerable source, object element)
        {
            int i = 0;
            foreach (var item in source)
            {
                if (Equals(item, element))
                    return i;
                i++;
            }
            return -1;
        }

        public static bool Contains(this IEnumerable source, object element)
        {
            return source.IndexOfElement(element) != -1;
        }

        public static object ElementAt(this IEnumerable source, int index)
        {
            var enumerator = source.GetEnumerator();
            // Starting i at -1 makes index + 1 MoveNext calls, so index 2 advances three times and
            // lands on the third item.
            for (int i = -1; i < index; i++)
                if (!enumerator.MoveNext()) throw new IndexOutOfRangeException();
            return enumerator.Current;
        }

        public static object ElementAtOrLast(this IEnumerable source, int index)
        {
            var enumerator = source.GetEnumerator();
            object last = null;
            for (int i = -1; i < index; i++)
            {
                // A sequence that is too short gives the last item reached, or null if it was
                // empty.
                if (!enumerator.MoveNext()) return last;
                last = enumerator.Current;
            }
            return enumerator.Current;
        }

        public static object ElementAtOrDefault(this IEnumerable source, int index)
        {
            var enumerator = source.GetEnumerator();
            for (int i = -1; i < index; i++)
                if (!enumerator.MoveNext()) return null;
            return enumerator.Current;
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        public static IEnumerable<T> Amostrate<T>(this IEnumerable<T> source, int interval)
        {
            return source.Amostrate<T>(interval, 0);
        }

        public static IEnumerable<T> Amostrate<T>(this IEnumerable<T> source, int interval, int firstIndex)
        {
            int i = 0;
            foreach (var item in source.Skip(firstIndex))
            {
                // i counts from 0 after the skip, so every interval-th item is kept. For example,
                // interval 3 and firstIndex 1 over 0..9 give 1, 4 and 7. An interval of 0 throws
                // DivideByZeroException once enumeration starts.
                if (i++ % interval == 0) yield return item;
            }
        }

        public static IEnumerable<T> Concat<T>(this IEnumerable<T> source, params T[] elements)
        {
            // The cast sends the call to LINQ's Concat instead of back into this params overload.
            return source.Concat((IEnumerable<T>)elements);
        }
    }
}
