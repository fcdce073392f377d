/*
 * Holds a boss fight's health and time window, and estimates the time left by adding the local
 * seconds that have passed since AddServerTime to the last known ServerTime.
 */
using UnityEngine;

namespace App.Controller.Combat
{
	public class BossCombatStatusData
	{
		public int Id;
		public int MissionId;
		public int StartTime;
		public int EndTime;
		public int ServerTime;
        public int AddServerTime;
		public int MaxHealth;
		public int CurrHealth;
		
		public BossCombatStatusData()
		{}

        /// <summary>
        /// A boss with no health left is inactive whatever the time; otherwise it is active while
        /// the estimated time is still before EndTime.
        /// </summary>
        public bool IsActive()
        {
            if (CurrHealth <= 0)
                return false;

            return EndTime - (ServerTime + GetAddTime()) > 0;
        }

        /// <summary>
        /// Whole seconds from AddServerTime to Unity's Time.time, rounded down; at Time.time 80.7
        /// with AddServerTime 50 this gives 30.
        /// </summary>
        private int GetAddTime()
        {
            return Mathf.FloorToInt(Time.time - AddServerTime);
        }

		/// <summary>
		/// Same estimate as IsActive, never below 0; with EndTime 1100, ServerTime 1000 and 30
		/// added seconds the result is 70.
		/// </summary>
		public int GetTimeLeft()
		{
			int timeLeft = EndTime - (ServerTime + GetAddTime());
			if (timeLeft < 0)
                timeLeft = 0;
			
			return timeLeft;
		}

		/// <summary>
		/// Health as a percentage kept between 0 and 100; 250 of 1000 gives 25.
		/// </summary>
		public float PercentHealth()
		{
            float percent = (float)CurrHealth * 100.0f / (float)MaxHealth;
		    if (percent > 100.0f)
		        percent = 100.0f;

            if (percent < 0.0f)
		        percent = 0.0f;
            
            return percent;
		}
	}
}
