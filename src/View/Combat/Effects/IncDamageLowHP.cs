/*
 * Passes positive calls to IncDamage only while target health, divided by 100, is at most
 * StatMod2: 40 against 0.5 passes, and 60 returns 0.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class IncDamageLowHP : IncDamage
	{
		
		public IncDamageLowHP() : base()
		{
		}

		public override float GetMultipleAttack(BaseEffectData effect, bool positive)
		{
			if (!positive || _charTarget.PercentHealth()/100f > Skill.StatMod2) return 0;

			return base.GetMultipleAttack(effect, positive);
		}
	}
}
