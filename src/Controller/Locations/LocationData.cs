/*
 * Data for one location plus queries over its points: win and mission counts summed per point, the
 * first open research id, and whether any mission is open. showBosses is passed unchanged to each
 * point's count. An empty PointsList gives 0, -1 and false.
 */
using System.Collections.Generic;
using App.Controller.Items;

namespace App.Controller.Locations
{
    public class LocationData
    {
        public int Id;
        public int Level = 0;
        public int NeedLevel = 0;
        public List<PointData> PointsList = new List<PointData>();
        public List<ItemData> Items = new List<ItemData>();
        public string Title = string.Empty;
        public string Destription = string.Empty;
        public string Face = string.Empty;
        public SecretInt Defense = new SecretInt(0);
        public SecretInt Stamina = new SecretInt(0);
        public SecretInt Attack = new SecretInt(0);
        public bool CanOpen;
        public bool Open;

        public int GetWinMissionCount(bool showBosses)
        {
            int count = 0;
            foreach (var point in PointsList)
            {
                count += point.WinMissionsCount(showBosses);
            }

            return count;
        }

        public int GetMissionCount(bool showBosses)
        {
            int count = 0;
            foreach (var point in PointsList)
            {
                count += point.CountMissions(showBosses);
            }

            return count;
        }

        /// <summary>
        /// Returns the first point's non-negative research id, calling it a second time to fetch
        /// the value, and -1 when no point has one.
        /// </summary>
        public int GetOpenResearchId()
        {
            foreach (var point in PointsList)
            {
                if (point.GetOpenResearchId() >= 0)
                    return point.GetOpenResearchId();
            }

            return -1;
        }

        /// <summary>
        /// Checks every mission's Open flag directly, with no boss or id filtering.
        /// </summary>
        public bool HasOpenMission()
        {
            foreach (var point in PointsList)
            {
                foreach (var missionData in point.MissionList)
                {
                    if (missionData.Open)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
