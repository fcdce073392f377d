/*
 * Holds one quest dialog step: its layout on screen, the personage, the trigger that fires it, the
 * PrevId link to the step that must come before it, and an action to run. Static helpers find a
 * step in a list by Id or by Num. EqualsTrigger decides whether an incoming trigger type and value
 * fire this step.
 */
using System;
using System.Collections.Generic;

namespace App.Controller.Quests
{
    public class QuestStepData
    {
        public enum DialogInfoTypeE
        {
            Normal,
            BlueSign,
            YellowSign,
            RedSign
        }

        public enum DialogTypeE
        {
            Message,
            Tutorial
        }

        #region Переменные

        public string ActionType = string.Empty;
        public string ActionValue = string.Empty;
        public int ArrowType;
        /// <summary>
        /// Set by QuestController.PassDialog once this step has been queued for passing.
        /// </summary>
        public bool Busy;
        public int Dx;
        public int Dy;
        public int Height;
        public int Id;
        public int Num;
        public string PersonageAlign = string.Empty;
        public int PersonageId;
        public string PointerAlignType = "MiddleCenter";
        public string PointerTarget = string.Empty;
        /// <summary>
        /// 0 means no predecessor is required; otherwise CheckStep accepts the step only right
        /// after the step with this Id.
        /// </summary>
        public int PrevId;
        public int QuestTid;
        public string Text = string.Empty;
        public string TriggerCompare = string.Empty;
        public string TriggerType = string.Empty;
        public string TriggerValue = string.Empty;
        /// <summary>
        /// Only skippable steps are queued by QuestController.PassDialog.
        /// </summary>
        public bool Skippable = false;
        public int Width;
        public int DialogInfo = 0;

        #endregion

        public DialogInfoTypeE GetInfoType()
        {
            // DialogInfo 1, 2 and 3 map to the three signs; any other value gives Normal.
            var infoType = DialogInfoTypeE.Normal;
            if (DialogInfo == 1)
            {
                infoType = DialogInfoTypeE.BlueSign;
            }
            else if (DialogInfo == 2)
            {
                infoType = DialogInfoTypeE.YellowSign;
            }
            else if (DialogInfo == 3)
            {
                infoType = DialogInfoTypeE.RedSign;
            }
            return infoType;
        }

        public static QuestStepData GetStepByTid(List<QuestStepData> list, int id)
        {
            // Returns the first step with a matching Id, or null.
            foreach (var step in list)
            {
                if (step.Id == id)
                {
                    return step;
                }
            }
            return null;
        }

        public static QuestStepData GetStepByNum(List<QuestStepData> list, int id)
        {
            // The id argument is compared against Num, not Id.
            foreach (var step in list)
            {
                if (step.Num == id)
                {
                    return step;
                }
            }
            return null;
        }

        public bool EqualsTrigger(string type, string value)
        {
            var val = 0f;
            var trig = 0f;
            var canConvert = false;
            var canConvertTrig = false;
            // The comparisons "less" and "greater" parse both strings as floats, and a failed
            // parse means no match. For example, TriggerValue "10" with value "7" matches "less"
            // but not "greater".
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
            // Otherwise the type must be equal, and a TriggerValue of "0" or empty acts as a
            // wildcard. Any other TriggerValue needs an exact string match, so "5" matches "5" but
            // not "05".
            return TriggerType == type && TriggerValue == "0" || TriggerType == type && TriggerValue != "0" && TriggerValue == value ||
                   TriggerType == type && TriggerValue == string.Empty || TriggerType == type && TriggerValue != string.Empty && TriggerValue == value;
        }
    }
}
