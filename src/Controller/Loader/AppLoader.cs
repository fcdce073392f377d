/*
 * Runs the app's startup as one long queue of tasks on a main executor. The queue sets up
 * managers, shows the loader screen, checks the connection and SDKs, loads the settings and
 * language files, starts the local controllers, loads server data, loads assets and scene
 * components, and moves the loader bar forward between stages. Server work runs on a second
 * executor, which LoadServerData clears and refills with connect, login, templates and
 * first-request steps; the main queue waits on ServerRequest.CompleteLoadData, which that method
 * first resets to false. Two flags are shared by Start, Complete and ReloadGameData: Start marks
 * startup as running, and Complete, queued near its end, marks it as finished. ReloadGameData
 * reads the flags to decide between adding a server reload to the running startup queue and
 * queuing its own loader cycle.
 */
using System;
using UnityEngine;
using App.Core.AlignManager;
using App.Core.ButtonsManager;
using App.Core.DisplayManager;
using App.Core.EventManager;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.Core.HintManager;
using App.Core.ImageManager;
using App.Core.InputManager;
using App.Core.PurchasesManager;
using App.Core.TaskManager;
using App.Data;
using App.Controller.Achievement;
using App.Controller.Characters;
using App.Controller.Laboratory;
using App.Controller.Skills;
using App.Controller.Quests;
using App.Controller.User;
using App.Controller.Items;
using App.Data.Settings;
using App.Errors;
using App.Localization;
using App.Server;
using App.Social;
using App.Statistic;
using App.View;
using static App.View.Gui;
using App.View.Messages;
using AssetManager;
using DevTools.DebugConsole;

namespace App.Controller.Loader
{
    /// <summary>
    /// Owns both executors and the two progress flags; all sequencing goes through queued tasks
    /// rather than direct calls.
    /// </summary>
    public class AppLoader
    {
        /// <summary>
        /// Caller's callback, queued by Start as the very last task, after Complete, so it sees the
        /// finished-startup flags already set.
        /// </summary>
        private System.Action _completeLoad;
        /// <summary>
        /// Main queue for the startup sequence and for reload cycles; ReloadGameData appends to it,
        /// so a reload queued during startup runs after the startup tasks already queued.
        /// </summary>
        private TaskExecutor _taskExecutor = new TaskExecutor();
        /// <summary>
        /// Holds only the server chain built by LoadServerData; the main queue does not track its
        /// steps and only waits on CompleteLoadServerData.
        /// </summary>
        private TaskExecutor _taskServerExecutor = new TaskExecutor();

        /// <summary>
        /// True from Start, or from a full-cycle reload, until Complete or the reload's last task
        /// clears it.
        /// </summary>
        private bool _processLoad = false;
		/// <summary>
		/// Set only by Complete; once true, every later ReloadGameData takes the full-cycle branch.
		/// </summary>
		private bool _completeMainLoad = false;
		
        public AppLoader(System.Action completeLoad)
        {
            _completeLoad = completeLoad;
        }

        /// <summary>
        /// When the startup load is still running, this queues only a wait and a fresh server load
        /// with a new session on top of the existing queue. Otherwise it runs a full cycle of its
        /// own: show the loader, load, hide the loader, clear the flag.
        /// </summary>
        public void ReloadGameData ()
        {
            Debug.Log("reload");
            // Startup is mid-way here, so its own loader is still on screen and only the server
            // part is redone; the new session is requested because the server chain may already
            // have run with the first one.
            if (_processLoad && !_completeMainLoad)
            {
                // The wait comes before the restart, so the reload starts only once the server
                // data queued earlier reports complete.
                _taskExecutor.AddTask(new TaskFunction(CompleteLoadServerData));
                _taskExecutor.AddInstantTask(new TaskAction(() =>
                                                                {
		                                                            // Percents 20 to 40 with inc 4 give 20, 24, 28, 32,
		                                                            // 36, 40 on the startup loader.
		                                                            LoadServerData(20, 40, true);
		                                                        }));
            }
            else
            {
                // Set right away to mark that a sequence is queued.
                _processLoad = true;
                _taskExecutor.AddInstantTask(new TaskAction(() =>
                                                                {
                                                                    // The loader is built inside the ShowAndHide
                                                                    // callback, so it is created and set to 20 from
                                                                    // within that Shadow call rather than before it.
                                                                    Shadow.ShowAndHide(()=>
                                                                                           {
                                                                                               MainLoader.Init(105);
                                                                                               MainLoader.Show();
                                                                                               SetPercent(20);
                                                                                           });
                                                                }), false);
                _taskExecutor.Pause(30);
                _taskExecutor.AddInstantTask(new TaskAction(() =>
                                                            {
                                                                // newSession is false here, unlike the startup and
                                                                // mid-startup calls; (20, 100) gives inc 16, so the
                                                                // bar reads 20, 36, 52, 68, 84, 100.
                                                                LoadServerData(20, 100, false);
                                                            }), false);
                // Holds the loader on screen until the server chain reports complete; only then is
                // it destroyed through another Shadow transition.
                _taskExecutor.AddTask(new TaskFunction(CompleteLoadServerData));
                _taskExecutor.AddInstantTask(new TaskAction(() =>
                                                                {
                                                                    // The flag is cleared in a separate task after the
                                                                    // destroy, so a reload requested meanwhile still
                                                                    // sees a sequence in progress.
                                                                    Shadow.ShowAndHide(MainLoader.Destruct);
                                                                }), false);
                _taskExecutor.AddInstantTask(new TaskAction(() =>
                                                            {
                                                                _processLoad = false;
                                                            }), false);
            }
        }

