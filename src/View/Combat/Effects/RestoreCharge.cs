/*
 * When activated on another character, restores charge to the creator, using StatMod1 multiplied
 * by 100 and truncated; self-targeted activations do nothing.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class RestoreCharge : BaseEffect
	{
		public RestoreCharge() : base()
		{
		}

		public override void OnActivate()
		{
			if (_charCreator == _charTarget) return;
			_charCreator.RestoreCharge((int)(Skill.StatMod1 * 100));
			_charCreator.AddActivateSkill(Skill);
		}
	}
}
