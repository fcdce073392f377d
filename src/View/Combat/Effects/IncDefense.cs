/*
 * Returns StatMod1 as the defense multiplier on every negative call, with no other condition, and
 * calls AddActivateSkill on the target; positive calls give 0.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class IncDefense : BaseEffect
	{
		public IncDefense() : base()
		{
		}

		public override float GetMultipleDefense(BaseEffectData effect, bool positive)
		{
			if (!positive)
			{
				_charTarget.AddActivateSkill(Skill);
				return Skill.StatMod1;
			}
			return 0;
		}
	}
}
