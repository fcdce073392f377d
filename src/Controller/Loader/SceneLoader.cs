/*
 * Switches scenes by queuing steps on one TaskExecutor. The steps are: fade a shadow, show a
 * progress screen, destruct the screens the target scene does not list, unload unused assets, init
 * the screens it does list, then report 100 and fade back. The methods here mostly enqueue work;
 * only the completion-flag resets, Hide and ShowBlockScreen act at once. All progress goes through
 * SetPercent, which rescales 0–100 into the listener's range, or sends it to the progress screen
 * when no listener is set. Under High quality, FirstLoadComponents inits every screen up front,
 * and LoadScene then acts only for Combat, skipping the screen swap.
 */
using System;
using App.Core;
using TaskManager = App.Core.TaskManager;
using UnityEngine;
using App.Data.Settings;
using App.View;
using App.View.Loaders;
using App.View.Screens;
using System.Collections.Generic;

namespace App.Controller.Loader
{
    public class SceneLoader
    {
        public enum SceneType
        {
            /// <summary>
            /// Undefined matches none of the lists in LoadScene, so loading it leaves the target
            /// list empty.
            /// </summary>
            Undefined = 0,
            Main,
            Space,
            Combat
        }

        private SceneType _prevSceneType = SceneType.Undefined;
        private SceneType _currentSceneType = SceneType.Main;

        /// <summary>
        /// Default progress sink: SetPercent writes here whenever no listener is set.
        /// </summary>
        private SceneProgressLoader _progressLoader =
            new SceneProgressLoader();

        /// <summary>
        /// Every screen this loader manages. LoadScene queues Destruct for any entry that is
        /// missing from the target scene's list.
        /// </summary>
        private List<VisualComponent> _loadedComponents;
        private List<VisualComponent> _mainComponents;
        private List<VisualComponent> _spaceComponents;
        private List<VisualComponent> _combatComponents;

        private bool _completeLoad;

        private bool _hideShadow;

        private Action<int> _percentAction = null;
        private int _startPercent = 0;
        private int _endPercent = 100;
        /// <summary>
        /// The single queue that every load, first load and block screen appends to.
        /// </summary>
        private TaskManager.TaskExecutor _taskExecutor =
            new TaskManager.TaskExecutor();

