/*
 * Returns StatMod1 as a defense multiplier on negative calls when the target has a Poison effect;
 * unlike similar effects, it never calls AddActivateSkill.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class IncDefenseEnemyPoison : BaseEffect
	{
		public IncDefenseEnemyPoison() : base()
		{
		}

		public override float GetMultipleDefense(BaseEffectData effect, bool positive)
		{
			BaseEffectData pEff = _charTarget.EffectModificator.GetEffectByClassName("Poison");
			if (!positive)
			{
				if (pEff != null) return Skill.StatMod1;
			}
			return 0f;
		}
		
	}
}
