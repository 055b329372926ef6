// Stand-in for the Unity engine (UnityEngine): AssetBundle (a zip archive of files) and Caching. Not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// Each zip entry is an asset named by its file name without extension (folders inside the zip are ignored;
    /// the first entry of a name wins). Load gives a TextAsset for any entry, a Texture2D/Sprite for a PNG/JPEG one.
    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        bool unloaded;

        AssetBundle() { }

        /// Reads the zip archive in the bytes; null (and an error logged) when they are no zip.
        public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
        {
            if (binary == null || binary.Length == 0) { Debug.LogError("AssetBundle.CreateFromMemoryImmediate: no data"); return null; }
            try
            {
                var b = new AssetBundle();
                using (var zip = new ZipArchive(new MemoryStream(binary, false), ZipArchiveMode.Read))
                    foreach (var e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/")) continue;
                        string n = Path.GetFileNameWithoutExtension(e.Name);
                        if (n.Length == 0 || b.entries.ContainsKey(n)) continue;
                        using (var s = e.Open()) using (var ms = new MemoryStream()) { s.CopyTo(ms); b.entries[n] = ms.ToArray(); }
                    }
                return b;
            }
            catch (Exception ex)
            {
                Debug.LogError("AssetBundle.CreateFromMemoryImmediate: the data is not a valid bundle (" + ex.Message + ")");
                return null;
            }
        }

        public Object Load(string name) { return Load(name, typeof(Object)); }

        public Object Load(string name, Type type)
        {
            if (unloaded) { Debug.LogError("AssetBundle " + this.name + " was unloaded; cannot load " + name); return null; }
            byte[] data;
            if (name == null || !entries.TryGetValue(name, out data)) return null;
            string key = name.ToLowerInvariant() + "|" + (type == null ? "" : type.FullName);
            Object o;
            if (loaded.TryGetValue(key, out o) && o != null) return o;
            o = TextAsset.Make(name, data, type);
            if (o != null) loaded[key] = o;
            return o;
        }

        /// Frees the bundle; with true the assets loaded from it are destroyed too.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (var o in loaded.Values) if (o != null) Object.DestroyImmediate(o, true);
            loaded.Clear();
            entries.Clear();
            unloaded = true;
        }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }
}
