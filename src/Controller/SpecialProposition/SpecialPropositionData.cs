/*
 * Holds one special offer and decides whether it is still active from an estimated server time.
 */
using UnityEngine;
using App.Controller.Skills;
using App.Controller.Characters;

namespace App.Controller.SpecialProposition
{
    public class SpecialPropositionData
    {
        public int Id = 0;
        public int LinkId = 0;
        public int Price = 0;
        public string Title = string.Empty;
        public string Description = string.Empty;
        public string Face = string.Empty;
        public string Path = string.Empty;
        public Items.AwardData Reward = new Items.AwardData();
        public int ExpiresTime = 0;
        public int ServerTime = 0;
        public int AddServerTime = 0;
        /// <summary>
        /// Starts true, so a new offer is inactive until this is cleared.
        /// </summary>
        public bool IsFinish = true;

        public bool IsActive()
        {
            // The offer stays active up to and including ExpiresTime.
            return !IsFinish && !(GetServerTime() > ExpiresTime);
        }

        public int GetServerTime()
        {
            // Adds the whole seconds elapsed on Time.time since AddServerTime to the synced
            // ServerTime; for example, 1000, 50 and 80.7 give 1030.
            return ServerTime + Mathf.FloorToInt(Time.time - AddServerTime);
        }

        public void SetFinish()
        {
            IsFinish = true;
        }
    }
}
