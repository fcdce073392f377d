namespace App.Statistic
{
    /// <summary>
    /// Interstitial ads through the ads SDK: one is cached ahead, shown on request, and the next one is
    /// cached as soon as it closes.
    /// </summary>
    public static class ChartboostController
    {
        private const string Location = "Default";

        public static void Init()
        {
            Chartboost.didDismissInterstitial += OnDismiss;
        }

        public static void Cache()
        {
            Chartboost.cacheInterstitial(Location);
        }

        /// <summary>
        /// Without a cached ad nothing is shown; one is cached for the next time.
        /// </summary>
        public static void ShowAds()
        {
            if (Chartboost.hasInterstitial(Location))
            {
                Chartboost.showInterstitial(Location);
            }
            else
            {
                Cache();
            }
        }

        private static void OnDismiss(string location)
        {
            Cache();
        }
    }
}
