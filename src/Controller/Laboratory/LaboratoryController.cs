/*
 * Static helpers for laboratory levels, read from AppData.LaboratoryList and keyed by the user's
 * CurrentLaboratoryId. The current level is that id itself, and the next laboratory is the entry
 * whose id is one higher. Upgrading spends the required items, notifies the server and then
 * increments the id locally. CanUpgrade checks assigned staff when the laboratory needs staff, and
 * required items otherwise. IsEnabledInGame decides whether the laboratory feature is available,
 * by a debug switch or by mission progress.
 */
using UnityEngine;
using System.Collections.Generic;

namespace App.Controller.Laboratory
{
    public static class LaboratoryController
    {
        /// <summary>
        /// Linear scan matching Id against CurrentLaboratoryId. Returns null if no entry matches.
        /// </summary>
        public static LaboratoryData GetCurrentLaboratory()
        {
            foreach (LaboratoryData lt in App.Data.AppData.LaboratoryList)
            {
                if (lt.Id == App.Data.AppData.User.CurrentLaboratoryId)
                {
                    return lt;
                }
            }

            return null;
        }

        /// <summary>
        /// Relies on laboratory ids being consecutive. For example, with current id 2 it returns
        /// the entry with Id 3, and null when there is no higher entry.
        /// </summary>
        public static LaboratoryData GetNextLaboratory()
        {
            foreach (LaboratoryData lt in App.Data.AppData.LaboratoryList)
            {
                if (lt.Id == App.Data.AppData.User.CurrentLaboratoryId + 1)
                {
                    return lt;
                }
            }

            return null;
        }

        /// <summary>
        /// Order matters: items are checked, then consumed, then the server is told, and only then
        /// is the local id incremented. If the items are not all available, nothing happens and no
        /// feedback is given. This method checks items only and does not look at staff.
        /// </summary>
        public static void UpgradeLaboratory(LaboratoryData laboratory)
        {
            if (laboratory == null)
            {
                return;
            }

            if (Items.ItemController.CanUseItems(laboratory.NeedItems))
            {
                Items.ItemController.UseItems(laboratory.NeedItems);
                Server.ServerRequest.UpgradeLaboratory(laboratory.Id);
                App.Data.AppData.User.CurrentLaboratoryId++;
            }
        }

        /// <summary>
        /// For laboratories that need staff, the result is whether the assigned staff count reaches
        /// NeedStaffCount, and items are not checked. For the rest, the result depends only on
        /// whether the needed items can be used. A null laboratory gives false.
        /// </summary>
        public static bool CanUpgrade(LaboratoryData laboratory)
        {
            if (laboratory == null)
            {
                return false;
            }

            if (laboratory.IsNeedStaff())
            {
                return GetStaff(laboratory).Count >= laboratory.NeedStaffCount;
            }
            else
            {
                return Items.ItemController.CanUseItems(laboratory.NeedItems);
            }
        }

        public static int GetLevel()
        {
            return App.Data.AppData.User.CurrentLaboratoryId;
        }

        /// <summary>
        /// A null laboratory gives an empty list rather than null. Otherwise StaffController
        /// selects the staff using the laboratory's NeedStaffCount, UpgradeType and Id.
        /// </summary>
        public static List<App.Controller.Staff.StaffData> GetNeedStaff(LaboratoryData laboratory)
        {
            if (laboratory == null)
            {
                return new List<Staff.StaffData>();
            }

            return App.Controller.Staff.StaffController.GetNeedStaff(laboratory.NeedStaffCount, laboratory.UpgradeType, laboratory.Id);
        }

        /// <summary>
        /// Same null handling as GetNeedStaff, but asks StaffController for the staff already tied
        /// to this upgrade type and laboratory id. CanUpgrade compares the count of this list with
        /// NeedStaffCount.
        /// </summary>
        public static List<App.Controller.Staff.StaffData> GetStaff(LaboratoryData laboratory)
        {
            if (laboratory == null)
            {
                return new List<Staff.StaffData>();
            }

            return App.Controller.Staff.StaffController.GetStaff(laboratory.UpgradeType, laboratory.Id);
        }

        public static LaboratoryData GetLaboratoryById(int id)
        {
            foreach (LaboratoryData lt in App.Data.AppData.LaboratoryList)
            {
                if (lt.Id == id)
                {
                    return lt;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true at once when DebugMode and OpenLabolatory are both set. Otherwise it
        /// returns true as soon as any mission in any location point has Id in the range from
        /// WorldOpenLaboratoryMission up to 999, is started and is open.
        /// </summary>
        public static bool IsEnabledInGame()
        {
            if (Config.DebugMode && Config.OpenLabolatory)
            {
                return true;
            }

            foreach (var lt in App.Data.AppData.LocationList)
            {
                foreach (var p in lt.Value.PointsList)
                {
                    foreach (var m in p.MissionList)
                    {
                        if (m.Id >= Config.WorldOpenLaboratoryMission && m.IsStarted() && m.Id < 1000 &&
                            m.Open)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// If the laboratory screen is already showing, only its mode switches to Upgrade.
        /// Otherwise the screen is opened directly in Upgrade mode.
        /// </summary>
        public static void OpenUpgradeLaboratory()
        {
            if (View.Gui.LaboratoryScrn.IsShow())
            {
                View.Gui.LaboratoryScrn.SetType(View.Screens.Laboratory.LaboratoryScreen.ShowType.Upgrade);
            }
            else
            {
                View.Gui.ShowScreen(View.Gui.ScreenType.Laboratory, View.Screens.Laboratory.LaboratoryScreen.ShowType.Upgrade, true);
            }
        }
    }
}
