// Stand-in for the Unity engine: Texture, Texture2D (a real pixel array), Sprite, RenderTexture, GL and Graphics: no GPU, pixels kept in memory.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        DXT1 = 10,
        DXT5 = 12
    }

    public class Texture : Object
    {
        protected int _width;
        protected int _height;

        public int width
        {
            get { return _width; }
        }

        public int height
        {
            get { return _height; }
        }
    }

    // Pixels are held row by row from the bottom left, as Unity does; they are made on first use.
    public class Texture2D : Texture
    {
        private Color[] _pixels;

        // Blank placeholder art.
        protected Texture2D() : this(2, 2)
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            _width = Math.Max(1, width);
            _height = Math.Max(1, height);
            this.format = format;
        }

        public TextureFormat format { get; private set; }

        private Color[] Pixels
        {
            get
            {
                if (_pixels == null)
                {
                    _pixels = new Color[_width * _height];
                }
                return _pixels;
            }
        }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, _width - 1);
            y = Mathf.Clamp(y, 0, _height - 1);
            return Pixels[y * _width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < _width && y < _height)
            {
                Pixels[y * _width + x] = color;
            }
        }

        // Nothing to upload: the pixels are already where they are read from.
        public void Apply()
        {
        }

        // DXT1 without alpha, DXT5 with it, as Unity does; the pixels are kept as they are.
        public void Compress(bool highQuality)
        {
            format = format == TextureFormat.RGB24 || format == TextureFormat.DXT1 ? TextureFormat.DXT1 : TextureFormat.DXT5;
        }

        // Copies from RenderTexture.active into this texture at (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    Color c = rt != null ? rt.GetPixel((int)source.x + x, (int)source.y + y) : Color.black;
                    SetPixel(destX + x, destY + y, c);
                }
            }
        }

        // A real PNG of the pixels: 8-bit RGB for RGB24, else RGBA; rows from the top, as PNG stores them.
        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            int channels = alpha ? 4 : 3;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + _width * channels];
                for (int y = _height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < _width; x++)
                    {
                        Color32 c = GetPixel(x, y);
                        int o = 1 + x * channels;
                        row[o] = c.r;
                        row[o + 1] = c.g;
                        row[o + 2] = c.b;
                        if (alpha)
                        {
                            row[o + 3] = c.a;
                        }
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, _width);
            WriteBigEndian(header, 4, _height);
            header[8] = 8;
            header[9] = (byte)(alpha ? 6 : 2);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteBigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] b = new byte[12 + data.Length];
            WriteBigEndian(b, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                b[4 + i] = (byte)type[i];
            }
            Array.Copy(data, 0, b, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteBigEndian(b, 8 + data.Length, (int)~crc);
            s.Write(b, 0, b.Length);
        }

        // Reads the size from a PNG or JPEG header; the image itself is not decoded (the pixels stay blank).
        // Anything else is refused and leaves the 8x8 texture Unity shows for a bad image.
        public bool LoadImage(byte[] data)
        {
            int w;
            int h;
            bool ok = ReadImageSize(data, out w, out h);
            if (!ok)
            {
                w = 8;
                h = 8;
            }
            _width = w;
            _height = h;
            _pixels = null;
            format = TextureFormat.RGBA32;
            return ok;
        }

        private static bool ReadImageSize(byte[] d, out int w, out int h)
        {
            w = 0;
            h = 0;
            if (d == null)
            {
                return false;
            }
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length && d[i] == 0xFF)
                {
                    byte marker = d[i + 1];
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return w > 0 && h > 0;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        // Lays the textures out on shelves in one atlas no larger than maximumAtlasSize (scaled down when they
        // do not fit), copies their pixels in and returns each one's rectangle in 0..1 atlas coordinates.
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            int n = textures.Length;
            Rect[] rects = new Rect[n];
            float scale = 1f;
            int atlasW;
            int atlasH;
            int[] px = new int[n];
            int[] py = new int[n];
            while (true)
            {
                atlasW = 0;
                atlasH = 0;
                int x = 0;
                int y = 0;
                int shelf = 0;
                for (int i = 0; i < n; i++)
                {
                    int w = Math.Max(1, (int)(textures[i].width * scale));
                    int h = Math.Max(1, (int)(textures[i].height * scale));
                    if (x > 0 && x + w > maximumAtlasSize)
                    {
                        x = 0;
                        y += shelf + padding;
                        shelf = 0;
                    }
                    px[i] = x;
                    py[i] = y;
                    x += w + padding;
                    shelf = Math.Max(shelf, h);
                    atlasW = Math.Max(atlasW, x - padding);
                    atlasH = Math.Max(atlasH, y + shelf);
                }
                if ((atlasW <= maximumAtlasSize && atlasH <= maximumAtlasSize) || scale < 0.01f)
                {
                    break;
                }
                scale *= 0.5f;
            }
            _width = Math.Max(1, atlasW);
            _height = Math.Max(1, atlasH);
            _pixels = new Color[_width * _height];
            for (int i = 0; i < n; i++)
            {
                int w = Math.Max(1, (int)(textures[i].width * scale));
                int h = Math.Max(1, (int)(textures[i].height * scale));
                for (int y = 0; y < h; y++)
                {
                    for (int x = 0; x < w; x++)
                    {
                        SetPixel(px[i] + x, py[i] + y, textures[i].GetPixel(x * textures[i].width / w, y * textures[i].height / h));
                    }
                }
                rects[i] = new Rect((float)px[i] / _width, (float)py[i] / _height, (float)w / _width, (float)h / _height);
            }
            return rects;
        }
    }

    // A render target in memory: GL.Clear fills it, Graphics.Blit copies a texture into it, ReadPixels reads it.
    public class RenderTexture : Texture
    {
        private Color[] _pixels;

        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            _width = Math.Max(1, width);
            _height = Math.Max(1, height);
            _pixels = new Color[_width * _height];
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        // No pool here: GetTemporary makes a new texture each time, so a release keeps nothing.
        public static void ReleaseTemporary(RenderTexture temp)
        {
        }

        internal Color GetPixel(int x, int y)
        {
            return x >= 0 && y >= 0 && x < _width && y < _height ? _pixels[y * _width + x] : Color.clear;
        }

        internal void Fill(Color c)
        {
            for (int i = 0; i < _pixels.Length; i++)
            {
                _pixels[i] = c;
            }
        }

        internal void CopyFrom(Texture2D source)
        {
            for (int y = 0; y < _height; y++)
            {
                for (int x = 0; x < _width; x++)
                {
                    _pixels[y * _width + x] = source.GetPixel(x * source.width / _width, y * source.height / _height);
                }
            }
        }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            if (clearColor && RenderTexture.active != null)
            {
                RenderTexture.active.Fill(backgroundColor);
            }
        }
    }

    public static class Graphics
    {
        // No shaders run: the source pixels are copied (scaled) into the active render texture.
        public static void Blit(Texture source, Material mat)
        {
            Texture2D t = source as Texture2D;
            if (t != null && RenderTexture.active != null)
            {
                RenderTexture.active.CopyFrom(t);
            }
        }
    }

    public class Sprite : Object
    {
        // Blank placeholder art: a 2x2 blank texture.
        protected Sprite() : this(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f))
        {
        }

        private Sprite(Texture2D texture, Rect rect)
        {
            this.texture = texture;
            this.rect = rect;
        }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        // The pivot only places the sprite when drawn, so it is not kept.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite(texture, rect);
        }
    }
}
