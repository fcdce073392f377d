/*
 * For any effect, returns StatMod1 as the payback amount and calls AddActivateSkill on the
 * creator.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class Payback : BaseEffect
	{
		public Payback() : base()
		{
		}

		public override float CountPayBack(BaseEffectData baseEffect)
		{
			_charCreator.AddActivateSkill(Skill);
			return Skill.StatMod1;
		}

	}
}
