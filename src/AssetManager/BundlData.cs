/*
 * Bundle record from XML. Bundl holds the opened AssetBundle once loaded, and IsLoad reports
 * whether it is set.
 */
using UnityEngine;

namespace AssetManager {
    public class BundlData {
        public int Id = 0;
        public int Version = 0;
        public int LoadLevel = 0;
        public string Name = string.Empty;
        public string Path = string.Empty;
        public AssetBundle Bundl;

        public BundlData() {}

        public bool IsLoad() {
            return (Bundl != null);
        }

    }
}
