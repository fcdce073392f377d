/*
 * Keeps achievement progress in AppData.AchivList in step with the server and the game-center
 * service. Init hands UpdateAllAchievement to GCController as a callback and subscribes
 * UpdateServerAchievement to the ServerAchiv event, so it must run before either path can push
 * anything. CheckTrigger is the path for gameplay events: it advances matching action
 * achievements, reports the increment to the server and pushes each changed achievement to
 * GCController. AchivData holds one achievement's definition, trigger and progress.
 */
using UnityEngine;


using App.Core.EventManager;
using App.GameCenter;
using App.Data;
using App.Server;

using DevTools.DebugConsole;

namespace App.Controller.Achievement
{
    public class AchivController
    {
        public static void Init()
        {
            DebugConsole.Log("AchivController init");

            GCController.Init(UpdateAllAchievement);

            AppEvents.AddListener(AppEventType.ServerAchiv, UpdateServerAchievement);
        }

        public static void Auth()
        {
            DebugConsole.Log("AchivController auth");

            GCController.Auth();
        }

        /// <summary>
        /// Only achievements that match the trigger, are not yet complete and have Type "action"
        /// gain addValue. A server request is sent for each matching achievement, so two matching
        /// achievements send two identical requests. CurrValue is not clamped, so it can pass
        /// NeedValue, e.g. 9 + 5 with NeedValue 10 gives 14.
        /// </summary>
        public static void CheckTrigger(string type, string value, int addValue)
        {
            foreach(AchivData achiv in AppData.AchivList)
            {
                if(achiv.EqualsTrigger(type, value) && !achiv.IsComplete() && achiv.IsAction())
                {
                    achiv.CurrValue += addValue;

                    ServerRequest.UpdateUserAchievement(type, value, addValue);

                    GCController.ApdateAchievement(achiv);
                }
            }
        }

        public static void UpdateAllAchievement()
        {
            foreach(AchivData achiv in AppData.AchivList)
            {
                GCController.ApdateAchievement(achiv);
            }
        }

        /// <summary>
        /// Runs on the ServerAchiv event and pushes only achievements whose Type is "server";
        /// action achievements are left to CheckTrigger.
        /// </summary>
        public static void UpdateServerAchievement()
        {
            foreach(AchivData achiv in AppData.AchivList)
            {
                if(achiv.IsServer())
                    GCController.ApdateAchievement(achiv);
            }
        }

        public static void GamecenterConnect(string uid)
        {
            ServerRequest.GamecenterConnect(uid);
        }        
    }

    public class AchivData
    {
        public int Id = 0;

        public string Title = string.Empty;
        public string Description = string.Empty;
        public string Face = string.Empty;
        /// <summary>
        /// Compared against "server" and "action" by IsServer and IsAction; any other value makes
        /// both false.
        /// </summary>
        public string Type = string.Empty;

        public int NeedValue = 0;
        public int CurrValue = 0;

        //Trigger
        public string TriggerType = string.Empty;
        public string TriggerValue = string.Empty;

        public string IosId = string.Empty;
        public string GoogleId = string.Empty;

        public AchivData()
        {
        }

        public bool IsServer()
        {
            return Type == "server";
        }

        public bool IsAction()
        {
            return Type == "action";
        }

        public bool IsComplete()
        {
            return CurrValue >= NeedValue;
        }

        /// <summary>
        /// TriggerType must always equal type. A TriggerValue of "0" or empty matches any value;
        /// any other TriggerValue must equal value exactly. Example: TriggerType "kill" with
        /// TriggerValue "0" matches ("kill", "7"), while TriggerValue "3" matches only ("kill",
        /// "3").
        /// </summary>
        public bool EqualsTrigger(string type, string value)
        {
            return (TriggerType == type && TriggerValue == "0") ||
                   (TriggerType == type && TriggerValue != "0" && TriggerValue == value) ||
                   (TriggerType == type && TriggerValue == string.Empty) ||
                   (TriggerType == type && TriggerValue != string.Empty && TriggerValue == value);
        }

        /// <summary>
        /// Progress as a percentage clamped to 0..100: CurrValue 3 with NeedValue 4 gives 75, and
        /// CurrValue 5 with NeedValue 4 gives 125, which is cut to 100.
        /// </summary>
        public float GetPercentComplete()
        {
            float val = CurrValue*100f / NeedValue;

            if(val < 0)
                val = 0;

            if(val > 100)
                val = 100;

            return val;
        }
    }
}
