// Stand-in for the Unity engine (UnityEngine): Texture, Texture2D (real pixels, PNG via ImageSharp), Sprite, Material. Not the real engine.
using System;
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

    public abstract class Texture : Object
    {
        public abstract int width { get; }
        public abstract int height { get; }
    }

    /// Pixels are kept as RGBA bytes, rows bottom-up as Unity orders them (pixel 0 is bottom-left).
    public class Texture2D : Texture
    {
        int w, h;
        byte[] px;
        public TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.format = format;
            Alloc(width, height);
        }

        public override int width { get { return w; } }
        public override int height { get { return h; } }
        bool Opaque { get { return format == TextureFormat.RGB24 || format == TextureFormat.RGB565; } }

        void Alloc(int width, int height)
        {
            w = Math.Max(0, width); h = Math.Max(0, height);
            px = new byte[w * h * 4];
            if (Opaque) for (int i = 3; i < px.Length; i += 4) px[i] = 255;
        }

        static byte B(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }
        static float F(byte v) { return v / 255f; }

        public void SetPixel(int x, int y, Color c)
        {
            if (x < 0 || y < 0 || x >= w || y >= h) return;
            int i = (y * w + x) * 4;
            px[i] = B(c.r); px[i + 1] = B(c.g); px[i + 2] = B(c.b); px[i + 3] = Opaque ? (byte)255 : B(c.a);
        }

        public Color[] GetPixels()
        {
            var r = new Color[w * h];
            for (int i = 0, j = 0; i < r.Length; i++, j += 4) r[i] = new Color(F(px[j]), F(px[j + 1]), F(px[j + 2]), F(px[j + 3]));
            return r;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < w * h) throw new ArgumentException("Array size must be at least width*height");
            for (int i = 0, j = 0; i < w * h; i++, j += 4)
            {
                px[j] = B(colors[i].r); px[j + 1] = B(colors[i].g); px[j + 2] = B(colors[i].b); px[j + 3] = Opaque ? (byte)255 : B(colors[i].a);
            }
        }

        /// Changes the size; as in Unity the contents are undefined afterwards (here: blank).
        public bool Resize(int width, int height) { Alloc(width, height); return true; }

        /// No renderer here: the screen reads back as opaque black pixels of the asked size, placed at (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int rw = (int)source.width, rh = (int)source.height;
            for (int y = destY; y < destY + rh; y++)
                for (int x = destX; x < destX + rw; x++)
                    SetPixel(x, y, new Color(0, 0, 0, 1));
        }

        public void Apply() { }

        /// Decodes PNG/JPEG bytes into this texture (size changes to the image's); false on bad data.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            try
            {
                using (var img = Image.Load<Rgba32>(data))
                {
                    var top = new byte[img.Width * img.Height * 4];
                    img.CopyPixelDataTo(top);
                    w = img.Width; h = img.Height; px = Flip(top, w, h);
                    if (format != TextureFormat.RGB24) format = TextureFormat.RGBA32;
                }
                return true;
            }
            catch (Exception) { return false; }
        }

        // Unity rows run bottom-up, image files top-down: the same row swap both ways.
        static byte[] Flip(byte[] src, int w, int h)
        {
            var r = new byte[src.Length];
            for (int y = 0; y < h; y++) Buffer.BlockCopy(src, y * w * 4, r, (h - 1 - y) * w * 4, w * 4);
            return r;
        }

        Image<Rgba32> ToImage()
        {
            return w == 0 || h == 0 ? new Image<Rgba32>(1, 1) : Image.LoadPixelData<Rgba32>(Flip(px, w, h), w, h);
        }

        public byte[] EncodeToPNG()
        {
            using (var img = ToImage()) using (var ms = new MemoryStream()) { img.SaveAsPng(ms); return ms.ToArray(); }
        }

        /// Decodes PNG/JPEG bytes into a new texture, or null when they are no image (stand-in helper).
        internal static Texture2D Decode(byte[] data, string name)
        {
            var t = new Texture2D(2, 2);
            if (!t.LoadImage(data)) return null;
            t.name = name;
            return t;
        }

        internal static bool IsImageFile(string path)
        {
            string e = Path.GetExtension(path).ToLowerInvariant();
            return e == ".png" || e == ".jpg" || e == ".jpeg";
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) { Debug.LogError("Sprite.Create: texture is null"); return null; }
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width + 0.01f || rect.y + rect.height > texture.height + 0.01f)
            { Debug.LogError("Could not create sprite: the rect " + rect + " is outside the texture " + texture.width + "x" + texture.height); return null; }
            // pivot is given normalized; Unity keeps it in pixels.
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture.name };
        }

        /// A sprite over the whole texture, pivot at the centre (how imported sprite files load).
        internal static Sprite FromTexture(Texture2D t)
        {
            var s = Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f), 100f);
            s.name = t.name;
            return s;
        }
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
        public Material() { }
        public Material(Material source) { if (source != null) { color = source.color; name = source.name; } }
    }
}
