using System.Text;

namespace BRIREVAN.Extensions
{
    public static class StringExtension
    {
        /// <summary>
        /// string.Format with this string as the format. Calls with arguments use Format2 or
        /// Format3: given a string argument, "text".Format(arg) binds to the static string.Format.
        /// </summary>
        public static string Format(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static string Format2(this string format, params object[] args)
        {
            return Format(format, args);
        }

        public static string Format3(this string format, params object[] args)
        {
            return Format(format, args);
        }

        /// <summary>
        /// The first length characters, or the whole string when it is not longer.
        /// </summary>
        public static string Truncate(this string text, int length)
        {
            return text.Length <= length ? text : text.Substring(0, length);
        }

        /// <summary>
        /// CRC-32 (the zip/PNG one) of the UTF-8 bytes. Unlike GetHashCode it is the same in every
        /// process, so peers and saved files can compare it.
        /// </summary>
        public static int CRC(this string text)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(text))
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }

            return unchecked((int)~crc);
        }
    }
}
