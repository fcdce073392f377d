/*
 * Describes a map point that holds a list of missions, and aggregates over that list for progress
 * display and boss lookup. The three counting methods share one filter. With showBosses true,
 * every mission counts. With it false, only missions that are neither boss combat nor support
 * count. The boss helpers treat the first mission flagged IsBossCombat as the base, and gather
 * support missions around it sorted by Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Controller.Combat;
using App.Controller.Items;

namespace App.Controller.Locations
{
    /// <summary>
    /// Точка
    /// </summary>
    public class PointData
    {
        #region Переменные

        public int Id;
        public int Level;
        public string Title = string.Empty;
        public string Description = string.Empty;
        public List<MissionData> MissionList = new List<MissionData>();
        public string Face = string.Empty;
        public string SpaceBg = string.Empty;
        public int CharacterTid;

        public bool Open;
        public int CombatDuration;
        public int StrikeCooldown;

        #endregion

        public int WinMissionsCount( bool showBosses )
        {
            // The condition parses as (!boss && !support && !showBosses) || showBosses. Each
            // counted mission contributes min(Count, Progress); for example, Count 7 with Progress
            // 5 adds 5.
            return MissionList.Sum(e => !e.IsBossCombat && !e.IsSupport && !showBosses || showBosses ? ( e.Count > e.Progress ? e.Progress : e.Count ) : 0);
        }

        public int CountMissions(bool showBosses)
        {
            // Sums the Progress targets under the same filter, giving the denominator that matches
            // WinMissionsCount.
            return MissionList.Sum(e => !e.IsBossCombat && !e.IsSupport && !showBosses || showBosses ? e.Progress : 0);
        }

        public int CountOpenMissions(bool showBosses)
        {
            // Adds one for each filtered mission whose Open flag is set.
            return MissionList.Sum(e => !e.IsBossCombat && !e.IsSupport && !showBosses || showBosses ? (e.Open ? 1 : 0) : 0);
        }

        /// <summary>
        /// Возвращает id исследования
        /// </summary>
        public int GetOpenResearchId()
        {
            // Only the first research mission in list order is used; later ones are ignored, and
            // -1 means none was found.
            foreach (MissionData mission in this.MissionList)
            {
                if (!mission.IsResearch())
                {
                    continue;
                }
                return mission.ResearchId();
            }
            return -1;
        }

        public MissionData GetFirstMission()
        {
            // Prefers the first boss-combat mission in list order. Otherwise it falls back to the
            // first mission, or to null when the list is empty.
            foreach (MissionData mission in this.MissionList)
            {
                if (!mission.IsBossCombat)
                {
                    continue;
                }
                return mission;
            }
            if(MissionList == null || MissionList.Count < 1)
                return null;
            return MissionList[0];
        }

        public MissionData GetBossBaseMission()
        {
            // Unlike GetFirstMission, this returns null instead of falling back when no mission is
            // a boss combat.
            return MissionList.FirstOrDefault(mission => mission.IsBossCombat);
        }

        public bool IsBossCombatBase()
        {
            foreach (MissionData mission in MissionList)
            {
                if (mission.IsBossCombat)
                {
                    return true;
                }
            }
            return false;
        }

        public List<MissionData> GetBossSupportMission()
        {
            List<MissionData> list = new List<MissionData>();
            // GetFirstMission returns a non-boss mission when no boss exists, so this IsBossCombat
            // check is what makes points without a boss return an empty list.
            MissionData bossBaseMission = this.GetFirstMission();
            if (bossBaseMission == null || !bossBaseMission.IsBossCombat)
            {
                return list;
            }
            foreach (MissionData mission in this.MissionList)
            {
                // Support missions are those flagged IsSupport but not IsBossCombat.
                if (!mission.IsBossCombat && mission.IsSupport)
                {
                    list.Add(mission);
                }
            }
            list = list.OrderBy(e => e.Id).ToList();
            return list;
        }
    }
}
