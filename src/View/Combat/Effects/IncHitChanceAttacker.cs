/*
 * On positive calls, returns StatMod1 as a hit-chance multiplier and calls AddActivateSkill on the
 * creator; negative calls give 0.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class IncHitChanceAttacker : BaseEffect
	{
		public IncHitChanceAttacker() : base()
		{
		}

		public override float GetMultipleHitChance(BaseEffectData effect, bool positive)
		{
			if (positive)
			{
				_charCreator.AddActivateSkill(Skill);
				return Skill.StatMod1;
			}
			return 0f;
		}
	}
}
