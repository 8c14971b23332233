// Stand-in of the Unity engine: Camera, Renderer, Material, textures, Sprite, TextMesh, ParticleSystem.
// Nothing is drawn: these hold values; Texture2D keeps PNG bytes.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public RenderTexture targetTexture { get; set; }

        /// <summary>
        /// Draws nothing, unlike Unity, where Render draws the camera's view into targetTexture or
        /// the screen.
        /// </summary>
        public void Render() { }
    }

    public class Renderer : Component
    {
        Material m_material;
        [NonSerialized] bool instanced;

        public bool enabled { get; set; } = true;

        // As in Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    m_material = m_material == null ? new Material() : (Material)Instantiate(m_material);
                    instanced = true;
                }
                return m_material;
            }
            set { m_material = value; instanced = true; }
        }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

        public void Release() { }
    }

    public class Texture2D : Texture
    {
        byte[] png;

        Texture2D() { } // for Resources' blank placeholders
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // Reads the size from the PNG header and keeps the bytes; other data is not decoded.
        public bool LoadImage(byte[] data)
        {
            // Unity's LoadImage also accepts JPEG data. Here anything without the PNG signature
            // gives false and leaves the texture unchanged.
            byte[] sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < 8; i++)
                if (data[i] != sig[i]) return false;
            width = ReadInt(data, 16);
            height = ReadInt(data, 20);
            png = (byte[])data.Clone();
            return true;
        }

        // Nothing is rendered, so read pixels are blank.
        public void ReadPixels(Rect source, int destX, int destY) { png = null; }

        public void Apply() { }

        /// <summary>
        /// Unity encodes the texture's pixels. This returns a copy of the bytes LoadImage kept or,
        /// for a texture made by size or cleared by ReadPixels, a transparent PNG of at least 1×1.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            return png != null ? (byte[])png.Clone() : BlankPng(width, height);
        }

        static int ReadInt(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }

        // A valid PNG of the size: 8-bit RGBA, every pixel transparent black.
        static byte[] BlankPng(int w, int h)
        {
            w = Math.Max(w, 1); h = Math.Max(h, 1);
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + w * 4];
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            WriteInt(ihdr, 0, w); WriteInt(ihdr, 4, h);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
            foreach (byte b in data) crc = Crc(crc, b);
            byte[] tail = new byte[4];
            WriteInt(tail, 0, (int)~crc);
            s.Write(head, 0, 8); s.Write(data, 0, data.Length); s.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            return crc;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s.texture = texture; s.rect = rect; s.pivot = pivot; s.pixelsPerUnit = pixelsPerUnit;
            return s;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }
}
