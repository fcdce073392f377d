/*
 * Holds the result of one boss fight: which boss, mission and fight it was, the outcome and
 * display flags, and one entry per user.
 */
using System.Collections.Generic;

using App.Controller.Items;

namespace App.Controller.Combat
{
	public class BossCombatResultData
	{
		public int BossId;
		public int BossTid;
		public int MissionId;
        public int CombatId;
		public bool IsVictory;
		public bool IsActive;
		public bool NeedShow;
		public List<BossCombatUserData> Users = new List<BossCombatUserData>();
		
		public BossCombatResultData()
		{}
	}
}
