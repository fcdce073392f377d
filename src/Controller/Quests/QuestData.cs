/*
 * Holds one quest: its reward fields, its dialog steps and its tasks, plus state derived from the
 * tasks. Completion means every task has reached its NeedValue. The shown flag lives only on the
 * first task in TaskList storage order, which is not necessarily the lowest Num.
 */
using System;
using System.Collections.Generic;
using App.Controller.Items;
using App.Data;
using App.Localization;
using UnityEngine;
using System.Linq;

namespace App.Controller.Quests
{
    public class QuestData
    {
        #region Переменные

        public string Face = string.Empty;
        public int Gold;
        public int Donate;
        public int Id;
        public List<ItemData> ItemList = new List<ItemData>();
        public bool IsEnabled = true;
        public bool IsVisible = true;

        public int QuestTid;

        public List<QuestStepData> StepList = new List<QuestStepData>();
        public List<QuestTaskData> TaskList = new List<QuestTaskData>();
        public string Title = string.Empty;
        public string Description = string.Empty;

        #endregion

        public bool IsShowed()
        {
            // A quest with no tasks is treated as already shown.
            return TaskList.Count <= 0 ? true : TaskList[0].IsShowed;
        }

        public void SetShowed()
        {
            if (TaskList.Count <= 0) return;
            TaskList[0].IsShowed = true;
        }

        public bool IsComplete()
        {
            // All returns true on an empty list, so a quest with no tasks counts as complete.
            return TaskList.All(task => task.IsComplete());
        }

        public List<QuestTaskData> GetTaskList()
        {
            // Returns a new sorted list and leaves TaskList unchanged. The sort is stable, so
            // tasks with equal Num keep their stored order.
            List<QuestTaskData> sortedSkills = this.TaskList.OrderBy(e => e.Num).ToList();
            return sortedSkills;
        }

        public void CompleteAllTasks()
        {
            foreach (QuestTaskData task in TaskList)
            {
                // Sets every counter to its target so IsComplete holds. The change is local only.
                task.CurrValue = task.NeedValue;
            }
        }

        public string GetFaceLink()
        {
            return "Images/Quests/" + Face;
        }
    }
}