        /// <summary>
        /// Builds the four screen lists, so this must run before LoadScene or FirstLoadComponents,
        /// which iterate them. The same Gui instances sit in several lists.
        /// </summary>
        public void Init(int zIndex = 0)
        {
            _progressLoader.Init(zIndex);

            _loadedComponents = new List<VisualComponent>();
            _loadedComponents.Add(Gui.Interface);
            _loadedComponents.Add(Gui.TeamSelectionScrn);
            _loadedComponents.Add(Gui.RechargeTeamScrn);
            _loadedComponents.Add(Gui.CardScrn);
            _loadedComponents.Add(Gui.ResearchScrn);
            _loadedComponents.Add(Gui.CardShopScrn);
            _loadedComponents.Add(Gui.CardShopTypesScrn);
            _loadedComponents.Add(Gui.CombatScrn);
            _loadedComponents.Add(Gui.InventoryScrn);
            _loadedComponents.Add(Gui.BankScrn);
            _loadedComponents.Add(Gui.QuestScrn);
            _loadedComponents.Add(Gui.ItemShopScrn);
            _loadedComponents.Add(Gui.MyCollectionScrn);
            _loadedComponents.Add(Gui.EnergyScrn);
            _loadedComponents.Add(Gui.SettingsScrn);
            _loadedComponents.Add(Gui.BossRequestScrn);
            _loadedComponents.Add(Gui.BossCompleteScrn);
            _loadedComponents.Add(Gui.TournamentScrn);
            _loadedComponents.Add(Gui.CombatChatScrn);
            _loadedComponents.Add(Gui.NewSpaceScrn);
            _loadedComponents.Add(Gui.WorkshopScrn);
            _loadedComponents.Add(Gui.LaboratoryScrn);
            _loadedComponents.Add(Gui.LetterScrn);
            _loadedComponents.Add(Gui.SpecialPropositionScrn);
            _loadedComponents.Add(Gui.DailyRewardScrn);
            _loadedComponents.Add(Gui.BossCombatScrn);
            _loadedComponents.Add(Gui.HangarScrn);

            // Holds everything in _loadedComponents except CombatScrn, so going to Main destructs
            // only the combat screen.
            _mainComponents = new List<VisualComponent>();
            _mainComponents.Add(Gui.ItemShopScrn);
            _mainComponents.Add(Gui.Interface);
            _mainComponents.Add(Gui.CardScrn);
            _mainComponents.Add(Gui.ResearchScrn);
            _mainComponents.Add(Gui.CardShopScrn);
            _mainComponents.Add(Gui.CardShopTypesScrn);
            _mainComponents.Add(Gui.InventoryScrn);
            _mainComponents.Add(Gui.BankScrn);
            _mainComponents.Add(Gui.QuestScrn);
            _mainComponents.Add(Gui.MyCollectionScrn);
            _mainComponents.Add(Gui.TeamSelectionScrn);
            _mainComponents.Add(Gui.RechargeTeamScrn);
            _mainComponents.Add(Gui.EnergyScrn);
            _mainComponents.Add(Gui.SettingsScrn);
            _mainComponents.Add(Gui.BossRequestScrn);
            _mainComponents.Add(Gui.BossCompleteScrn);
            _mainComponents.Add(Gui.TournamentScrn);
            _mainComponents.Add(Gui.CombatChatScrn);
            _mainComponents.Add(Gui.NewSpaceScrn);
            _mainComponents.Add(Gui.WorkshopScrn);
            _mainComponents.Add(Gui.LaboratoryScrn);
            _mainComponents.Add(Gui.LetterScrn);
            _mainComponents.Add(Gui.SpecialPropositionScrn);
            _mainComponents.Add(Gui.DailyRewardScrn);
            _mainComponents.Add(Gui.BossCombatScrn);
            _mainComponents.Add(Gui.HangarScrn);

            // SpaceMissionWnd is listed only here and not in _loadedComponents, so the destruct
            // pass in LoadScene never reaches it.
            _spaceComponents = new List<VisualComponent>();
            _spaceComponents.Add(Gui.SpaceMissionWnd);
            _spaceComponents.Add(Gui.TeamSelectionScrn);
            _spaceComponents.Add(Gui.RechargeTeamScrn);
            _spaceComponents.Add(Gui.CardScrn);
            _spaceComponents.Add(Gui.ResearchScrn);
            _spaceComponents.Add(Gui.InventoryScrn);
            _spaceComponents.Add(Gui.BankScrn);
            _spaceComponents.Add(Gui.EnergyScrn);
            _spaceComponents.Add(Gui.NewSpaceScrn);

            // Leaves out Interface, CardScrn, ResearchScrn, NewSpaceScrn, WorkshopScrn,
            // LaboratoryScrn and HangarScrn, so entering combat queues Destruct for those seven.
            _combatComponents = new List<VisualComponent>();
            _combatComponents.Add(Gui.CombatScrn);
            _combatComponents.Add(Gui.ItemShopScrn);
            _combatComponents.Add(Gui.CardShopScrn);
            _combatComponents.Add(Gui.CardShopTypesScrn);
            _combatComponents.Add(Gui.InventoryScrn);
            _combatComponents.Add(Gui.BankScrn);
            _combatComponents.Add(Gui.QuestScrn);
            _combatComponents.Add(Gui.MyCollectionScrn);
            _combatComponents.Add(Gui.TeamSelectionScrn);
            _combatComponents.Add(Gui.RechargeTeamScrn);
            _combatComponents.Add(Gui.EnergyScrn);
            _combatComponents.Add(Gui.SettingsScrn);
            _combatComponents.Add(Gui.BossRequestScrn);
            _combatComponents.Add(Gui.BossCompleteScrn);
            _combatComponents.Add(Gui.TournamentScrn);
            _combatComponents.Add(Gui.CombatChatScrn);
            _combatComponents.Add(Gui.LetterScrn);
            _combatComponents.Add(Gui.SpecialPropositionScrn);
            _combatComponents.Add(Gui.DailyRewardScrn);
            _combatComponents.Add(Gui.BossCombatScrn);
        }

        /// <summary>
        /// The listener then receives progress instead of the progress screen. FirstLoadComponents
        /// clears it with a task queued at the end of its work.
        /// </summary>
        public void SetPercentListener(Action<int> action, int startPercent,
            int endPercent)
        {
            _percentAction = action;
            _startPercent = startPercent;
            _endPercent = endPercent;
        }

        private void UnSetPercentListener()
        {
            _percentAction = null;
            _startPercent = 0;
            _endPercent = 100;
        }

        /// <summary>
        /// Maps a 0–100 step into the listener range. Example: start 50, end 100, percent 15 gives
        /// 50 + ceil(0.5 * 15) = 58, and percent 40 gives 70.
        /// </summary>
        private void SetPercent(int percent)
        {
            int percentRange = _endPercent - _startPercent;

            int currentPercent = _startPercent +
                Mathf.CeilToInt(percentRange / 100f * percent);

            if (_percentAction != null)
            {
                _percentAction(currentPercent);
            }
            else
            {
                _progressLoader.SetPercent(currentPercent);
            }
        }

