/*
 * Bulk add and remove helpers for any ICollection<T>, each made of one Add or Remove call per
 * item. RemoveWhere and AddWhere filter with the predicate and then pass the result to RemoveMany
 * or AddMany, and the params AddMany forwards to the IEnumerable overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CollectionExtensions
{
    public static class CollectionExtensions
    {
        public static void RemoveMany<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Remove(item);
        }

        public static void RemoveAll<T>(this ICollection<T> collection)
        {
            // Removes whatever First returns until Count reaches 0, so it makes one Remove call
            // per element.
            while (collection.Count > 0)
                collection.Remove(collection.First());
        }

        public static void RemoveWhere<T>(this ICollection<T> collection, Func<T, bool> predicate)
        {
            // ToList copies the matches first, because removing items while Where is still
            // enumerating the same collection would change it mid-enumeration.
            collection.RemoveMany(collection.Where(predicate).ToList());
        }

        public static void AddMany<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }

        public static void AddMany<T>(this ICollection<T> collection, params T[] items)
        {
            // The cast picks the IEnumerable overload. Without it the call would resolve back to
            // this params method.
            collection.AddMany((IEnumerable<T>)items);
        }

        public static void AddWhere<T>(this ICollection<T> collection, IEnumerable<T> items, Func<T, bool> predicate)
        {
            collection.AddMany(items.Where(predicate));
        }
    }
}
