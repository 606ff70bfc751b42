/*
 * Lazy sequence helpers. Combinations lists every n-element subset in source order, and GroupWhile
 * splits a sequence into runs of neighbours that meet a pairwise condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIREVAN.Extensions
{
    public static class IEnumerableExtension
    {
        /// <summary>
        /// Each item is put in front of the (n-1)-combinations of the items after it, found by
        /// skipping past its index. For example, [a,b,c] with n = 2 yields ab, ac, bc. n = 0 yields
        /// one empty set, and n above the count or below 0 yields nothing. The source is enumerated
        /// again at every level, so it must be repeatable.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> Combinations<T>(this IEnumerable<T> source, int n)
        {
            if (n == 0)
            {
                yield return new T[0];
                yield break;
            }
            var i = 0;
            foreach (var item in source)
            {
                var tail = Combinations(source.Skip(i + 1), n - 1);
                foreach (var combination in tail)
                {
                    yield return new T[] { item }.Concat(combination);
                }
                ++i;
            }
        }

        /// <summary>
        /// Starts a new group whenever condition(prev, cur) is false. For example, [1,2,3,5,6] with
        /// (a, b) =&gt; b == a + 1 yields [1,2,3] and [5,6]. An empty sequence makes First() throw
        /// when enumeration begins.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> GroupWhile<T>(this IEnumerable<T> seq, Func<T, T, bool> condition)
        {
            T prev = seq.First();
            var currentList = new List<T> { prev };
            foreach (var cur in seq.Skip(1))
            {
                if (!condition(prev, cur))
                {
                    yield return currentList;
                    currentList = new List<T>();
                }
                currentList.Add(cur);
                prev = cur;
            }
            yield return currentList;
        }
    }
}