        /// <summary>
        /// Queued as a TaskFunction condition. It turns true only once the shadow's callback has
        /// run.
        /// </summary>
        private bool WaitHideShadow()
        {
            return _hideShadow;
        }

        /// <summary>
        /// Clears the flag before starting the fade, so a second WaitHideShadow in the same load
        /// cannot be satisfied by the first fade's callback.
        /// </summary>
        private void ShowShadow()
        {
            _hideShadow = false;
            Gui.Shadow.ShowAndHide(() => { _hideShadow = true; }, null, false);
        }

        /// <summary>
        /// False only under High quality.
        /// </summary>
        public bool CanLoadScreen()
        {
            if (AppSettings.Quality == AppSettings.QualityType.High) return false;

            return true;
        }

        /// <summary>
        /// Under High quality only Combat passes. LoadScene relies on this to skip Main and Space
        /// loads, because High quality keeps all screens initialised.
        /// </summary>
        public bool CanLoadScreen(SceneType sceneType)
        {
            if (AppSettings.Quality != AppSettings.QualityType.High 
            || sceneType == SceneType.Combat)
                return true;

            return false;
        }

        public void LoadScene(SceneType sceneType, object value = null, bool showShadow = true)
        {
            if (!CanLoadScreen(sceneType)) return;

            // The progress screen is queued after the shadow wait, so it appears only once the
            // fade callback has fired.
            if (showShadow)
            {
                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(ShowShadow));
                _taskExecutor.AddTask(new TaskManager.TaskFunction(WaitHideShadow));
                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(_progressLoader.Show));
            }
            
            
            if (AppSettings.Quality != AppSettings.QualityType.High)
            {
                // Called directly rather than queued, so IsCompleteLoad reports false from this
                // call until the queued SetCompleteLoad(true) runs.
                SetCompleteLoad(false);
                //Выбираем список экранов для загрузки.
                List<VisualComponent> loadComponents = new List<VisualComponent>();
                List<VisualComponent> hideComponents = new List<VisualComponent>();

                if (sceneType == SceneType.Main)
                {
                    loadComponents = _mainComponents;
                }
                else if (sceneType == SceneType.Space)
                {
                    loadComponents = _spaceComponents;
                }
                else if (sceneType == SceneType.Combat)
                {
                    loadComponents = _combatComponents;
                }

                //Выбираем список и уничтожаем неиспользуемые экраны.
                foreach (var component in _loadedComponents)
                {
                    if (!loadComponents.Contains(component))
                        hideComponents.Add(component);
                }

                // Progress milestones: 10 before hiding, 40 after the destructs, 60 after the
                // asset unload, 60–90 across the inits, then 90.
                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(SetPercent, 10));

