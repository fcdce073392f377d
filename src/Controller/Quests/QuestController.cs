/*
 * Drives the quests held in AppData.QuestList: it updates task counters, matches incoming triggers
 * to task progress and dialog steps, plays dialogs, and runs step actions. Init subscribes
 * UpdateQuests to the ServerItems and ServerQuests events, so Presents tasks recount owned items
 * after each server update. CheckTrigger advances Action tasks and reports each increment to the
 * server. CheckStep picks at most one dialog step per call and chains steps through the static
 * _prevStepIdCache, which limits matching to one quest and to steps whose PrevId points at the
 * last chosen step. InitAction maps an action type string to the matching game call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Controller.Characters;
using App.Controller.Combat;
using App.Controller.Items;
using App.Controller.Locations;
using App.Controller.Tournament;
using App.Controller.User;
using App.Core;
using App.Core.EventManager;
using App.Data;
using App.Localization;
using App.Server;
using App.View;
using static App.View.Gui;
using App.View.Screens;
using Holoville.HOTween;
using UnityEngine;

namespace App.Controller.Quests
{
    public static class QuestController
    {
       
        #region Fields

        /// <summary>
        /// Holds the last step chosen by CheckStep. Its QuestTid restricts CheckStep to that quest,
        /// and its Id is matched against step PrevId. The fresh instance has QuestTid 0 and Id 0,
        /// so at first no quest restriction applies and only steps with PrevId 0 can match.
        /// </summary>
        private static QuestStepData _prevStepIdCache = new QuestStepData();
        /// <summary>
        /// CheckStep adds each chosen step's id here and never picks a step whose id is already
        /// listed.
        /// </summary>
        public static List<int> IgnoreStepIdList = new List<int>();

        #endregion

        #region Инициализация 

        public static void Init()
        {
            // Both events lead to the same recount of Presents tasks.
            AppEvents.AddListener(AppEventType.ServerItems, UpdateQuests);
            AppEvents.AddListener(AppEventType.ServerQuests, UpdateQuests);
        }

        public static void UpdateQuests()
        {
            foreach (var quest in AppData.QuestList)
            {
                foreach (var task in quest.TaskList)
                {
                    // Only Presents tasks are recomputed here. The Friends case does nothing, and
                    // Action tasks change only through CheckTrigger.
                    switch (task.Type)
                    {
                        case QuestTaskData.TaskType.Presents :
                            {
                                var id = 0;
                                // TriggerValue holds the item id. When it is not a number, id
                                // stays 0 and items with id 0 are counted.
                                int.TryParse(task.TriggerValue, out id);
                                // CurrValue is overwritten rather than increased, so it follows
                                // the current item count.
                                task.CurrValue = ItemController.CountItems(id);
                                break;
                            }
                        case QuestTaskData.TaskType.Friends:
                            {

                                break;
                            }
                    }

                }
            }
        }

        public static void CheckTrigger(string type, string value, int addValue)
        {
            foreach (var quest in AppData.QuestList)
            {
                foreach (var task in quest.TaskList)
                {
                    if (task.Type != QuestTaskData.TaskType.Action) continue;
                    // Complete tasks stop growing, but one step can overshoot. For example,
                    // CurrValue 4, NeedValue 5 and addValue 3 give 7. Each matching task sends its
                    // own server request.
                    if (task.EqualsTrigger(type, value) && !task.IsComplete())
                    {
                        task.CurrValue += addValue;
                        ServerRequest.UpdateUserTask(type, value, addValue);
                    }
                }
            }
        }

        /// <summary>
        /// Запустить диалог по его id
        /// </summary>
        /// <param name="stepId">Id диалога</param>
        public static void PlayCustomStep(int questId, int stepId)
        {
            // GetQuestByTid compares QuestData.Id. Every step with the given id is played, not
            // only the first.
            var quest = GetQuestByTid(questId);
            if (quest != null)
            {
                foreach (var step in quest.StepList)
                {
                    if (step.Id == stepId)
                    {
                        DialogScrn.PlayDialog(step);
                    }
                }
            }
        }

        public static bool StepExists(int questId, int stepId)
        {
            var quest = GetQuestByTid(questId);
            if (quest != null)
            {
                foreach (var step in quest.StepList)
                {
                    if (step.Id == stepId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static string GetActionType(int questId, int stepId)
        {
            var quest = GetQuestByTid(questId);
            if (quest != null)
            {
                foreach (var step in quest.StepList)
                {
                    if (step.Id == stepId)
                    {
                        return step.ActionType;
                    }
                }
            }
            return string.Empty;
        }

        public static bool CanLaunchMission(int questId, int stepId)
        {
            var quest = GetQuestByTid(questId);
            if (quest != null)
            {
                foreach (var step in quest.StepList)
                {
                    if (step.Id == stepId)
                    {
                        var id = 0;
                        // ActionValue is read as a mission id; an unparsable value checks mission
                        // 0.
                        int.TryParse(step.ActionValue, out id);
                        return LocationController.MissionIsOpen(id);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Проверить шаг квеста - Закрыть диалог если необходимо
        /// </summary>
        public static void PassDialog(string type, string value, int addValue)
        {
            foreach (var quest in AppData.QuestList)
            {
                if (quest.IsComplete())
                    continue;
                foreach (var step in quest.StepList)
                {
                    // Only skippable steps whose trigger matches are queued. Busy is set before
                    // queuing, so later calls skip a step already queued.
                    if (!step.Skippable || !step.EqualsTrigger(type, value) || step.Busy)
                        continue;
                    step.Busy = true;
                    // Queues a pass_dialog trigger with the step id as the last argument.
                    // CheckStep treats the type pass_dialog specially when it plays the dialog.
                    TriggerController.Add("pass_dialog", string.Empty, step.Id);
                }
            }
        }

        public static void ClearPrevDialogCache()
        {
            // Resetting QuestTid to 0 lifts the single-quest restriction in CheckStep. The cached
            // Id is kept, so PrevId chaining still follows the last step.
            _prevStepIdCache.QuestTid = 0;
        }

        /// <summary>
        /// Проверить шаг квеста
        /// </summary>
        public static void CheckStep(string type, string value, int addValue)
        {          
            QuestStepData choseStep = null;
            var stepChose = false;
            foreach (var quest in AppData.QuestList)
            {
                if (quest.IsComplete()) continue;
                // Once a step is chosen, all remaining quests and steps are skipped, so the first
                // match in list order wins.
                if (stepChose) continue;
                if (_prevStepIdCache.QuestTid != 0 && _prevStepIdCache.QuestTid != quest.QuestTid) continue;
                foreach (var step in quest.StepList)
                {
                    if(stepChose)
                        continue;
                    // A step must match the trigger, and its PrevId must be 0 or equal the cached
                    // step's Id. For example, with cached Id 12, steps with PrevId 12 or 0 pass.
                    if (!step.EqualsTrigger(type, value) || (step.PrevId != _prevStepIdCache.Id && step.PrevId != 0)) continue;

                    // With an empty ignore list, the step is chosen directly and the loop below
                    // does nothing.
                    if (IgnoreStepIdList.Count == 0)
                    {
                        choseStep = step;
                        stepChose = true;
                    }

                    var foundIt = false;
                    // Net result: the step ends up chosen only if its id is absent from
                    // IgnoreStepIdList. Matching an entry clears the choice, and foundIt stops
                    // later entries from restoring it.
                    foreach (var item in IgnoreStepIdList)
                    {
                        if (item == step.Id)
                        {
                            choseStep = null;
                            stepChose = false;
                            foundIt = true;                            
                        }
                        else if (!foundIt)
                        {
                            choseStep = step;
                            stepChose = true;
                        }
                    }                                               
                }
            }

            if (choseStep != null)
            {
                // Records the chosen step, so it is not chosen again and the next call chains from
                // it.
                IgnoreStepIdList.Add(choseStep.Id);
                _prevStepIdCache = choseStep;
            }

            // PlayDialog is called even when nothing matched, receiving null. The flag is true
            // only for pass_dialog triggers.
            DialogScrn.PlayDialog(choseStep, type == "pass_dialog");
        }

        public static bool CompleteShowDialog()
        {
            return !DialogScrn.PlayingDialog;
        }

        public static void CompleteQuest(QuestData quest)
        {
            // Null or unfinished quests are ignored.
            if (quest == null || !quest.IsComplete()) return;
            // Disables every entry sharing the QuestTid, not only the passed instance, before
            // asking the server.
            foreach (var d in AppData.QuestList)
            {
                if (d.QuestTid == quest.QuestTid)
                {
                    d.IsEnabled = false;
                }
            }
            ServerRequest.CheckCompleteQuest(quest.QuestTid);
        }

        public static void SetQuestShow(QuestData quest)
        {
            // The shown state lives on the first task, and quests without tasks already count as
            // shown, so they are never reported.
            if (quest == null || quest.IsShowed()) return;
            quest.SetShowed();
            ServerRequest.SetQuestShowed(quest.Id);
        }

        public static List<QuestData> GetEnableQuest()
        {
            var list = new List<QuestData>();
            foreach (var quest in AppData.QuestList)
            {
                if (quest.IsEnabled)
                {
                    list.Add(quest);
                }
            }
            return list;
        }

        public static QuestData GetQuestByTid(int id)
        {
            foreach (var quest in AppData.QuestList)
            {
                // Compares Id, not QuestTid, despite the method name.
                if (quest.Id == id)
                {
                    return quest;
                }
            }
            return null;
        }

        public static List<QuestData> GetVisibleQuest()
        {
            return AppData.QuestList.Where(quest => quest.IsEnabled && quest.IsVisible).ToList();
        }

        public static void InitAction(string actionType, string actionValue)
        {
            // A null or empty action does nothing, and an unknown type falls through every branch
            // without effect.
            if (actionType == null) return;
            if (actionType.Equals(string.Empty)) return;
            // start_mission_straight goes straight into combat, while start_mission only selects
            // the mission. An unparsable value looks up mission 0.
            if (actionType.Equals("start_mission_straight"))
            {
                var id = 0;
                int.TryParse(actionValue, out id);
                var missionData = LocationController.GetMissionById(id);
                CombatController.GotoCombat(missionData);
            }
            else if (actionType.Equals("start_mission"))
            {
                Debug.Log("StartMission");
                var id = 0;
                int.TryParse(actionValue, out id);
                var missionData = LocationController.GetMissionById(id);
                CombatController.SelectMission(missionData);
            }
            else if (actionType.Equals("complete_tutorial"))
            {
                UserController.CompleteTutorial();
            }
            else if (actionType.Equals("move_to_mission"))
            {
                var id = 0;
                int.TryParse(actionValue, out id);
                var missionData = LocationController.GetMissionById(id);
                Gui.ShowScreen(Gui.ScreenType.NewSpace, missionData);
            }
            else if (actionType.Equals("create_new_character"))
            {
                var id = 0;
                int.TryParse(actionValue, out id);
                // Only positive ids create a character.
                if (id > 0)
                {
                    CharactersController.CreateCharByTid(id);
                }
            }
            else if (actionType.Equals("show_shadow"))
            {
                Shadow.ShowAndHide();
            }
            else if (actionType.Equals("create_battle_ship"))
            {
                var id = -1;
                int.TryParse(actionValue, out id);
                // Zero is accepted here, unlike create_new_character.
                if (id >= 0)
                {
                    BattleShipController.CreateShip(id);
                }
            }
            else if (actionType.Equals("play_trailer"))
            {
                // Queues the start_play_trailer trigger before the video starts.
                TriggerController.Add("start_play_trailer", string.Empty, 1);
                GameVideo.PlayTrailerVideo();
            }
            else if (actionType.Equals("trigger"))
            {       
                // The value is read as key:value, so "a:b" gives key "a" and value "b". Without a
                // colon, the whole string becomes the key with an empty value, and parts after a
                // second colon are dropped.
                var chunks = actionValue.Split(':');
                var key = chunks.Length > 0 ? chunks[0] : string.Empty;
                var value = chunks.Length > 1 ? chunks[1] : string.Empty;
                TriggerController.Add(key, value, 1);
            }
        }

        public static int GetCountQuest()
        {
            var count = 0;
            foreach (var quest in AppData.QuestList)
            {
                if (quest.IsVisible)
                {
                    // Counts visible quests that are either not yet shown or complete, so a shown
                    // quest still counts once it is complete.
                    if (!quest.IsShowed() || quest.IsComplete())
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        #endregion
    }
}
