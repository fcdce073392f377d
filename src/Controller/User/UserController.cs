using UnityEngine;
using App.Core.EventManager;
using App.Data;
using App.Data.Settings;
using App.Server;

namespace App.Controller.User
{
    /// <summary>
    /// The tutorial state. The device keeps a finished tutorial in the local setting
    /// is_finish_tutorial, which the start reads before the server's user reply.
    /// </summary>
    public static class UserController
    {
        private const string FinishTutorialSetting = "is_finish_tutorial";

        public static void Init()
        {
            AppEvents.AddListener(AppEventType.ServerUser, SaveFinishTutorial, false);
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
        /// The first level's content is wanted once the tutorial was finished on this device.
        /// </summary>
        public static bool NeedLoadFirstlevel()
        {
            return PlayerPrefs.GetString(FinishTutorialSetting) == "1";
        }

        public static void CompleteTutorial()
        {
            AppData.User.FinishTutorial = true;
            SaveFinishTutorial();
            ServerRequest.CompleteTutorial();
        }
    }
}