                _taskExecutor.Pause(10);

                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(() =>
                {
                    // Combat first hides every loaded screen, including the ones it keeps, before
                    // any Destruct runs.
                    if (sceneType == SceneType.Combat)
                    {
                        foreach (var component in _loadedComponents)
                        {
                            component.Hide();
                        }
                    }
                }));

                foreach (var component in hideComponents)
                {
                    // One Destruct per dropped screen, with a pause between each.
                    _taskExecutor.AddInstantTask(new TaskManager.TaskAction(component.Destruct));

                    _taskExecutor.Pause(1);
                }

                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(SetPercent, 40));

                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(() =>
                {
                    // Queued after every Destruct, so the unload runs once the dropped screens are
                    // gone.
                    Resources.UnloadUnusedAssets();
                }));

                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(SetPercent, 60));

                _taskExecutor.Pause(10);

                //Загружаем экраны.
                float progressStep = 30f / (float)loadComponents.Count;
                // progressStep spreads 30 points over the inits. For the nine Space screens it is
                // about 3.33, giving SetPercent 63, then 66, and so on.
                int count = 1;
                foreach (var component in loadComponents)
                {
                    _taskExecutor.AddInstantTask(new TaskManager.TaskAction(component.Init, 0));
                    // count++ is evaluated while queuing, so each task carries its own fixed
                    // percent.
                    _taskExecutor.AddInstantTask(new TaskManager.TaskAction(SetPercent,
                        Mathf.FloorToInt(60 + progressStep * count++)));
                    _taskExecutor.Pause(3);
                }

                // Sets 90 explicitly so the span ends there regardless of the floor in the loop.
                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(SetPercent, 90));
            }

            if (sceneType == SceneType.Combat)
            {
                // Also needed under High quality, where the block above, with its own reset, is
                // skipped.
                SetCompleteLoad(false);

                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(SetPercent, 91));

                // Waits on CombatScrn.IsLoad before Show, then on IsCompleteLoad after it, with
                // progress moving from 91 to 95 between the waits.
                _taskExecutor.AddTask(new TaskManager.TaskFunction(Gui.CombatScrn.IsLoad));

                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(SetPercent, 92));

                // value is handed straight to the combat screen's Show.
                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(Gui.CombatScrn.Show, value));

                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(SetPercent, 93));

                _taskExecutor.AddTask(new TaskManager.TaskFunction(Gui.CombatScrn.IsCompleteLoad));

                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(SetPercent, 94));

                _taskExecutor.Pause(10);

                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(SetPercent, 95));
            }

            _taskExecutor.AddInstantTask(new TaskManager.TaskAction(SetPercent, 96));

            _taskExecutor.Pause(60);

            _taskExecutor.AddInstantTask(new TaskManager.TaskAction(SetPercent, 100));

            // The load is flagged complete before the closing shadow, so IsCompleteLoad can turn
            // true while the fade is still running.
            _taskExecutor.AddInstantTask(new TaskManager.TaskAction(SetCompleteLoad, true));

            // A second fade that reuses ShowShadow's reset flag. The progress screen hides only
            // after this fade's callback.
            if (showShadow)
            {
                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(ShowShadow));
                _taskExecutor.AddTask(new TaskManager.TaskFunction(WaitHideShadow));
                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(_progressLoader.Hide));
            }

            if (sceneType == SceneType.Combat)
            {
                // Queued last, so the trigger fires after the shadow work above. It fires only
                // when value is a MissionData.
                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(() =>
                {
                    var missionData = value as Locations.MissionData;
                    if (missionData != null)
                    {
                        Quests.TriggerController.Add("start_campaign_mission",
                            missionData.Id.ToString(), 1);
                    }
                }));
            }
        }

        /// <summary>
        /// Startup load. Under High quality it inits every screen, then loads Combat when a start
        /// mission exists and Main otherwise, both without the shadow.
        /// </summary>
        public void FirstLoadComponents()
        {
            SetCompleteLoad(false);
            //Инициализируем все экраны при запуске игры.

            var initComponents = _loadedComponents;


            if (AppSettings.Quality == AppSettings.QualityType.High)
            {
                //Инициализируем все экраны при запуске игры.
                float progressStep = 100f / (float)initComponents.Count;
                int count = 1;
                foreach (var component in initComponents)
                {
                    _taskExecutor.AddInstantTask(new TaskManager.TaskAction(component.Init, 0));
                    _taskExecutor.AddInstantTask(new TaskManager.TaskAction(SetPercent,
                        Mathf.FloorToInt(progressStep * count++)));
                    _taskExecutor.Pause(3);
                }
            }

            // Set synchronously before LoadScene queues anything, so it is already true while the
            // combat steps run.
            Gui.IsStartCombat = false;
            var missionData = Combat.CombatController.GetMissionOnStartGame();
            if (missionData != null)
            {
                Gui.IsStartCombat = true;
                // Under High quality this Combat call still passes CanLoadScreen, but the Main
                // call below returns at once.
                LoadScene(SceneType.Combat, missionData, false);
            }
            else
                LoadScene(SceneType.Main, null, false);

            // Queued after everything LoadScene added. The listener reset follows, so later loads
            // report to the progress screen with the default 0–100 range.
            _taskExecutor.AddInstantTask(new TaskManager.TaskAction(SetCompleteLoad, true));
            _taskExecutor.AddInstantTask(new TaskManager.TaskAction(UnSetPercentListener));
        }

        private void SetCompleteLoad(bool value)
        {
            _completeLoad = value;
        }

        public bool IsCompleteLoad()
        {
            return _completeLoad;
        }

        /// <summary>
        /// Acts immediately and is not queued.
        /// </summary>
        public void Hide()
        {
            _progressLoader.Hide();
        }

        /// <summary>
        /// Shows the progress and block screens at once, then queues a pause of 20 before act,
        /// which is skipped when null.
        /// </summary>
        public void ShowBlockScreen(Action act)
        {
            _progressLoader.Show();
            _progressLoader.ShowBlockScreen();

            _taskExecutor.Pause(20);

            if (act != null)
                _taskExecutor.AddInstantTask(new TaskManager.TaskAction(act));
        }
    }
}
