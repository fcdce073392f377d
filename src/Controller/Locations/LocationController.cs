/*
 * Answers mission, point, location and galaxy queries by scanning AppData.LocationList, where each
 * location holds points and each point holds missions. The only state here is the last attacked
 * mission, which GetLastOpenPoint and GetLastAttackLocation use to stay near the player's last
 * fight. Ids of 1000 and above are left out of most point and location picks, and
 * SetLastAttackMission ignores them; GetTournamentMission builds a mission with id 1000. The
 * active galaxy is stored in PlayerPrefs as an id, with -1 for none, and falls back to the first
 * galaxy.
 */
using System.Collections.Generic;
using System.Linq;
using App.Data;
using UnityEngine;

namespace App.Controller.Locations
{
    public static class LocationController
    {
        /// <summary>
        /// Set only through SetLastAttackMission for missions below 1000, and null until then.
        /// </summary>
        public static MissionData _lastAttackMission = null;

        /// <summary>
        /// Scans every location, point and mission and returns the first id match, or null.
        /// </summary>
        public static MissionData GetMissionById(int missionId)
        {
            LocationData tempLocation = null;
            foreach (KeyValuePair<int, LocationData> pair in AppData.LocationList)
            {
                tempLocation = pair.Value;
                foreach (PointData point in tempLocation.PointsList)
                {
                    foreach (MissionData mission in point.MissionList)
                    {
                        if (mission.Id == missionId)
                        {
                            return mission;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Despite the parameter name, it returns the location that contains the mission with this
        /// id.
        /// </summary>
        public static LocationData GetLocationById(int missionId)
        {
            LocationData tempLocation = null;
            foreach (KeyValuePair<int, LocationData> pair in AppData.LocationList)
            {
                tempLocation = pair.Value;
                foreach (PointData point in tempLocation.PointsList)
                {
                    foreach (MissionData mission in point.MissionList)
                    {
                        if (mission.Id == missionId)
                        {
                            return tempLocation;
                        }
                    }
                }
            }
            return null;
        }

        public static bool MissionIsOpen(int missionId)
        {
            LocationData tempLocation;
            foreach (KeyValuePair<int, LocationData> pair in AppData.LocationList)
            {
                tempLocation = pair.Value;
                foreach (PointData point in tempLocation.PointsList)
                {
                    foreach (MissionData mission in point.MissionList)
                    {
                        if (mission.Id == missionId && mission.Open)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// With a last attack, it prefers the next open point when that point has exactly one open
        /// mission. Example: last point 5, open points 3, 6 and 8; if point 6 has one open mission
        /// it returns 6, otherwise 5. Without a last attack it falls back to the same search as
        /// GetMaxOpenPoint.
        /// </summary>
        public static PointData GetLastOpenPoint()
        {
            PointData point = null;
            PointData lastPoint = GetPoint(_lastAttackMission);

            if (lastPoint != null)
            {
                var nextPoint = GetNextOpenPoint(lastPoint);
                if (nextPoint != null && nextPoint.CountOpenMissions(true) == 1)
                {
                    return nextPoint;
                }
                return lastPoint;
            }

            foreach (KeyValuePair<int, LocationData> pair in AppData.LocationList)
            {
                LocationData location = pair.Value;
                foreach (PointData tempPoint in location.PointsList)
                {
                    if (tempPoint.CountOpenMissions(true) > 0)
                    {
                        if (point == null || tempPoint.Id > point.Id)
                        {
                            // Ids of 1000 and above are never picked, even when they are the
                            // highest open point.
                            if (tempPoint.Id < 1000)
                                point = tempPoint;
                        }
                    }
                }
            }

            return point;
        }

        /// <summary>
        /// Returns the last attack's location unless the next open point has exactly one open
        /// mission. In that case, and when there is no last attack, it searches for a location with
        /// an open mission.
        /// </summary>
        public static LocationData GetLastAttackLocation()
        {
            PointData lastPoint = GetPoint(_lastAttackMission);

            LocationData tempLoc = GetLocation(lastPoint);
            if (tempLoc != null)
            {
                Debug.Log("lastAttackpocation: " + tempLoc);
                var nextPoint = GetNextOpenPoint(lastPoint);
                if (nextPoint == null || nextPoint.CountOpenMissions(true) != 1)
                {
                    return tempLoc;
                }
            }

            LocationData location = null;
            foreach (KeyValuePair<int, LocationData> pair in AppData.LocationList)
            {
                LocationData tempLocation = pair.Value;
                if (tempLocation.HasOpenMission())
                {
                    // && binds tighter than ||, so the first location with an open mission is
                    // taken whatever its id. Later ones replace it only when larger and under
                    // 1000.
                    if (location == null || location.Id < tempLocation.Id && tempLocation.Id < 1000)
                    {
                        location = tempLocation;
                    }
                }
            }

            return location;
        }

        /// <summary>
        /// The highest point id below 1000 that has at least one open mission, counted with bosses
        /// included.
        /// </summary>
        public static PointData GetMaxOpenPoint()
        {
            PointData point = null;

            foreach (KeyValuePair<int, LocationData> pair in AppData.LocationList)
            {
                LocationData location = pair.Value;
                foreach (PointData tempPoint in location.PointsList)
                {
                    if (tempPoint.CountOpenMissions(true) > 0)
                    {
                        if (point == null || tempPoint.Id > point.Id)
                        {
                            if (tempPoint.Id < 1000)
                                point = tempPoint;
                        }
                    }
                }
            }

            return point;
        }

        public static LocationData GetLocation(PointData point)
        {
            if (point == null) return null;

            foreach (KeyValuePair<int, LocationData> pair in AppData.LocationList)
            {
                LocationData tempLocation = pair.Value;
                foreach (PointData tempPoint in tempLocation.PointsList)
                {
                    if (tempPoint.Id == point.Id)
                    {
                        return tempLocation;
                    }
                }
            }
            return null;
        }

        public static PointData GetPoint(MissionData mission)
        {
            if (mission == null) return null;

            foreach (KeyValuePair<int, LocationData> pair in AppData.LocationList)
            {
                LocationData location = pair.Value;
                foreach (PointData point in location.PointsList)
                {
                    foreach (MissionData tempMission in point.MissionList)
                    {
                        if (tempMission.Id == mission.Id)
                        {
                            return point;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The smallest open point id above the given one, skipping ids of 1000 and above.
        /// </summary>
        private static PointData GetNextOpenPoint(PointData point)
        {
            if (point == null) return null;
            PointData tempPoint;
            PointData resPoint = null;
            foreach (KeyValuePair<int, LocationData> pair in AppData.LocationList)
            {
                LocationData location = pair.Value;
                foreach (var pointData in location.PointsList)
                {
                    tempPoint = pointData;
                    if (tempPoint.CountOpenMissions(true) > 0 && tempPoint.Id > point.Id)
                    {
                        if (resPoint == null || tempPoint.Id < resPoint.Id)
                        {
                            if (tempPoint.Id < 1000)
                                resPoint = tempPoint;
                        }
                    }
                }
            }

            return resPoint;
        }

        /// <summary>
        /// A fresh mission with only Id 1000 set, which puts it outside the below-1000 filters used
        /// in this class.
        /// </summary>
        public static MissionData GetTournamentMission()
        {
            return new MissionData() { Id = 1000 };
        }

        /// <summary>
        /// Keeps location ids 1 to 99 and sorts them by id, because dictionary order is not relied
        /// on.
        /// </summary>
        public static List<LocationData> GetSpaceLocations()
        {
            List<LocationData> resList = new List<LocationData>();
            foreach (KeyValuePair<int, LocationData> pair in AppData.LocationList)
            {
                LocationData location = pair.Value;
                if (location.Id > 0 && location.Id < 100)
                {
                    resList.Add(location);
                }
            }

            resList = resList.OrderBy(e => e.Id).ToList();
            return resList;
        }

        public static void SetLastAttackMission(MissionData mission)
        {
            if (mission != null && mission.Id < 1000)
            {
                _lastAttackMission = mission;
            }
        }

        /// <summary>
        /// Unlike the point searches, this has no 1000 cut-off, so it returns the largest open
        /// mission id of all.
        /// </summary>
        public static MissionData GetMaxOpenMission()
        {
            MissionData maxOpenMission = null;
            foreach (KeyValuePair<int, LocationData> pair in AppData.LocationList)
            {
                LocationData location = pair.Value;
                foreach (PointData tempPoint in location.PointsList)
                {
                    foreach (MissionData tempMission in tempPoint.MissionList)
                    {
                        if (tempMission.Open)
                        {
                            if (maxOpenMission == null || maxOpenMission.Id < tempMission.Id)
                            {
                                maxOpenMission = tempMission;
                            }
                        }
                    }
                }
            }

            return maxOpenMission;
        }

        /// <summary>
        /// Only support missions qualify. It returns the boss base mission of the point that
        /// contains the given mission.
        /// </summary>
        public static MissionData GetBaseBossMission(MissionData mission)
        {
            if (mission == null || !mission.IsSupport)
                return null;

            foreach (KeyValuePair<int, LocationData> pair in AppData.LocationList)
            {
                LocationData location = pair.Value;
                foreach (PointData point in location.PointsList)
                {
                    foreach (MissionData tempMission in point.MissionList)
                    {
                        if (mission.Id == tempMission.Id)
                            return point.GetBossBaseMission();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns 0 when the mission or its point is missing. Otherwise it passes the point's
        /// StrikeCooldown to the user's overheat check.
        /// </summary>
        public static int TimeOverheat(MissionData mission)
        {
            if (mission == null) return 0;
            var point = GetPoint(mission);
            if (point == null) return 0;
            return AppData.User.CompleteOverheat(point.StrikeCooldown);
        }


        private const string ActiveGalaxyId = "active_galaxy_id";
        public static List<GalaxyData> GetGalaxyList()
        {
            return AppData.GalaxyList;
        }

        public static GalaxyData GetFirstGalaxy()
        {
            if (AppData.GalaxyList.Count > 0)
            {
                return AppData.GalaxyList[0];
            }

            return null;
        }

        public static GalaxyData GetGalaxyData(LocationData location)
        {
            if (location == null)
            {
                return null;
            }

            foreach (var galaxy in AppData.GalaxyList)
            {
                foreach (var locationData in galaxy.LocationsList)
                {
                    if (location.Id == locationData.Id)
                    {
                        return galaxy;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A null galaxy stores -1, which GetActiveGalaxy then treats as not found.
        /// </summary>
        public static void SetActiveGalaxy(GalaxyData galaxy)
        {
            var activeGalaxyId = - 1;

            if (galaxy != null)
            {
                activeGalaxyId = galaxy.Id;
            }
            
            PlayerPrefs.SetInt(ActiveGalaxyId, activeGalaxyId);
        }

        /// <summary>
        /// Falls back to the first galaxy when the stored id is unknown, and returns null only when
        /// the list is empty.
        /// </summary>
        public static GalaxyData GetActiveGalaxy()
        {
            var activeGalaxyId = PlayerPrefs.GetInt(ActiveGalaxyId, -1);

            foreach (var galaxy in AppData.GalaxyList)
            {
                if (galaxy.Id == activeGalaxyId)
                {
                    return galaxy;
                }
            }

            if (AppData.GalaxyList.Count > 0)
            {
                return AppData.GalaxyList[0];
            }

            return null;
        }
    }
}
