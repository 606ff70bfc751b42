/*
 * Turns text into base64 gzip text and back: CompressString encodes UTF-8, gzips, then
 * base64-encodes, and DecompressString undoes these steps in reverse order.
 */
namespace BRIREVAN.Network
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Text;

    /// <summary>
    /// Compresses text for network and cloud payloads: UTF-8, gzip, then base64, so the result is
    /// plain text again.
    /// </summary>
    public static class Zip
    {
        public static string CompressString(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            using (MemoryStream output = new MemoryStream())
            {
                // The gzip stream must be disposed before output.ToArray so its last block and
                // footer reach output; reading earlier would give truncated data.
                using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(bytes, 0, bytes.Length);
                }

                return Convert.ToBase64String(output.ToArray());
            }
        }

        public static string DecompressString(string compressedText)
        {
            // Text that is not valid base64 throws FormatException here.
            byte[] bytes = Convert.FromBase64String(compressedText);
            using (GZipStream gzip = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                gzip.CopyTo(output);
                return Encoding.UTF8.GetString(output.ToArray());
            }
        }
    }
}
