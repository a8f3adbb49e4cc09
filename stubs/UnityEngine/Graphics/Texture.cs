// Stand-in for Unity's UnityEngine.Texture, Texture2D and TextureFormat (engine not rebuilt): textures keep their size and the image bytes given to them; nothing is decoded, encoded or drawn.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        byte[] m_ImageBytes;

        public Texture2D() : this(2, 2)
        {
        }

        public Texture2D(int width, int height)
        {
            SetSize(width, height);
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            SetSize(width, height);
        }

        void SetSize(int width, int height)
        {
            this.width = Math.Max(width, 0);
            this.height = Math.Max(height, 0);
        }

        public void Apply()
        {
        }

        // Nothing is rendered, so there is nothing to read.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
        }

        // Keeps the bytes; a PNG header gives the texture its size (the pixels are not decoded).
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0)
                return false;
            m_ImageBytes = (byte[])data.Clone();
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
                SetSize(ReadBigEndian(data, 16), ReadBigEndian(data, 20));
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
}
