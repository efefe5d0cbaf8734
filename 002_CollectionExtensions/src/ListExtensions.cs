using System;
using System.Collections.Generic;

namespace CollectionExtensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Retorna o índice do elemento cuja propriedade selecionada por "predicate"
        /// tem valor igual ou mais próximo ao de "value" em uma IList ordenada (List<>).
        /// É utilizado o Algoritmo de Busca Binária.
        /// </summary>
        public static int IndexOfNearestElement<T>(this IList<T> list, object value, Func<T, IComparable> predicate)
        {
            // The list must be non-empty and sorted ascending by the selected key.
            return IndexOfNearestElement(list, value, predicate, 0, list.Count - 1);
        }

        static int IndexOfNearestElement<T>(IList<T> list, object value, Func<T, IComparable> predicate, int min, int max)
        {
            // Moving up keeps index as the new min, so the search ends when index equals min and
            // returns the upper bound if its key is at or below value, else the lower bound. For
            // keys 1, 3, 5 and value 4: index 1 (3 < 4), then min 1, max 2, 5 > 4, so it returns 1.
            var index = (max + min) / 2;
            var val = predicate(list[index]).CompareTo(value);
            if (val == 0)
                return index;
            if (index == min)
                return predicate(list[max]).CompareTo(value) <= 0 ? max : min;
            if (val < 0)
                return IndexOfNearestElement(list, value, predicate, index, max);
            else return IndexOfNearestElement(list, value, predicate, min, index);
        }

        public static int IndexOfNearestElement<T1,T2>(this IList<T1> list, T2 value, Func<T1, IComparable<T2>> predicate, bool linhasInvertidas)
        {
            // An empty list returns 0 without searching.
            if (list.Count == 0) return 0;
            // When linhasInvertidas is true, the list is searched as sorted descending.
            if (linhasInvertidas)
                return IndexOfNearestElementInvertido(list, value, predicate, 0, list.Count - 1);
            else return IndexOfNearestElement(list, value, predicate, 0, list.Count - 1);
        }

        static int IndexOfNearestElement<T1, T2>(IList<T1> list, T2 value, Func<T1, IComparable<T2>> predicate, int min, int max)
        {
            var index = (max + min) / 2;
            var val = predicate(list[index]).CompareTo(value);
            if (val == 0)
                return index;
            if (index == min)
                return predicate(list[max]).CompareTo(value) <= 0 ? max : min;
            if (val < 0)
                return IndexOfNearestElement(list, value, predicate, index, max);
            else return IndexOfNearestElement(list, value, predicate, min, index);
        }

        static int IndexOfNearestElementInvertido<T1, T2>(IList<T1> list, T2 value, Func<T1, IComparable<T2>> predicate, int min, int max)
        {
            var index = (max + min) / 2;
            var val = predicate(list[index]).CompareTo(value);
            if (val == 0)
                return index;
            if (index == min)
                return predicate(list[max]).CompareTo(value) >= 0 ? max : min;
            // In a descending list a key below value means the target lies at lower indices, so
            // the bounds move the opposite way to the ascending search.
            if (val < 0)
                return IndexOfNearestElementInvertido(list, value, predicate, min, index);
            else return IndexOfNearestElementInvertido(list, value, predicate, index, max);
        }
    }
}
