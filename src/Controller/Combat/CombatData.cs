/*
 * Plain data holder assigned to AppData.Combat, whose Id of 0 the controller reads as no stored
 * combat.
 */
using App.Controller.Items;
using App.Controller.Characters;
using App.Statistic;
using App.Controller.Locations;
using System.Collections.Generic;

namespace App.Controller.Combat
{
    public class CombatData
    {
		public int Id;
		public int MissionId;
		public bool Continue;
		public string PointBg = string.Empty;
		public int EnemyUid;
		public int EnemyId;
		public int PointId;
		public int PointId3;
		public bool IsReturn;
		public List<ItemData> UserItems = new List<ItemData>();
		public List<CharacterData> EnemyCharacters = new List<CharacterData>();
	}
}
