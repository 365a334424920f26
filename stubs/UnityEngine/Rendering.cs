// Stand-in for the game engine's (Unity's) rendering types. There is no renderer here: a camera
// fills its target texture with one plain colour, textures hold plain pixels that encode to real
// PNG files and are shown once applied, and gizmos are remembered in the order they are drawn.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed here; Unity reports the current size of the game window or screen.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public RenderTexture targetTexture;

        public void Render()
        {
            if (targetTexture != null)
                targetTexture.color = new Color(0.5f, 0.6f, 0.7f);
        }
    }

    public class RenderTexture : Object
    {
        public static RenderTexture active;
        public int width, height;
        internal Color color;

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

        public void Release() => color = default;
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        readonly byte[] pixels;
        public int width { get; }
        public int height { get; }
        // What a renderer would show: blank until Apply uploads the pixels.
        public byte[] shownPixels { get; private set; }

        public Texture2D(int width, int height, TextureFormat textureFormat = TextureFormat.RGB24, bool mipChain = false)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
            shownPixels = new byte[pixels.Length];
        }

        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) => shownPixels = (byte[])pixels.Clone();

        // Copies the rectangle of RenderTexture.active that lies inside both textures.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            RenderTexture from = RenderTexture.active;
            int w = Math.Min((int)source.width, Math.Min(from.width, width - destX));
            int h = Math.Min((int)source.height, Math.Min(from.height, height - destY));
            for (int y = destY; y < destY + h; y++)
            {
                for (int x = destX; x < destX + w; x++)
                {
                    int i = (y * width + x) * 3;
                    pixels[i] = (byte)(from.color.r * 255f);
                    pixels[i + 1] = (byte)(from.color.g * 255f);
                    pixels[i + 2] = (byte)(from.color.b * 255f);
                }
            }
        }

        public byte[] EncodeToPNG()
        {
            var data = new MemoryStream();
            using (var zlib = new ZLibStream(data, CompressionLevel.Fastest, true))
            {
                // Rows go top first in a PNG; the texture's row 0 is its bottom.
                for (int y = height - 1; y >= 0; y--)
                {
                    zlib.WriteByte(0);
                    zlib.Write(pixels, y * width * 3, width * 3);
                }
            }
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, body);
            data.CopyTo(body, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(body);
            BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            png.Write(number);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// Only the texture is kept. The rect, pivot and pixels per unit that Unity's sprite stores
        /// are ignored.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture };
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// The file is written at once and holds a black image of the scaled size, since a new
        /// texture's pixels are all zero. Unity saves what was actually rendered.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize) =>
            File.WriteAllBytes(filename, new Texture2D(Screen.width * superSize, Screen.height * superSize).EncodeToPNG());
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = new Material[0];
        public Bounds bounds;

        /// <summary>
        /// Unity reports whether any camera sees the renderer. Here only enabled and the object's
        /// active state count.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPositions(Vector3[] positions) => Array.Copy(positions, this.positions, Math.Min(positions.Length, positionCount));
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class TrailRenderer : Renderer { }
    public class ParticleRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    public class Material : Object
    {
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();

        // No shader runs here, so a keyword changes nothing.
        public void EnableKeyword(string keyword) { }
        public void SetColor(int nameID, Color value) => colors[nameID] = value;
        public Color GetColor(int nameID) => colors.TryGetValue(nameID, out Color value) ? value : default;
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name) => ids.TryGetValue(name, out int id) ? id : ids[name] = ids.Count + 1;
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        // What was drawn, in order, so that it can be read back.
        public static readonly List<(string shape, Color color, Vector3 from, Vector3 to)> drawn = new List<(string, Color, Vector3, Vector3)>();

        public static void DrawSphere(Vector3 center, float radius) => drawn.Add(("sphere", color, center, center));
        public static void DrawLine(Vector3 from, Vector3 to) => drawn.Add(("line", color, from, to));
    }
}
