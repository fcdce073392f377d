using System;
using System.Collections.Generic;
using App.Controller.Locations;

namespace App.Statistic
{
    /// <summary>
    /// The ads and analytics SDK: starts its session at load (its remote settings may name the settings
    /// file), shows a video ad with a callback when it closes, and reports missions and purchases.
    /// </summary>
    public static class FuseBox
    {
        private const string AppKey = "game";

        private static bool _isLoadComplete;
        private static Action _onAdClose;

        public static void Init()
        {
            FuseAPI.GameConfigurationReceived += OnGameConfigurationReceived;
            FuseAPI.AdWillClose += OnAdWillClose;
            FuseAPI.StartSession(AppKey);
        }

        private static void OnGameConfigurationReceived()
        {
            Config.FuseBoxSettingsPath = FuseAPI.GetGameConfigurationValue("SettingsPath") ?? string.Empty;
            _isLoadComplete = true;
        }

        public static bool IsLoadComplete()
        {
            return _isLoadComplete;
        }

        public static void ShowAds(Action onComplete)
        {
            _onAdClose = onComplete;
            FuseAPI.ShowAd();
        }

        private static void OnAdWillClose()
        {
            Action onClose = _onAdClose;
            _onAdClose = null;
            if (onClose != null)
            {
                onClose();
            }
        }

        public static void StartMission(MissionData mission)
        {
            FuseAPI.RegisterEvent("mission_start", new Dictionary<string, object> { { "mission", mission.Id } });
        }

        public static void CompleteMission(MissionData mission, bool isVictory, bool isSurrender)
        {
            string result = isVictory ? "victory" : isSurrender ? "surrender" : "defeat";
            FuseAPI.RegisterEvent("mission_complete", new Dictionary<string, object> { { "mission", mission.Id }, { "result", result } });
        }

        /// <summary>
        /// The server's list of purchases it accepted: { "n": "store sku" }.
        /// </summary>
        public static void IosPurchase(object list)
        {
            Dictionary<string, object> purchases = list as Dictionary<string, object>;
            if (purchases == null)
            {
                return;
            }
            foreach (object sku in purchases.Values)
            {
                FuseAPI.RegisterInAppPurchase(sku as string);
            }
        }
    }
}
