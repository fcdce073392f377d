/*
 * Static exits from the app. Quit and ReloadGame both show the block screen with Application.Quit
 * as its callback. NullGame first asks the server to reset the game and sets the tutorial flag
 * back to "0", then queues the same quit after a pause of 60 on its own TaskExecutor.
 */
using UnityEngine;

using App.Core.TaskManager;
using App.Data.Settings;
using App.Server;
using App.View;

namespace App.Controller.Loader
{
    public static class AppController
    {
        public static void Quit()
        {
            Gui.ShowBlockScreen(Application.Quit);
        }

        static TaskExecutor _taskExecutor = new TaskExecutor();

        public static void NullGame()
        {
            ServerRequest.NullGame();

            LocalSettingsLoader.SetSetting("is_finish_tutorial","0");

            _taskExecutor.Pause(60);
            _taskExecutor.AddInstantTask(new TaskAction(() =>
            {
                Gui.ShowBlockScreen(Application.Quit);
            }), false);
        }

        public static void ReloadGame()
        {
            Gui.ShowBlockScreen(Application.Quit);
        }
    }
}
