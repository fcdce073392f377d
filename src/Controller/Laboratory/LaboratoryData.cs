/*
 * One laboratory level's definition: its ids, display texts, upgrade type, staff requirement and
 * item cost. IsNeedStaff is true when NeedStaffCount is positive, and in that case
 * LaboratoryController.CanUpgrade checks staff instead of items.
 */
using UnityEngine;
using System.Collections.Generic;

namespace App.Controller.Laboratory
{
    public class LaboratoryData
    {
        public int Id = 0;
        public int Tid = 0;

        public int Level = 0;

        public string Title = string.Empty;
        public string Description = string.Empty;
        public string UpgradeType = string.Empty;
        public string UpgradeInfo = string.Empty;
        public string UpgradeFace = string.Empty;

        public int NeedStaffCount = 0;

        public List<Items.ItemData> NeedItems = new List<Items.ItemData>();

        public LaboratoryData()
        {

        }

        public bool IsNeedStaff()
        {
            return NeedStaffCount > 0;
        }
    }
}
