// Stand-in for the Unity engine's textures and sprites: Texture2D keeps real pixels (row 0 at the
// bottom, as in Unity); PNG/JPEG reading hands on to StbImageSharp, PNG writing to StbImageWriteSharp.
using System;
using System.IO;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public TextureWrapMode wrapMode;
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Pixels are kept as float Colors whatever the format, unlike Unity, where an RGBA32
        /// texture stores 8-bit channels, so values come back rounded to steps of 1/255, and an
        /// RGB24 texture reads alpha as 1.
        /// </summary>
        Color[] px;
        public TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.format = format;
            Resize(width, height);
        }

        /// <summary>New size; the pixels become clear.</summary>
        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            px = new Color[width * height];
            return true;
        }

        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Clamp)
            {
                x = Math.Clamp(x, 0, width - 1);
                y = Math.Clamp(y, 0, height - 1);
            }
            else
            {
                x = ((x % width) + width) % width;
                y = ((y % height) + height) % height;
            }
            return y * width + x;
        }

        public Color GetPixel(int x, int y) { return px[Index(x, y)]; }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) px[y * width + x] = color;
        }

        public Color[] GetPixels() { return (Color[])px.Clone(); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(px, (y + j) * width + x, r, j * blockWidth, blockWidth);
            return r;
        }

        public void SetPixels(Color[] colors) { SetPixels(0, 0, width, height, colors); }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("SetPixels: block out of the texture or too few colors");
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(colors, j * blockWidth, px, (y + j) * width + x, blockWidth);
        }

        /// <summary>No GPU: the pixels are already where they are read.</summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        /// <summary>No renderer: the screen reads as clear pixels.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                    SetPixel(destX + i, destY + j, new Color(0, 0, 0, 0));
        }

        public byte[] EncodeToPNG()
        {
            var data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = px[y * width + x];
                    int o = ((height - 1 - y) * width + x) * 4;
                    data[o] = B(c.r); data[o + 1] = B(c.g); data[o + 2] = B(c.b); data[o + 3] = B(c.a);
                }
            var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }

        static byte B(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }

        /// <summary>Reads a PNG or JPEG; the texture takes the picture's size. False when it can't be read.</summary>
        public bool LoadImage(byte[] data)
        {
            StbImageSharp.ImageResult img;
            try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            Resize(img.Width, img.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int o = ((height - 1 - y) * width + x) * 4;
                    px[y * width + x] = new Color(img.Data[o] / 255f, img.Data[o + 1] / 255f, img.Data[o + 2] / 255f, img.Data[o + 3] / 255f);
                }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            // pivot and pixelsPerUnit are dropped here, unlike Unity, where the sprite keeps both.
            return new Sprite { texture = texture, rect = rect };
        }
    }
}