        /// <summary>
        /// Builds the server chain as connect, init, login, templates and first request, each with
        /// a SetPercent before it, so the bar moves evenly from startPercent to endPercent.
        /// </summary>
        private void LoadServerData(int startPercent, int endPercent, bool newSession)
        {
            var taskCount = 5;
            // Integer division: (10, 30) gives inc 4 and percents 10, 14, 18, 22, 26, 30; a range
            // not divisible by 5, such as (10, 32), still gives inc 4 and stops at 30, short of
            // endPercent.
            var inc = (endPercent - startPercent) / taskCount;
            var curPercent = startPercent;
            // Reset before the chain is queued, so a main-queue wait on CompleteLoadServerData
            // cannot pass on a true left over from an earlier load.
            ServerRequest.CompleteLoadData = false;
            // Clean is called before the chain is rebuilt, so a second call made while an earlier
            // chain is still queued, as ReloadGameData can do during startup, begins again from
            // the steps below.
            _taskServerExecutor.Clean();
            _taskServerExecutor.AddInstantTask(new TaskAction<int>(SetPercent , curPercent + inc * 0), false);
            // Check starts the probe and HasConnect is the wait that follows, so nothing reaches
            // the server before a connection is reported.
            _taskServerExecutor.AddInstantTask(new TaskAction(ConnectChecker.Check), false);
            _taskServerExecutor.AddTask(new TaskFunction(ConnectChecker.HasConnect), false);
            _taskServerExecutor.AddInstantTask(new TaskAction<int>(SetPercent , curPercent + inc * 1), false);
            _taskServerExecutor.AddInstantTask(new TaskAction(()=>
                                                           {
                                                               // Inside a lambda, Config.DeviceId and newSession
                                                               // are read when this step runs, after the connection
                                                               // wait, not when the chain is built.
                                                               ServerRequest.Init(Config.DeviceId, newSession);
                                                           }), false);
	        _taskServerExecutor.AddInstantTask(new TaskAction<int>(SetPercent , curPercent + inc * 2), false);
            // Every Load is followed by a CheckLoad wait on the same type; Templates therefore
            // starts only once CompleteLogin is true, which matters because it reads AppData.User.
            _taskServerExecutor.AddInstantTask(new TaskAction<int>(Load, LoadType.Login), false);
            _taskServerExecutor.AddTask(new TaskFunction<int>(CheckLoad, LoadType.Login), false);
            _taskServerExecutor.AddInstantTask(new TaskAction<int>(SetPercent , curPercent + inc * 3), false);
            _taskServerExecutor.AddInstantTask(new TaskAction<int>(Load, LoadType.Templates), false);
            _taskServerExecutor.AddTask(new TaskFunction<int>(CheckLoad, LoadType.Templates), false);
            _taskServerExecutor.AddInstantTask(new TaskAction<int>(SetPercent , curPercent + inc * 4), false);
            _taskServerExecutor.AddInstantTask(new TaskAction<int>(Load, LoadType.FirstRequest), false);
            _taskServerExecutor.AddTask(new TaskFunction<int>(CheckLoad, LoadType.FirstRequest), false);
            // The last SetPercent is startPercent + 5 * inc, the value the bar shows when the
            // chain's queued steps finish.
            _taskServerExecutor.AddInstantTask(new TaskAction<int>(SetPercent , curPercent + inc * 5), false);
        }

        /// <summary>
        /// Wait condition for both executors' callers; it reads the flag that LoadServerData
        /// resets, so it is meaningful only after that method has run.
        /// </summary>
        private bool CompleteLoadServerData()
        {
            return ServerRequest.CompleteLoadData;
        }

