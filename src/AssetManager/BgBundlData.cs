/*
 * Background image bundle record with its XML group type and display position.
 */
namespace AssetManager {
    public class BgBundlData : BundlData {
        public string Type = string.Empty;
        public int PositionX = 0;
        public int PositionY = 0;

        public BgBundlData() {}
    }
}
