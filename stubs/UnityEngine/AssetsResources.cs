// Stand-in for the Unity engine (UnityEngine): TextAsset and Resources (files under EngineHost.ResourcesPath). Not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data;
        public TextAsset() { data = new byte[0]; }
        internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes ?? new byte[0]; }
        public byte[] bytes { get { return data; } }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public override string ToString() { return text; }

        /// The asset a file stands for when type is asked (Object/null: texture for an image, else text);
        /// null when that type cannot come from this file. Shared with AssetBundle.
        internal static Object Make(string name, byte[] data, Type type)
        {
            bool image = data != null && data.Length > 8 && (IsPng(data) || (data[0] == 0xFF && data[1] == 0xD8));
            if (type == null || type == typeof(Object)) type = image ? typeof(Texture2D) : typeof(TextAsset);
            if (type == typeof(TextAsset)) return new TextAsset(name, data);
            if (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite))
            {
                var tex = image ? Texture2D.Decode(data, name) : null;
                if (tex == null) return null;
                return type == typeof(Sprite) ? (Object)Sprite.FromTexture(tex) : tex;
            }
            return null;
        }

        static bool IsPng(byte[] d) { return d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47; }
    }

    /// Assets are files under EngineHost.ResourcesPath; a path has no extension and matches a file of any extension.
    /// Any file loads as a TextAsset; a PNG/JPEG also as Texture2D or Sprite. Loaded assets are cached until unloaded.
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root { get { return EngineHost.ResourcesPath; } }

        static IEnumerable<string> Files(string dir, bool recursive)
        {
            if (!Directory.Exists(dir)) return Enumerable.Empty<string>();
            return Directory.GetFiles(dir, "*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .Where(f => !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f, StringComparer.Ordinal);
        }

        /// The folder under the root, its parts matched exactly or else ignoring case (as Unity matches asset paths).
        static string Dir(string rel)
        {
            string d = Root;
            foreach (var part in rel.Replace('\\', '/').Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                string next = Path.Combine(d, part);
                if (!Directory.Exists(next) && Directory.Exists(d))
                    next = Directory.GetDirectories(d).FirstOrDefault(x => string.Equals(Path.GetFileName(x), part, StringComparison.OrdinalIgnoreCase)) ?? next;
                d = next;
            }
            return d;
        }

        static Object FromFile(string file, Type type)
        {
            string key = file + "|" + (type == null ? "" : type.FullName);
            Object o;
            if (cache.TryGetValue(key, out o) && o != null) return o;
            o = TextAsset.Make(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file), type);
            if (o != null) cache[key] = o;
            return o;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path) || Root == null) return null;
            path = path.Replace('\\', '/');
            int cut = path.LastIndexOf('/');
            string stem = path.Substring(cut + 1);
            var files = Files(Dir(cut < 0 ? "" : path.Substring(0, cut)), false).ToList();
            // exact case first, then Unity's case-insensitive match
            foreach (var cmp in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
                foreach (var f in files)
                    if (string.Equals(Path.GetFileNameWithoutExtension(f), stem, cmp))
                    {
                        var o = FromFile(f, systemTypeInstance);
                        if (o != null) return o;
                    }
            return null;
        }

        /// Every asset of that type in the folder and its subfolders (TextAsset: every file but images).
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            if (Root == null) return new Object[0];
            var list = new List<Object>();
            foreach (var f in Files(Dir(path ?? ""), true))
            {
                if (systemTypeInstance == typeof(TextAsset) && Texture2D.IsImageFile(f)) continue;
                var o = FromFile(f, systemTypeInstance);
                if (o != null) list.Add(o);
            }
            return list.ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var k in cache.Where(kv => ReferenceEquals(kv.Value, assetToUnload)).Select(kv => kv.Key).ToList()) cache.Remove(k);
        }

        /// Forgets the cache: assets still referenced stay usable, a later Load reads the file again.
        public static void UnloadUnusedAssets() { cache.Clear(); }
    }
}
