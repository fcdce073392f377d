/*
 * One research entry, used both as a catalogue definition and as the user's progress record. Time
 * is counted in whole seconds: a server timestamp snapshot plus the Unity Time.time that has
 * passed since AddServerTime. Completion comes either from the server flag or from a positive
 * CompleteTime that has already passed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace App.Controller.Laboratory
{
    public class ResearchData
    {
        public int Id = 0;
        public int UserResearchId = 0;
        public int Tid = 0;
        public int Number = 0;

        public int Level = 0;
        public int MaxLevel = 0;

        public string Title = string.Empty;
        public string Description = string.Empty;
        public string Type = string.Empty;
        public string Face = string.Empty;
        public string Tag = string.Empty;

        public List<int> PrevTids = new List<int>();

        public int ServerTime = 0;
        public int AddServerTime = 0;

        public int CompleteTime = 0;
        public int Duration = 0;

        public float AccelerateMult = 1.0f;

        public int NeedLabLevel = 0;
        public float Value = 0;

        public List<Items.ItemData> NeedItems = new List<Items.ItemData>();
        public Controller.Currency.CurrencyData Currency = new Controller.Currency.CurrencyData(0, 0);

        public bool IsCompleteInServer = false;
        public bool IsShowedInNewReserch = false;
        public bool ShowInNewResearch = false;
        public string FaceNewReserch = "research_1";

        public int LetterId = 0;

        public ResearchData()
        {

        }  

        /// <summary>
        /// For example, with ServerTime 1000, AddServerTime 20 and Time.time 35.6, the result is
        /// 1000 + floor(15.6) = 1015.
        /// </summary>
        public int GetServerTime()
        {
            return this.ServerTime + Mathf.FloorToInt(Time.time - this.AddServerTime);
        }

        /// <summary>
        /// Clamped at zero, so a research past its end time reports 0 rather than a negative value.
        /// </summary>
        public int ResearchTimeLeft()
        {
            int elapsed = this.CompleteTime - this.GetServerTime();
            if (elapsed < 0)
            {
                elapsed = 0;
            }

            return elapsed;
        }

        /// <summary>
        /// Running only while time is left and the server has not flagged it complete.
        /// </summary>
        public bool IsResearch()
        {
            return this.ResearchTimeLeft() > 0 && !IsCompleteInServer;
        }

        public bool IsComplete()
        {
            // Because && binds tighter than ||, this means the server flag, or else not running
            // with CompleteTime above 0. An entry never started, with CompleteTime 0, is not
            // complete.
            return this.IsCompleteInServer || !this.IsResearch() && this.CompleteTime > 0;
        }
    }
}
