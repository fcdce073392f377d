/*
 * Marks the target with no condition: every IsMarkTarget call returns true and calls
 * AddActivateSkill on the target.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class MarkTarget : BaseEffect
	{
		public MarkTarget() : base()
		{
		}

		public override bool IsMarkTarget(BaseEffectData effect)
		{
			_charTarget.AddActivateSkill(Skill);
			return true;
		}

	}
}
