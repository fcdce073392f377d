using UnityEngine;
using App.Data;
using App.Data.Settings;
using App.Server;

namespace App.Controller.User
{
    /// <summary>
    /// The tutorial state. The device keeps a finished tutorial in the local setting
    /// is_finish_tutorial, which the start reads before it takes the server's state.
    /// </summary>
    public static class UserController
    {
        private const string FinishTutorialSetting = "is_finish_tutorial";

        public static void Init()
        {
        }

        private static void SaveFinishTutorial()
        {
            LocalSettingsLoader.SetSetting(FinishTutorialSetting, AppData.User.FinishTutorial ? "1" : "0");
        }

        public static bool IsFinishTutorual()
        {
            return AppData.User.FinishTutorial;
        }

        /// <summary>
        /// The first level's content is wanted once the tutorial was finished on this device. The
        /// bundle list at the start reads the earlier sessions' setting; then the server's state is kept,
        /// so a new device of a player past the tutorial is asked for that content after loading.
        /// </summary>
        public static bool NeedLoadFirstlevel()
        {
            bool need = PlayerPrefs.GetString(FinishTutorialSetting) == "1";
            SaveFinishTutorial();
            return need;
        }

        public static void CompleteTutorial()
        {
            AppData.User.FinishTutorial = true;
            SaveFinishTutorial();
            ServerRequest.CompleteTutorial();
        }
    }
}
