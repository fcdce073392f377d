/*
 * Adds Skill.StatMod2 to the attack multiplier when positive is false and the target has a Leaking
 * effect, and calls AddActivateSkill on the target; every other case contributes 0.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class IncDamageLeaking : BaseHitChanceEffect
	{
		public IncDamageLeaking() : base()
		{
		}

		public override float GetMultipleAttack(BaseEffectData effect, bool positive)
		{
			BaseEffectData pEff = _charTarget.EffectModificator.GetEffectByClassName("Leaking");
			if (!positive)
			{
				if (pEff != null)
				{
					_charTarget.AddActivateSkill(Skill);
					return Skill.StatMod2;
				}
			}
			return 0f;
		}
	}
}
