/*
 * Returns a new dictionary built from the source entries sorted by a random key per entry; the
 * source itself is left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIREVAN.Extensions
{
    using Random = System.Random;
    public static class DictionaryExtension
    {
        public static Dictionary<TKey, TValue> Shuffle<TKey, TValue>(this Dictionary<TKey, TValue> source)
        {
            Random random = new Random();
            return source.OrderBy(x => random.Next()).ToDictionary(item => item.Key, item => item.Value);
        }
    }
}
