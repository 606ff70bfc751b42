/*
 * Shuffles in place by Fisher–Yates, working backward: each slot swaps with a random index at or
 * below it. Lists of 0 or 1 items stay unchanged.
 */
using System;
using System.Collections.Generic;

namespace BRIREVAN.Extensions
{
    using Random = System.Random;
    public static class ListExtension
    {
        public static void Shuffle<T>(this IList<T> list)
        {
            int n = list.Count;
            Random random = new Random();

            while (n > 1)
            {
                int i = random.Next(0, n) % n;
                n--;

                T temp = list[i];
                list[i] = list[n];
                list[n] = temp;
            }
        }
    }
}
