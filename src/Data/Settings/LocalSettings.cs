using UnityEngine;
using App.Core.Native;

namespace App.Data.Settings
{
    /// <summary>
    /// Session count and the rate prompt, kept in PlayerPrefs. The prompt comes after a won fight
    /// from the RateSessions-th session on, until the player rates or declines; "Ask me later"
    /// puts it off by RateSessions sessions.
    /// </summary>
    public static class LocalSettings
    {
        private const int RateSessions = 3;

        public static void IncSessionCount()
        {
            PlayerPrefs.SetInt(LocalSettingsLoader.TypeSessionCount, PlayerPrefs.GetInt(LocalSettingsLoader.TypeSessionCount) + 1);
        }

        public static void ShowRateMessage()
        {
            if (PlayerPrefs.GetInt(LocalSettingsLoader.TypeRateComplete) == 1 ||
                PlayerPrefs.GetInt(LocalSettingsLoader.TypeSessionCount) < PlayerPrefs.GetInt(LocalSettingsLoader.TypeRateSession, RateSessions))
            {
                return;
            }
            NativeGui.ShowRate();
        }

        public static void CompleteRate()
        {
            PlayerPrefs.SetInt(LocalSettingsLoader.TypeRateComplete, 1);
        }

        public static void RemindRate()
        {
            PlayerPrefs.SetInt(LocalSettingsLoader.TypeRateSession, PlayerPrefs.GetInt(LocalSettingsLoader.TypeSessionCount) + RateSessions);
        }
    }
}
