// Stands in for Unity 4's AssetBundle. A bundle here is a zip: each entry is one asset, named by its asset
// name plus an extension that says what it becomes (Assets.cs): "bg_text_asset.txt" is the TextAsset
// "bg_text_asset", "Panel.prefab" the view "Panel"; any other entry is a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, byte[]> _entries = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        /// <summary>
        /// The bundle in downloaded bytes, or null when they are not one (as Unity gives).
        /// </summary>
        internal static AssetBundle Read(byte[] bytes)
        {
            AssetBundle bundle = new AssetBundle();
            try
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries.Where(entry => entry.Name != string.Empty))
                    {
                        MemoryStream data = new MemoryStream();
                        using (Stream stream = entry.Open())
                        {
                            stream.CopyTo(data);
                        }
                        bundle._entries[entry.FullName] = data.ToArray();
                    }
                }
            }
            catch (InvalidDataException)
            {
                return null;
            }
            return bundle;
        }

        public Object Load(string name)
        {
            return Load(name, typeof(Object));
        }

        public Object Load(string name, Type type)
        {
            Object asset;
            if (_loaded.TryGetValue(name, out asset) && asset != null && type.IsInstanceOfType(asset))
            {
                return asset;
            }
            string entry = Find(name);
            if (entry == null)
            {
                return null;
            }
            asset = Assets.Read(name, Path.GetExtension(entry), _entries[entry], type);
            _loaded[name] = asset;
            return asset;
        }

        public bool Contains(string name)
        {
            return Find(name) != null;
        }

        /// <summary>
        /// Frees the entries; with true also destroys what was loaded from them.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            _entries.Clear();
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in _loaded.Values.Where(asset => asset != null))
                {
                    DestroyImmediate(asset);
                }
            }
            _loaded.Clear();
        }

        private string Find(string name)
        {
            return _entries.Keys.FirstOrDefault(entry => entry.Substring(0, entry.Length - Path.GetExtension(entry).Length) == name);
        }
    }
}
