/*
 * Auth stores both callbacks and subscribes to the plug-in's two events before calling connect, so
 * the handlers are in place when the events arrive; OnPlayerConnected reports the sign-in and then
 * starts the achievement load, whose event runs the stored onAchivLoad.
 */
using System;
using App.Controller.Achievement;

namespace App.GameCenter
{
    /// <summary>
    /// IGCAdapter for Android: Google Play Games through the Android native plug-in. After a sign-in the
    /// player id goes to the server and the achievements are loaded; an achievement is unlocked once
    /// complete.
    /// </summary>
    public class GooglePlayAdapter : IGCAdapter
    {
        private Action<bool> _onAuth;
        private Action _onAchivLoad;

        public void Auth(Action<bool> onAuth, Action onAchivLoad)
        {
            _onAuth = onAuth;
            _onAchivLoad = onAchivLoad;
            GooglePlayManager.instance.addEventListener("player_connected", OnPlayerConnected);
            GooglePlayManager.instance.addEventListener("achievements_loaded", OnAchievementsLoaded);
            GooglePlayManager.instance.connect();
        }

        private void OnPlayerConnected(CEvent e)
        {
            AchivController.GamecenterConnect(GooglePlayManager.instance.player.playerId);
            if (_onAuth != null)
            {
                _onAuth(true);
            }
            // The load starts only after onAuth(true), so for this load onAchivLoad runs after the
            // sign-in is reported.
            GooglePlayManager.instance.loadAchievements();
        }

        private void OnAchievementsLoaded(CEvent e)
        {
            if (_onAchivLoad != null)
            {
                _onAchivLoad();
            }
        }

        public void LogOut()
        {
            GooglePlayManager.instance.disconnect();
        }

        public void ApdateAchievement(AchivData achiv)
        {
            // An achievement that is not yet complete, or whose GoogleId is empty, is skipped; a
            // complete one is reported by id only, with no progress value.
            if (achiv.IsComplete() && achiv.GoogleId != string.Empty)
            {
                GooglePlayManager.instance.reportAchievementById(achiv.GoogleId);
            }
        }

        public void ShowAchievementUI()
        {
            GooglePlayManager.instance.showAchievementsUI();
        }

        public void ResetAllAchievement()
        {
            GooglePlayManager.instance.resetAllAchievements();
        }
    }
}
