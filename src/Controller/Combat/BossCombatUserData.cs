/*
 * One user's part in a boss fight: who they are, the damage they dealt and their award.
 */
using App.Controller.Items;

namespace App.Controller.Combat
{
	public class BossCombatUserData
	{
		public string Uid = string.Empty;
		public string Name = string.Empty;
		public string Photo = string.Empty;
		public int Damage;
		public AwardData Award = new AwardData();
		
		public BossCombatUserData()
		{}
	}
}
