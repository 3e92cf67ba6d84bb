// Stand-in for Unity's UnityEngine.Texture2D and TextureFormat: pixels kept in memory, PNG/JPG through StbImageSharp.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5,
    }

    // Pixels are stored row by row, row 0 at the BOTTOM, as Unity's GetPixels/SetPixels see them.
    public class Texture2D : Object
    {
        private Color[] pixels;
        private int w, h;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture size must not be negative");
            w = width; h = height;
            pixels = new Color[w * h];
        }

        public int width => w;
        public int height => h;

        public Color GetPixel(int x, int y)
        {
            if (w == 0 || h == 0) return Color.clear;
            // Out-of-range coordinates are always clamped to the edge here, whereas Unity clamps
            // or repeats them by the texture's wrap mode, which is Repeat by default.
            x = Math.Clamp(x, 0, w - 1); y = Math.Clamp(y, 0, h - 1);
            return pixels[y * w + x];
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > w || y + blockHeight > h)
                throw new ArgumentException("Texture rectangle is out of bounds");
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(pixels, (y + j) * w + x, result, j * blockWidth, blockWidth);
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < w * h) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, pixels, w * h);
        }

        // Changes the size; the pixels become blank (Unity leaves them undefined).
        public bool Resize(int width, int height)
        {
            w = width; h = height;
            pixels = new Color[w * h];
            return true;
        }

        // Nothing to upload: the pixels are already what GetPixels returns.
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        // Decodes PNG/JPG (and the other formats stb_image reads); resizes the texture to the image. False if undecodable.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            ImageResult img;
            try { img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            if (img == null || img.Data == null) return false;
            w = img.Width; h = img.Height;
            pixels = new Color[w * h];
            byte[] d = img.Data;
            for (int row = 0; row < h; row++)
            {
                int src = row * w * 4, dst = (h - 1 - row) * w; // image row 0 is the top; Unity's is the bottom
                for (int x = 0; x < w; x++, src += 4)
                    pixels[dst + x] = new Color32(d[src], d[src + 1], d[src + 2], d[src + 3]);
            }
            return true;
        }

        private byte[] TopDownRgba()
        {
            var d = new byte[w * h * 4];
            for (int row = 0; row < h; row++)
            {
                int src = (h - 1 - row) * w, dst = row * w * 4;
                for (int x = 0; x < w; x++, dst += 4)
                {
                    Color32 c = pixels[src + x];
                    d[dst] = c.r; d[dst + 1] = c.g; d[dst + 2] = c.b; d[dst + 3] = c.a;
                }
            }
            return d;
        }

        public byte[] EncodeToPNG()
        {
            using (var ms = new MemoryStream())
            {
                new ImageWriter().WritePng(TopDownRgba(), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }
    }
}
