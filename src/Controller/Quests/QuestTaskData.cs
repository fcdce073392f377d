/*
 * Holds one quest task: a CurrValue counter measured against NeedValue, and a trigger that
 * EqualsTrigger matches with the same rules as dialog steps. Type decides how the counter moves.
 * QuestController recounts Presents tasks from owned items and adds to Action tasks when a trigger
 * matches.
 */
using System;

namespace App.Controller.Quests
{
    public class QuestTaskData
    {
        public enum TaskType
        {
             Presents,
             Action,
             Friends
        }

        #region Переменные

        public int CurrValue;
        public string Description = string.Empty;
        public string Face = string.Empty;
        public int Finish = -1;
        public int Id;
        public bool IsShowed;
        public int NeedValue;
        /// <summary>
        /// Sort key used by QuestData.GetTaskList; it defaults to 1.
        /// </summary>
        public int Num = 1;
        public int QuestId;
        public int StartStep = -1;
        public string Title = string.Empty;
        public string TriggerCompare = string.Empty;
        public string TriggerType = string.Empty;
        public string TriggerValue = string.Empty;
        /// <summary>
        /// Defaults to Action, the only type CheckTrigger advances.
        /// </summary>
        public TaskType Type = TaskType.Action;

        #endregion

        public bool IsComplete()
        {
            // A NeedValue of 0 or less makes the task complete from the start.
            return CurrValue >= NeedValue;
        }

        public bool EqualsTrigger(string type, string value)
        {
            var val = 0f;
            var trig = 0f;
            var canConvert = false;
            var canConvertTrig = false;
            // Parses both strings as floats; if either parse fails, the trigger does not match.
            if (TriggerCompare.Equals("less"))
            {
                canConvert = float.TryParse(value, out val);
                canConvertTrig = float.TryParse(TriggerValue, out trig);
                if (!canConvert || !canConvertTrig) return false;
                return TriggerType == type && val < trig;
            }
            if (TriggerCompare.Equals("greater"))
            {
                canConvert = float.TryParse(value, out val);
                canConvertTrig = float.TryParse(TriggerValue, out trig);
                if (!canConvert || !canConvertTrig) return false;
                return TriggerType == type && val > trig;
            }
            // For any other comparison, the type must be equal, and a TriggerValue of "0" or empty
            // matches any value; otherwise the values must be equal strings.
            return TriggerType == type && TriggerValue == "0" || TriggerType == type && TriggerValue != "0" && TriggerValue == value ||
                   TriggerType == type && TriggerValue == string.Empty || TriggerType == type && TriggerValue != string.Empty && TriggerValue == value;
        }
    }
}
