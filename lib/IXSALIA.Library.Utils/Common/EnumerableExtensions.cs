/*
 * Small LINQ-style helpers that wrap one item as a sequence, test for no elements, add many items
 * to a collection and compare two sequences as sets.
 */
using System.Collections.Generic;
using System.Linq;

namespace IXSALIA.Library.Utils.Common
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<T> ToEnumerable<T>(this T item)
        {
            // Deferred: the item is yielded only when the sequence is enumerated, and a null item
            // becomes one null element.
            yield return item;
        }

        public static bool Empty<T>(this IEnumerable<T> items)
        {
            // Any stops at the first element, so the sequence is not counted through.
            return !items.Any();
        }

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }

        /// <summary>
        /// Set equality: order and repetitions do not matter.
        /// </summary>
        public static bool AreContainingSameElements<T>(this IEnumerable<T> first, IEnumerable<T> second)
        {
            return new HashSet<T>(first).SetEquals(second);
        }
    }
}
