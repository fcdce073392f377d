// Part of the Unity engine stand-in (see README.md): what a coroutine may yield besides the engine's own
// instructions. A yielded object that implements it keeps its coroutine waiting while KeepWaiting is true
// (WWW, a bundle being read), without blocking the frame loop.
namespace UnityEngine
{
    internal interface IWaitable
    {
        bool KeepWaiting { get; }
    }
}
