using App.Controller.Achievement;

using System;

namespace App.GameCenter
{
    /// <summary>
    /// Представляет адаптер для взаимодействия с Game Center.
    /// </summary>
    public interface IGCAdapter
    {
        /// <summary>
        /// Authentication reports success through the bool. Achievement loading has its own
        /// callback.
        /// </summary>
        void Auth(Action<bool> onAuth, Action onAchivLoad);

        void LogOut();
        
        void ApdateAchievement(AchivData achiv);

        void ShowAchievementUI();

        void ResetAllAchievement();
    }
}
