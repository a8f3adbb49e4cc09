// Stand-in for Unity's UnityEngine.Texture, Texture2D, RenderTexture and TextureFormat (engine not rebuilt): textures keep a real pixel array and the image bytes given to them; nothing is decoded, encoded or drawn.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        DXT1 = 10,
        DXT5 = 12,
        BGRA32 = 14
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        int m_Width;
        int m_Height;
        Color[] m_Pixels;
        byte[] m_ImageBytes;

        public Texture2D() : this(2, 2)
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Resize(width, height);
        }

        public TextureFormat format { get; private set; }

        public override int width
        {
            get { return m_Width; }
            set { throw new Exception("not implemented"); }
        }

        public override int height
        {
            get { return m_Height; }
            set { throw new Exception("not implemented"); }
        }

        void Resize(int width, int height)
        {
            m_Width = Math.Max(width, 0);
            m_Height = Math.Max(height, 0);
            m_Pixels = new Color[m_Width * m_Height];
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0)
                return Color.clear;
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
                return;
            m_Pixels[y * m_Width + x] = color;
        }

        public Color[] GetPixels()
        {
            return (Color[])m_Pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != m_Pixels.Length)
                throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, m_Pixels, m_Pixels.Length);
        }

        public void Apply()
        {
        }

        // Nothing is rendered, so the pixels stay as they are.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
        }

        // Keeps the bytes; a PNG header gives the texture its size (the pixels are not decoded and
        // stay blank).
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0)
                return false;
            m_ImageBytes = (byte[])data.Clone();
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
                Resize(ReadBigEndian(data, 16), ReadBigEndian(data, 20));
            return true;
        }

        // No encoder: the image bytes last given to LoadImage, or none.
        public byte[] EncodeToJPG(int quality)
        {
            return m_ImageBytes != null ? (byte[])m_ImageBytes.Clone() : new byte[0];
        }

        static int ReadBigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture()
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }
}
