/*
 * Sequence helpers that keep the first item for each key, join items into text, and copy items
 * into an ObservableCollection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Util.CustomClasses;

namespace Util.Extensions
{
    public static class EnumerableExtension
    {
        public static IEnumerable<TSource> distinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            // A null comparer makes the HashSet use TKey's default equality.
            return source.DistinctBy(keySelector, null);
        }

        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, IEqualityComparer<TKey> comparer)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (keySelector == null) throw new ArgumentNullException("keySelector");

            // The arguments are checked when the method is called, but the source is read only
            // when the result is enumerated. The first item of each key is kept in source order,
            // so keys 1, 2, 1 yield the first and second items.
            return distinctByIterator();

            IEnumerable<TSource> distinctByIterator()
            {
                var knownKeys = new HashSet<TKey>(comparer);

                foreach (TSource item in source)
                {
                    if (knownKeys.Add(keySelector(item)))
                        yield return item;
                }
            }
        }

        /// <summary>Traduzido de Ruby, note que se o a enumerable tem um objeto null ele irá aparecer entre os outros normalmente </summary>
        /// <param name="self">Enumerable que contem o objeto null</param>
        /// <param name="separator">Separador</param>
        public static string join<T>(this IEnumerable<T> self, string separator)
        {
            // Null elements become null strings, which string.Join renders as empty, so a, null, b
            // joined with "," gives "a,,b".
            return string.Join(separator, self.Select(e => e?.ToString()).ToArray());
        }

        public static ObservableCollection<T> toObservableCollection<T>(this IEnumerable<T> enumerable)
        {
            // The items are copied, so later changes to the source are not reflected.
            return new ObservableCollection<T>(enumerable);
        }
    }
}
