/*
 * Gives the same hit-chance bonus on negative calls, still calling AddActivateSkill on the creator
 * and not the target; positive calls give 0.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class IncHitChanceEnemy : BaseEffect
	{
		public IncHitChanceEnemy() : base()
		{
		}

		public override float GetMultipleHitChance(BaseEffectData effect, bool positive)
		{
			if (!positive)
			{
				_charCreator.AddActivateSkill(Skill);
				return Skill.StatMod1;
			}
			return 0f;
		}
	}
}
