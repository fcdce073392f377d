// Stands in for the DevTools in-game debug console: a line logged to it goes to the engine's log.
using UnityEngine;

namespace DevTools.DebugConsole
{
    public static class DebugConsole
    {
        public static void Log(string message)
        {
            Debug.Log(message);
        }
    }
}
