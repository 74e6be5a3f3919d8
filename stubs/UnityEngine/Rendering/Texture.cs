// Stand-in for the engine's textures: sizes and settings kept; Texture2D and RenderTexture hold a real pixel array.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        BGRA32 = 14,
        ETC2_RGBA8 = 47,
        ASTC_6x6 = 50
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        ARGBHalf = 2,
        Default = 7,
        ARGBFloat = 11,
        ARGBInt = 24
    }

    public enum FilterMode
    {
        Bilinear = 1
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        /// <summary>Row by row from the bottom left, as the engine keeps them; null until first used.</summary>
        internal Color[] Pixels;

        internal override void OnCopied()
        {
            Pixels = (Color[])Pixels?.Clone();
        }

        internal Color[] EnsurePixels()
        {
            if (Pixels == null || Pixels.Length != width * height)
            {
                Pixels = new Color[Math.Max(0, width * height)];
            }
            return Pixels;
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
        }

        public Color GetPixel(int x, int y)
        {
            var p = EnsurePixels();
            if (p.Length == 0)
            {
                return Color.clear;
            }
            // Out-of-range coordinates are always clamped to the edge here, whatever wrapMode
            // says; Unity clamps or repeats them according to the texture's wrap mode.
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return p[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                EnsurePixels()[y * width + x] = color;
            }
        }

        /// <summary>The colour at (u, v) in 0..1, mixed from the four nearest pixels (clamped at the edges).</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            // Edge pixels are likewise always clamped here, where Unity follows wrapMode and can
            // wrap round to the opposite edge.
            var x = u * width - 0.5f;
            var y = v * height - 0.5f;
            var x0 = Mathf.FloorToInt(x);
            var y0 = Mathf.FloorToInt(y);
            var fx = x - x0;
            var fy = y - y0;
            var bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
            var top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Color.Lerp(bottom, top, fy);
        }

        public Color[] GetPixels() => (Color[])EnsurePixels().Clone();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (var j = 0; j < blockHeight; j++)
            {
                for (var i = 0; i < blockWidth; i++)
                {
                    block[j * blockWidth + i] = GetPixel(x + i, y + j);
                }
            }
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            Array.Copy(colors, EnsurePixels(), Math.Min(colors.Length, Pixels.Length));
        }

        /// <summary>
        /// Empty here, because pixels set by SetPixel or SetPixels can be read back at once.
        /// Unity's Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>Copies pixels from the active render texture (blank where there is none) to (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active;
            for (var j = 0; j < (int)source.height; j++)
            {
                for (var i = 0; i < (int)source.width; i++)
                {
                    var sx = (int)source.x + i;
                    var sy = (int)source.y + j;
                    var c = Color.clear;
                    if (from != null && sx >= 0 && sy >= 0 && sx < from.width && sy < from.height)
                    {
                        c = from.EnsurePixels()[sy * from.width + sx];
                    }
                    SetPixel(destX + i, destY + j, c);
                }
            }
        }

        /// <summary>Image files are not decoded here: the texture stays as it is.</summary>
        public bool LoadImage(byte[] data)
        {
            Debug.Log("[Texture2D] LoadImage: image decoding is not available; the texture is unchanged");
            // Unity decodes PNG or JPG data into the texture and resizes it to the image; this
            // stub always returns false.
            return false;
        }

        public bool LoadImage(byte[] data, bool markNonReadable) => LoadImage(data);

        /// <summary>A real PNG (8-bit RGBA) of the pixels.</summary>
        public byte[] EncodeToPNG()
        {
            var p = EnsurePixels();
            var raw = new MemoryStream();
            for (var y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (var x = 0; x < width; x++)
                {
                    var c = (Color32)p[y * width + x];
                    raw.WriteByte(c.r);
                    raw.WriteByte(c.g);
                    raw.WriteByte(c.b);
                    raw.WriteByte(c.a);
                }
            }
            var data = raw.ToArray();
            var zlib = new MemoryStream();
            zlib.WriteByte(0x78);
            zlib.WriteByte(0x9C);
            using (var deflate = new DeflateStream(zlib, CompressionLevel.Optimal, true))
            {
                deflate.Write(data, 0, data.Length);
            }
            WriteBigEndian(zlib, Adler32(data));

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new MemoryStream();
            WriteBigEndian(header, (uint)width);
            WriteBigEndian(header, (uint)height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            WriteChunk(png, "IHDR", header.ToArray());
            WriteChunk(png, "IDAT", zlib.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            WriteBigEndian(s, (uint)data.Length);
            var body = new byte[4 + data.Length];
            for (var i = 0; i < 4; i++)
            {
                body[i] = (byte)type[i];
            }
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            WriteBigEndian(s, Crc32(body));
        }

        static void WriteBigEndian(Stream s, uint v)
        {
            s.WriteByte((byte)(v >> 24));
            s.WriteByte((byte)(v >> 16));
            s.WriteByte((byte)(v >> 8));
            s.WriteByte((byte)v);
        }

        static uint Adler32(byte[] data)
        {
            uint a = 1, b = 0;
            foreach (var d in data)
            {
                a = (a + d) % 65521;
                b = (b + a) % 65521;
            }
            return (b << 16) | a;
        }

        static uint Crc32(byte[] data)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var d in data)
            {
                crc ^= d;
                for (var k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }
            return crc ^ 0xFFFFFFFFu;
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(Texture2D tex, byte[] data) => tex.LoadImage(data);
    }

    /// <summary>Nothing renders into it; its pixels change only by GL.Clear and Graphics.Blit.</summary>
    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> _temporaryPool = new List<RenderTexture>();

        /// <summary>The render texture that GL.Clear, Graphics.Blit and Texture2D.ReadPixels work on; null is the screen.</summary>
        public static RenderTexture active { get; set; }

        readonly int _depth;

        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool autoGenerateMips { get; set; } = true;
        public bool useMipMap { get; set; }
        public bool isPowerOfTwo { get; set; }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            _depth = depth;
            this.format = format;
        }

        public bool Create()
        {
            EnsurePixels();
            return true;
        }

        public void Release()
        {
            Pixels = null;
        }

        public static RenderTexture GetTemporary(int width, int height) => GetTemporary(width, height, 0, RenderTextureFormat.Default);

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default);

        /// <summary>A released temporary of the same size and format when there is one, else a new one.</summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            var found = _temporaryPool.Find(t => t.width == width && t.height == height && t._depth == depthBuffer && t.format == format);
            if (found != null)
            {
                _temporaryPool.Remove(found);
                return found;
            }
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !_temporaryPool.Contains(temp))
            {
                _temporaryPool.Add(temp);
            }
        }
    }
}
