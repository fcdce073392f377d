/*
 * Replaces the IncDamage multiplier completely and acts on positive calls: if the target has a
 * Poison effect, calls AddActivateSkill on the creator and returns StatMod1, else 0.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class IncDamagePoison : IncDamage
	{
		public IncDamagePoison() : base()
		{
		}

		public override float GetMultipleAttack(BaseEffectData effect, bool positive)
		{
			BaseEffectData pEff = _charTarget.EffectModificator.GetEffectByClassName("Poison");
			
			if (positive)
			{
				if (pEff != null) 
				{
					_charCreator.AddActivateSkill(Skill);
					return Skill.StatMod1;
				}
			}
			return 0f;
		}
	}
}
