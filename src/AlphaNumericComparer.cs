using System.Collections.Generic;

namespace BRIREVAN
{
    /// <summary>
    /// Natural sort order: runs of digits compare by their number, so "L2" comes before "L10".
    /// Strings that differ only in leading zeros are still told apart, so sorted dictionaries keep
    /// them as separate keys.
    /// </summary>
    public class AlphaNumericComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            if (x == null || y == null)
            {
                return string.CompareOrdinal(x, y);
            }

            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                if (IsDigit(x[i]) && IsDigit(y[j]))
                {
                    int startX = i, startY = j;
                    while (i < x.Length && IsDigit(x[i])) { i++; }
                    while (j < y.Length && IsDigit(y[j])) { j++; }

                    // Without leading zeros the longer run is the larger number; runs of equal
                    // length compare digit by digit, so any length of number works.
                    string a = x.Substring(startX, i - startX).TrimStart('0');
                    string b = y.Substring(startY, j - startY).TrimStart('0');
                    int result = a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.CompareOrdinal(a, b);
                    if (result != 0)
                    {
                        return result;
                    }
                }
                else
                {
                    int result = x[i].CompareTo(y[j]);
                    if (result != 0)
                    {
                        return result;
                    }
                    i++;
                    j++;
                }
            }

            int rest = (x.Length - i).CompareTo(y.Length - j);
            return rest != 0 ? rest : string.CompareOrdinal(x, y);
        }

        static bool IsDigit(char c)
        {
            return c >= '0' && c <= '9';
        }
    }
}