        public void Start()
        {
            // Both flags are set before anything is queued, so a ReloadGameData during startup
            // appends a server reload instead of building a second loader.
            _processLoad = true;
			_completeMainLoad = false;
            // These setups and the escape listener below run at once, not on the queue, so they
            // are ready before the first queued task.
            AlignerController.Init();

            LocalSettingsLoader.Init();
            GOManager.Init();
            FrameCreator.Init();
            ConfigDefines.Init();

            _taskExecutor.AddInstantTask(new TaskAction(GameVideo.PlayLoadVideo), false);

            Buttons.AddDefaultEscapeListener(ShowMessage.ExitGame);
            _taskExecutor.Pause(2);

            // NeedVerticalLines is checked now, at queue time, not when the border tasks run.
            if (DisplayController.NeedVerticalLines())
            {
                _taskExecutor.AddInstantTask(new TaskAction<int>(RetinaBorder.Init, 10), false);
                _taskExecutor.AddInstantTask(new TaskAction(RetinaBorder.Show), false);
            }
            // The loader is set up here, before the first SetPercent is queued.
            _taskExecutor.AddInstantTask(new TaskAction<int>(MainLoader.Init, 105), false);
            _taskExecutor.AddInstantTask(new TaskAction(MainLoader.Show), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 1), false);
            _taskExecutor.AddInstantTask(new TaskAction(ConnectChecker.Check), false);
            _taskExecutor.AddTask(new TaskFunction(ConnectChecker.HasConnect), false);
            _taskExecutor.AddInstantTask(new TaskAction(SocialApi.Init), false);
            _taskExecutor.AddTask(new TaskFunction(SocialApi.IsInit), false);
            _taskExecutor.Pause(5);

