/*
 * Hands out the spin entries and the bonus-game entries held in AppData as new lists.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Controller.Skills;
using App.Controller.Characters;
using App.Data;
using App.Core.DisplayManager;
using App.Server;
using App.Controller.Items;

namespace App.Controller.Spin
{
    public static class SpinController
    {
        public static List<SpinData> GetItemList()
        {
			// Builds a new list on each call, so callers can add or remove entries without
			// changing AppData.SpinList.
			List<SpinData> list = new List<SpinData>();
			SpinData spinData = null;
			foreach(SpinData _spin in AppData.SpinList) {
				spinData = new SpinData();
				spinData = _spin;
				list.Add(spinData);
			}
			
			return list;
        }
        
        public static List<SpinData> GetBonusItemList()
        {
			// Builds a new list on each call, so changes to it leave AppData.SpinBonusGameList as
			// it is.
			List<SpinData> list = new List<SpinData>();
			SpinData spinData = null;
			foreach(SpinData _spin in AppData.SpinBonusGameList) {
				spinData = new SpinData();
				spinData = _spin;
				list.Add(spinData);
			}
			
			return list;
        }
    }
}
