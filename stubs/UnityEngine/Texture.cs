// Stand-in for UnityEngine.Texture, Texture2D and Sprite: images kept as real pixels, with PNG encoding.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    /// <summary>Pixels are stored row by row from the bottom-left corner, as Unity does.</summary>
    public class Texture2D : Texture
    {
        /// <summary>
        /// Colours are kept as floats whatever the format; unlike Unity, an RGB24 texture here
        /// keeps its alpha, and values are not rounded to 8 bits until EncodeToPNG.
        /// </summary>
        Color[] pixels;
        public TextureFormat format { get; }

        /// <summary>
        /// mipChain is ignored and only one level of pixels exists, unlike Unity, which allocates
        /// mipmap levels when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            base.width = width; base.height = height; format = textureFormat;
            pixels = new Color[width * height];
            var blank = new Color(0.8039216f, 0.8039216f, 0.8039216f, 0.8039216f);  // Unity's new-texture grey
            for (int i = 0; i < pixels.Length; i++) pixels[i] = blank;
        }
        public override int width { get => base.width; set { } }
        public override int height { get => base.height; set { } }

        static int Wrap(int v, int n, TextureWrapMode mode) => mode == TextureWrapMode.Clamp ? Math.Max(0, Math.Min(n - 1, v)) : ((v % n) + n) % n;
        public Color GetPixel(int x, int y) => pixels[Wrap(y, height, wrapMode) * width + Wrap(x, width, wrapMode)];
        public void SetPixel(int x, int y, Color color)
        {
            // Out-of-range coordinates are dropped here, whereas Unity clamps or repeats them
            // according to the texture's wrap mode.
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            pixels[y * width + x] = color;
        }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        /// <summary>
        /// The mip level is ignored here and the whole single level is returned, whereas Unity
        /// returns the pixels of the requested mipmap level.
        /// </summary>
        public Color[] GetPixels(int miplevel) => GetPixels();
        public void SetPixels(Color[] colors) => SetPixels(0, 0, width, height, colors);
        public void SetPixels(Color[] colors, int miplevel) => SetPixels(colors);
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
        }

        /// <summary>Bilinear sample at normalized coordinates (u, v), pixel centres at (i + 0.5) / size.</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            var bottom = Color.LerpUnclamped(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
            var top = Color.LerpUnclamped(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Color.LerpUnclamped(bottom, top, fy);
        }

        /// <summary>Nothing is uploaded anywhere: the pixels already are the texture.</summary>
        public void Apply() { }
        /// <summary>
        /// makeNoLongerReadable is ignored and the pixels stay readable, whereas Unity frees the
        /// CPU copy so that later pixel reads fail.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        /// <summary>Reads the screen into the texture at (destX, destY): there is no renderer, so the screen is blank black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, Color.black);
        }

        /// <summary>A PNG file (8-bit RGB or RGBA by format), top row first as PNG wants.</summary>
        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            int channels = alpha ? 4 : 3;
            var raw = new byte[(width * channels + 1) * height];
            int k = 0;
            for (int y = height - 1; y >= 0; y--)
            {
                raw[k++] = 0;   // filter: none
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw[k++] = c.r; raw[k++] = c.g; raw[k++] = c.b;
                    if (alpha) raw[k++] = c.a;
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)width); BigEndian(ihdr, 4, (uint)height);
            ihdr[8] = 8; ihdr[9] = (byte)(alpha ? 6 : 2);
            Chunk(png, "IHDR", ihdr);
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>Reads an 8-bit, non-interlaced PNG (grey, grey+alpha, RGB or RGBA) into a new texture.</summary>
        internal static Texture2D DecodePng(byte[] png, string name)
        {
            int w = 0, h = 0, colorType = 0;
            var idat = new MemoryStream();
            for (int at = 8; at + 8 <= png.Length;)
            {
                int len = (png[at] << 24) | (png[at + 1] << 16) | (png[at + 2] << 8) | png[at + 3];
                string type = System.Text.Encoding.ASCII.GetString(png, at + 4, 4);
                if (type == "IHDR")
                {
                    w = (png[at + 8] << 24) | (png[at + 9] << 16) | (png[at + 10] << 8) | png[at + 11];
                    h = (png[at + 12] << 24) | (png[at + 13] << 16) | (png[at + 14] << 8) | png[at + 15];
                    colorType = png[at + 17];
                    if (png[at + 16] != 8 || png[at + 20] != 0) throw new NotSupportedException("Only 8-bit, non-interlaced PNG files are read: " + name);
                }
                else if (type == "IDAT") idat.Write(png, at + 8, len);
                at += 12 + len;
            }
            // Palette PNGs (colour type 3) throw here, although Unity's image loading reads them.
            int channels = colorType switch { 0 => 1, 4 => 2, 2 => 3, 6 => 4, _ => throw new NotSupportedException("Unsupported PNG colour type in " + name) };
            idat.Position = 0;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
            var data = raw.ToArray();
            int stride = w * channels;
            var prev = new byte[stride]; var cur = new byte[stride];
            var tex = new Texture2D(w, h, colorType >= 4 ? TextureFormat.RGBA32 : TextureFormat.RGB24, false) { name = name };
            for (int y = 0; y < h; y++)
            {
                int filter = data[y * (stride + 1)];
                Array.Copy(data, y * (stride + 1) + 1, cur, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? cur[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                    int pred = filter switch
                    {
                        1 => a, 2 => b, 3 => (a + b) / 2,
                        4 => Paeth(a, b, c),
                        _ => 0,
                    };
                    cur[i] = (byte)(cur[i] + pred);
                }
                for (int x = 0; x < w; x++)
                {
                    int o = x * channels;
                    var px = channels switch
                    {
                        1 => new Color32(cur[o], cur[o], cur[o], 255),
                        2 => new Color32(cur[o], cur[o], cur[o], cur[o + 1]),
                        3 => new Color32(cur[o], cur[o + 1], cur[o + 2], 255),
                        _ => new Color32(cur[o], cur[o + 1], cur[o + 2], cur[o + 3]),
                    };
                    tex.pixels[(h - 1 - y) * w + x] = px;
                }
                (prev, cur) = (cur, prev);
            }
            return tex;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }
        static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc(0xFFFFFFFF, head, 4, 4);
            crc = Crc(crc, data, 0, data.Length) ^ 0xFFFFFFFF;
            var tail = new byte[4];
            BigEndian(tail, 0, crc);
            s.Write(tail, 0, 4);
        }
        static uint[] crcTable;
        static uint Crc(uint crc, byte[] b, int start, int count)
        {
            if (crcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int i = 0; i < 8; i++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                crcTable = t;
            }
            for (int i = start; i < start + count; i++) crc = crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    /// <summary>A rectangle of a texture drawn as a 2D image.</summary>
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds => new Bounds((new Vector2(rect.width / 2, rect.height / 2) - pivot) / pixelsPerUnit, new Vector3(rect.width, rect.height) / pixelsPerUnit);

        /// <summary>pivot is given normalized (0..1) and kept in pixels, as Unity does.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size), pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
    }
}
