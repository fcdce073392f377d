// Part of the Unity engine stand-in (see README.md): Unity's StaticBatchingUtility. Nothing is drawn here, so
// there is no mesh to combine; the objects stay as they are.
namespace UnityEngine
{
    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject[] gos, GameObject staticBatchRoot)
        {
        }
    }
}
