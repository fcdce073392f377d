using System;
using App.Controller.Achievement;
using App.Core.EventManager;

namespace App.GameCenter
{
    /// <summary>
    /// The platform's games service (Play Games on Android): signs in through the adapter made for the
    /// platform and keeps its achievements in step once signed in. Platforms without an adapter never
    /// sign in.
    /// </summary>
    public static class GCController
    {
        private static IGCAdapter _adapter;
        private static Action _onAchivLoad;
        private static bool _isAuth;

        /// <summary>
        /// onAchivLoad runs once the service's achievements are loaded after a sign-in.
        /// </summary>
        public static void Init(Action onAchivLoad)
        {
            _onAchivLoad = onAchivLoad;
            if (Config.Platform == Config.PlatformType.Android)
            {
                _adapter = new GooglePlayAdapter();
            }
        }

        public static void Auth()
        {
            if (_adapter != null && !_isAuth)
            {
                _adapter.Auth(OnAuth, _onAchivLoad);
            }
        }

        /// <summary>
        /// The settings screen listens for ChangeSetting to show the new state.
        /// </summary>
        private static void OnAuth(bool isAuth)
        {
            _isAuth = isAuth;
            AppEvents.Dispatch(AppEventType.ChangeSetting);
        }

        public static bool isAuth()
        {
            return _isAuth;
        }

        public static void LogOut()
        {
            if (_isAuth)
            {
                _adapter.LogOut();
                _isAuth = false;
            }
        }

        public static void ShowAchievementUI()
        {
            if (_isAuth)
            {
                _adapter.ShowAchievementUI();
            }
        }

        public static void ApdateAchievement(AchivData achiv)
        {
            if (_isAuth)
            {
                _adapter.ApdateAchievement(achiv);
            }
        }
    }
}
