namespace App
{
    /// <summary>
    /// The settings the code reads. ConfigDefines.Init fills the settable fields from the shipped
    /// Resources file "Config"; the debug flags are read-only and stay false.
    /// </summary>
    public static class Config
    {
        public enum PlatformType
        {
            Android,
            iOs,
            Web,
        }

        public enum StoreType
        {
            GooglePlay,
            AppStore,
            WebVk,
            WebKong,
        }

        public static string ApplicationServer = string.Empty;
        public static string TemplatesPath = string.Empty;
        public static string FilePath = string.Empty;
        public static string ForumPath = string.Empty;
        public static string RateUrl = string.Empty;
        /// <summary>
        /// Kongregate's REST API, read by the web build's Kongregate sign-in.
        /// </summary>
        public static string KongApiPath = string.Empty;
        public static string[] SettingsPathAllowed = new string[0];
        /// <summary>
        /// Set by SettingsXmlSelector to the settings file that loaded.
        /// </summary>
        public static string SettingsPath = string.Empty;
        /// <summary>
        /// A remote value of the ads SDK; tried before SettingsPathAllowed when it is not empty.
        /// </summary>
        public static string FuseBoxSettingsPath = string.Empty;

        public static string BundleVersion = "1.0.0";
        public static string Version = "1.0.0";
        public static string DeviceId = string.Empty;

        public static PlatformType Platform = PlatformType.Android;
        public static StoreType Store = StoreType.GooglePlay;

        public static string LoadVideo = string.Empty;
        public static string TrailerVideo = string.Empty;
        public static bool UseTeacher = false;
        public static bool GzipServerResponse = false;
        public static bool CanResetGame = false;
        /// <summary>
        /// Screen.sleepTimeout after loading; -2 is the system setting.
        /// </summary>
        public static int DefaultSleepTimeout = -2;
        /// <summary>
        /// Sent by the server in "settings" (AppData.UpdateSettings).
        /// </summary>
        public static int WorldOpenLaboratoryMission = 0;

        public static readonly bool DebugMode = false;
        public static readonly bool OpenBank = false;
        public static readonly bool OpenLabolatory = false;
        public static readonly bool OpenAllMissions = false;
        public static readonly bool SkillsNoDamage = false;
        public static readonly bool SkillsNoCooldown = false;

        public static string GetCurrentStoreName()
        {
            return Store.ToString();
        }

        public static bool IsMobileStore()
        {
            return Store == StoreType.GooglePlay || Store == StoreType.AppStore;
        }

        public static string GetRateUrl()
        {
            return RateUrl;
        }
    }
}
