// Stands in for Unity's Resources: loads from the Resources folder beside the program
// (src/Resources, copied to the output). "Normal/Gui/Energy" reads Normal/Gui/Energy.prefab, .xml, .txt or
// .json; what the assets become is in Assets.cs. Another build's files (UNITY_RESOURCES: a folder beside the
// program, or a full path) stand before them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly string BuildRoot = Path.Combine(AppContext.BaseDirectory, Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? "Resources");
        // Unity hands back the same asset for the same path while it is loaded.
        private static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset;
            if (Loaded.TryGetValue(path, out asset) && asset != null && systemTypeInstance.IsInstanceOfType(asset))
            {
                return asset;
            }
            string name = Path.GetFileName(path);
            string file = Find(path);
            if (file != null)
            {
                asset = Assets.Read(name, Path.GetExtension(file), File.ReadAllBytes(file), systemTypeInstance);
            }
            else
            {
                // Missing art and sound is a blank placeholder; a missing view or text asset is null.
                asset = Assets.IsArt(systemTypeInstance) ? Assets.Placeholder(systemTypeInstance, name) : null;
            }
            Loaded[path] = asset;
            return asset;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string key in Loaded.Where(pair => pair.Value == assetToUnload).Select(pair => pair.Key).ToList())
            {
                Loaded.Remove(key);
            }
        }

        public static void UnloadUnusedAssets()
        {
            // Unity frees the assets nothing references any more; the stand-in keeps what it loaded, as it
            // cannot tell, and hands it back on the next Load.
        }

        private static string Find(string path)
        {
            return Find(BuildRoot, path) ?? Find(Root, path);
        }

        private static string Find(string root, string path)
        {
            string folder = Path.Combine(root, Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            return Directory.EnumerateFiles(folder, name + ".*").FirstOrDefault(file => Path.GetFileNameWithoutExtension(file) == name);
        }
    }
}