            // Fusebox
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 2), false);
            _taskExecutor.AddInstantTask(new TaskAction(FuseBox.Init), false);
            _taskExecutor.AddTask(new TaskFunction(FuseBox.IsLoadComplete), false);
            _taskExecutor.Pause(5);

            // Chartboost
            _taskExecutor.AddInstantTask(new TaskAction(ChartboostController.Init), false);
            _taskExecutor.AddInstantTask(new TaskAction(ChartboostController.Cache), false);
            _taskExecutor.Pause(5);

            // Version
            _taskExecutor.AddInstantTask(new TaskAction(SettingsXmlSelector.SelectSettingsXml), false);
            _taskExecutor.AddTask(new TaskFunction(SettingsXmlSelector.CompleteSelectSettingsXml), false);
            _taskExecutor.Pause(1);

            // Load GlobalSettings.xml
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 3), false);
            _taskExecutor.AddInstantTask(new TaskAction(GlobalSettingsLoader.Init), false);
            _taskExecutor.AddTask(new TaskFunction(GlobalSettingsLoader.IsLoad), false);
            _taskExecutor.AddInstantTask(new TaskAction(GlobalSettingsLoader.Destruct), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 4), false);
            _taskExecutor.AddInstantTask(new TaskAction(ConfigDefines.CheckMinAssemblyVersion), false);
            _taskExecutor.AddTask(new TaskFunction(ConfigDefines.WaitAssemblyVersion), false);

            // Errors
            _taskExecutor.AddInstantTask(new TaskAction(Error.Init), false);
            // Config.DeviceId is taken as the task's argument when this line runs, at queue time,
            // unlike the lambda in LoadServerData.
            _taskExecutor.AddInstantTask(new TaskAction<string>(ErrorServerRequest.Init , Config.DeviceId), false);

            _taskExecutor.AddInstantTask(new TaskAction(Buttons.Init), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(Gui.Init, 200), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 5), false);
            _taskExecutor.Pause(2);

            _taskExecutor.AddInstantTask(new TaskAction<int>(Gui.Messages.Init, 0), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 6), false);
            _taskExecutor.Pause(3);

            _taskExecutor.AddInstantTask(new TaskAction(LangDictLoader.Init), false);
            _taskExecutor.AddTask(new TaskFunction(LangDictLoader.IsLoad), false);
            _taskExecutor.AddInstantTask(new TaskAction(LangDictLoader.Destruct), false);
            // STEP_1 does nothing in Load; STEP_2 and STEP_3 start the event, image, input and
            // game controllers after the language dictionary is loaded.
            _taskExecutor.AddInstantTask(new TaskAction<int>(Load, LoadType.STEP_1), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 7), false);
            _taskExecutor.Pause(2);

            _taskExecutor.AddInstantTask(new TaskAction<int>(Load, LoadType.STEP_2), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 8), false);
            _taskExecutor.Pause(2);

            _taskExecutor.AddInstantTask(new TaskAction<int>(Load, LoadType.STEP_3), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 9), false);
            _taskExecutor.Pause(2);

            // The server chain uses 10 to 30, between the 9 set just before and the 35 set after
            // the background assets.
            _taskExecutor.AddInstantTask(new TaskAction(()=>
                                                        {
                                                            LoadServerData(10, 30, true);
                                                        }), false);
            // The main queue waits for server data before starting AssetLoader, so assets load
            // only after the first request has completed.
            _taskExecutor.AddTask(new TaskFunction(CompleteLoadServerData), false);
            _taskExecutor.AddInstantTask(new TaskAction(AssetLoader.Init), false);
            _taskExecutor.AddInstantTask(new TaskAction(AssetLoader.Load), false);
            // Two waits split asset loading: the background first, at 35, then the rest, at 40.
            _taskExecutor.AddTask(new TaskFunction(AssetLoader.IsLoadBg), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 35), false);
            _taskExecutor.AddTask(new TaskFunction(AssetLoader.IsLoad), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 40), false);

            // UseTeacher is read at queue time; when false, the bar goes from 40 straight to 45.
            if (Config.UseTeacher)
            {
                _taskExecutor.AddInstantTask(new TaskAction(SocialApi.LoadInfo), false);
                _taskExecutor.AddTask(new TaskFunction(SocialApi.IsLoad), false);
                _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 43), false);
                _taskExecutor.Pause(2);
            }

            _taskExecutor.AddInstantTask(new TaskAction(()=>
                                                        {
                                                            DebugConsole.Log("in-1");
                                                        }), false);
            _taskExecutor.AddInstantTask(new TaskAction(InAppPurchases.Init), false);
            _taskExecutor.AddInstantTask(new TaskAction(()=>
                                                        {
                                                            DebugConsole.Log("in-2");
                                                        }), false);
            _taskExecutor.AddTask(new TaskFunction(InAppPurchases.IsInit), false);
            _taskExecutor.AddInstantTask(new TaskAction(()=>
                                                        {
                                                            DebugConsole.Log("in-3");
                                                        }), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 45), false);
            _taskExecutor.Pause(2);

            _taskExecutor.AddInstantTask(new TaskAction<int>(Hint.Init, 170), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 46), false);
            _taskExecutor.Pause(2);

            _taskExecutor.AddInstantTask(new TaskAction<int>(GestureBlock.Init, 2), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 47), false);
            _taskExecutor.Pause(2);

            _taskExecutor.AddInstantTask(new TaskAction<int>(Shadow.Init, 2), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 48), false);
            _taskExecutor.Pause(2);

            _taskExecutor.AddInstantTask(new TaskAction<int>(Gui.SceneLoader.Init, 115), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 49), false);
            _taskExecutor.Pause(2);

            _taskExecutor.AddInstantTask(new TaskAction(View.Animation.Animation2D.Init), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 60), false);
            _taskExecutor.Pause(2);

            _taskExecutor.AddInstantTask(new TaskAction(SkillFace.Init), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 61), false);
            _taskExecutor.Pause(2);

            _taskExecutor.AddInstantTask(new TaskAction(ItemFace.Init), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 62), false);
            _taskExecutor.Pause(2);

            _taskExecutor.AddInstantTask(new TaskAction(ResearchFace.Init), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 63), false);
            _taskExecutor.Pause(2);


		    _taskExecutor.AddInstantTask(new TaskAction<int>(BackgroundScrn.Init, 600), false);

            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 77), false);
            _taskExecutor.Pause(1);

            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 79), false);
            _taskExecutor.Pause(1);


            _taskExecutor.AddInstantTask(new TaskAction<int>(DialogScrn.Init, 110), false);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 80), false);
            _taskExecutor.Pause(1);

            _taskExecutor.AddInstantTask(new TaskAction(()=>
                                                        {
                                                            // From here, scene component loading reports
                                                            // progress through SetPercent with bounds 91 and 99,
                                                            // filling the gap between 80 and 100.
                                                            Gui.SceneLoader.SetPercentListener(SetPercent, 91, 99);
                                                        }), false);
            _taskExecutor.AddInstantTask(new TaskAction(Gui.SceneLoader.FirstLoadComponents), false);
	
            _taskExecutor.AddTask(new TaskFunction(Gui.SceneLoader.IsCompleteLoad), false);
            _taskExecutor.Pause(3);
            _taskExecutor.AddInstantTask(new TaskAction<int>(SetPercent, 100), false);
            // A pause after 100 is queued before Complete, so the full bar is shown before the GUI
            // is switched over.
            _taskExecutor.Pause(60);
            // Complete is queued before the caller's callback, so the flags and the GUI are
            // updated first.
            _taskExecutor.AddInstantTask(new TaskAction(Complete), false);
            // The callback is checked for null at queue time; a null one simply adds no final
            // task.
            if (_completeLoad != null)
            {
                _taskExecutor.AddInstantTask(new TaskAction(_completeLoad) , false);
            }
        }

        /// <summary>
        /// Dispatches on LoadType: the STEP_ values start local systems and the other three send
        /// one server request each; any other value does nothing.
        /// </summary>
        private void Load(int type)
        {
            switch (type)
            {
                case LoadType.STEP_1:
                    break;
                // AppEvents comes first among the STEP_2 calls, ahead of the image loaders and the
                // STEP_3 controllers queued after it.
                case LoadType.STEP_2:
                    AppEvents.Init();
                    WebImageLoader.Init();
                    ImageLoader.Init();
                    break;
                // Gestures is set up before the game controllers, and ImagePool after them.
                case LoadType.STEP_3:
                    // input
                    Gestures.Init();
                    //  base app
                    QuestController.Init();
                    UserController.Init();
                    ResearchController.Init();
                    CharactersController.Init();
                    AchivController.Init();
                
                    ImagePool.Init();
                    break;
                case LoadType.Login :
                    ServerRequest.Login();
                    break;
                case LoadType.Templates :
                    Debug.Log("AppData.User.Uid: " + AppData.User.Uid);
                    // Reads Uid and SessionId when this step runs, after the CompleteLogin wait,
                    // and hands the same Uid to the error reporter.
                    ServerRequest.InitUser(AppData.User.Uid, AppData.User.SessionId);
                    ErrorServerRequest.InitUser(AppData.User.Uid);
                    ServerRequest.GetTemplates();
                    break;
                case LoadType.FirstRequest :
                    // Queued errors are sent right after the first request, within the same step.
                    ServerRequest.FirstRequest();
                    ServerRequest.SendErrorRequests();
                    break;
            }
        }

        /// <summary>
        /// Wait predicate paired with Load; it reads the ServerRequest flag matching each server
        /// step.
        /// </summary>
        private bool CheckLoad(int type)
        {
            switch (type)
            {
                case LoadType.Login :
                    return ServerRequest.CompleteLogin;
                case LoadType.Templates :
                    return ServerRequest.CompleteLoadTemplates;
                case LoadType.FirstRequest :
                    return ServerRequest.CompleteFirstRequest;
            }
            // Any other type, including the STEP_ values, counts as loaded at once, so a wait on
            // them never holds the queue.
            return true;
        }
        
        /// <summary>
        /// Wrapper with an int signature, so MainLoader.SetPercent can be queued as a
        /// TaskAction&lt;int&gt; and passed as a listener to SceneLoader.
        /// </summary>
        private void SetPercent(int percent)
        {
            MainLoader.SetPercent(percent);
        }

        /// <summary>
        /// Runs as a queued task at the end of Start, not by direct call.
        /// </summary>
        private void Complete()
		{
		    _processLoad = false;
			// From now on ReloadGameData treats startup as finished and builds its own loader
			// cycle.
			_completeMainLoad = true;
			Gui.CompleteLoad();
            // Restores the configured sleep timeout once startup is done.
            Screen.sleepTimeout = Config.DefaultSleepTimeout;
		}

        private void loadImages()
        {
            string[] urls = new string[]
                            {
                                "http://photos.example/images/photo1.jpg",
                                "http://photos.example/images/photo2.jpg",
                                "http://photos.example/images/photo3.jpg",
                            };
            for (int i = 0; i < 3; ++i)
            {
                WebImageLoader.Load(GameObject.Find("PhotoContainer"),
                                    urls[UnityEngine.Random.Range(0, urls.Length)],
                                    WebImageLoader.AnchorType.TopLeft);
            }
        }

        public void Destruct()
        {
            
        }
    }

    /// <summary>
    /// The step ids are ints so they can ride through TaskAction&lt;int&gt; into Load and
    /// CheckLoad; the server steps use 0 to 2 and the local steps use 1000 and up, so the two sets
    /// never collide.
    /// </summary>
    class LoadType
    {
        public const int Login = 0;
        public const int Templates = 1;
        public const int FirstRequest = 2;
        public const int STEP_0 = 999;
        public const int STEP_1 = 1000;
        public const int STEP_2 = 1001;
        public const int STEP_3 = 1002;
    }
}
