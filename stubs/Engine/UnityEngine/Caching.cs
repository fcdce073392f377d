// Stands in for Unity's Caching: the bundles WWW.LoadFromCacheOrDownload has downloaded, by address and
// version. The stand-in's cache lasts for the run, so every run starts as a fresh install.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Caching
    {
        private static readonly Dictionary<string, byte[]> Downloads = new Dictionary<string, byte[]>();

        public static bool IsVersionCached(string url, int version)
        {
            return Get(url, version) != null;
        }

        internal static byte[] Get(string url, int version)
        {
            byte[] bytes;
            lock (Downloads)
            {
                Downloads.TryGetValue(url + "#" + version, out bytes);
            }
            return bytes;
        }

        internal static void Put(string url, int version, byte[] bytes)
        {
            lock (Downloads)
            {
                Downloads[url + "#" + version] = bytes;
            }
        }
    }
}
