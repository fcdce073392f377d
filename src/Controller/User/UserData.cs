using System.Collections.Generic;
using UnityEngine;

namespace App.Controller.User
{
    /// <summary>
    /// The player as the server's user reply gives him (AppData.UpdateUser). Times are server
    /// seconds; ServerTime was the server's clock at UpdateTime, the local Time.time then.
    /// </summary>
    public class UserData
    {
        public string Uid = string.Empty;
        public string SessionId = string.Empty;

        public SecretInt Gold = new SecretInt(0);
        public SecretInt Donate = new SecretInt(0);

        /// <summary>
        /// Character ids of the three team slots, 0 for an empty one.
        /// </summary>
        public int[] CharList = new int[3];
        public int ShipId = 0;
        public int CurrentLaboratoryId = 0;
        public bool FinishTutorial = false;
        public List<int> OpenMission = new List<int>();

        public int ServerTime = 0;
        public int UpdateTime = 0;

        public bool AvailableDailyReward = false;
        public int DailyRewardDay = 0;
        public int LastBossCombatStrike = 0;
        public int LastFreeStaff = 0;

        public int GetServerTime()
        {
            return ServerTime + Mathf.FloorToInt(Time.time - UpdateTime);
        }

        /// <summary>
        /// Seconds until a boss may be struck again after the last strike; 0 once it may.
        /// </summary>
        public int CompleteOverheat(int strikeCooldown)
        {
            return Mathf.Max(0, LastBossCombatStrike + strikeCooldown - GetServerTime());
        }
    }
}
