/*
 * Holds a finished combat's outcome: award, per-character results, and one reward item Tid that is
 * split out of the award items.
 */
using System.Collections.Generic;
using System.Linq;
using App.Controller.Characters;
using App.Controller.Items;

namespace App.Controller.Combat
{
	public class CombatResultData
	{
		public int Id;
		public int Time;
		public bool IsVictory;
		
		public AwardData Award = new AwardData();
		
		// На каждого участника будет приходить: xp, health, attack + он участвовал в бое
		public List<CharacterResultData> Characters = new List<CharacterResultData>();

		public int RewardItem;

		public int GetTotalDamage()
		{
			int damage = 0;
			Characters.ForEach(e => {
				damage += e.Damage;
			});
			return damage;
		}

		/// <summary>
		/// Returns award items except the first whose Tid equals RewardItem, which GetTrueItem
		/// returns instead. Later items with that Tid stay, so Tids [3, 7, 7] with RewardItem 7
		/// give [3, 7].
		/// </summary>
		public List<ItemData> GetItems()
		{
			bool isTrueItem = false;
			List<ItemData> items = new List<ItemData>();
			foreach (var item in Award.Items)
			{
				if ((item.Tid != RewardItem) || isTrueItem)
				{
					items.Add(item);
				}
				else if (item.Tid == RewardItem) 
				{
					isTrueItem = true;
				}
			}
			return items;
		}
		
		public ItemData GetTrueItem()
		{
			return Award.Items.FirstOrDefault(item => item.Tid == RewardItem);
		}
	}
}
