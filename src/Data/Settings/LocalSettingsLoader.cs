using UnityEngine;

namespace App.Data.Settings
{
    /// <summary>
    /// The PlayerPrefs key names of the local settings. Init stores the defaults that are read
    /// without one (AudioController reads the sound keys as volumes, 0 when unset).
    /// </summary>
    public static class LocalSettingsLoader
    {
        /// <summary>
        /// Comma-separated names of the loader images already picked (AssetLoader).
        /// </summary>
        public const string Loaders = "loaders";
        public const string TypeIsMusic = "is_music";
        public const string TypeIsEffects = "is_effects";
        public const string TypeIsPushNotify = "is_push_notify";
        public const string TypeLanguage = "language_id";
        public const string TypeQuality = "quality_id";
        public const string TypeSessionCount = "session_count";
        public const string TypeRateComplete = "rate_complete";
        public const string TypeRateSession = "rate_session";

        public static void Init()
        {
            // Sound and notifications are on until the player turns them off.
            string[] keys = { TypeIsMusic, TypeIsEffects, TypeIsPushNotify };
            foreach (string key in keys)
            {
                if (!PlayerPrefs.HasKey(key))
                {
                    PlayerPrefs.SetInt(key, 1);
                }
            }
        }

        public static void SetSetting(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }
    }
}
