using UnityEngine;

namespace App.Core.VibrationManager
{
    /// <summary>
    /// The device's vibration.
    /// </summary>
    public static class Vibration
    {
        public static void Start()
        {
            Handheld.Vibrate();
        }
    }
}
