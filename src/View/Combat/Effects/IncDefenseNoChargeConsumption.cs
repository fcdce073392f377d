/*
 * Returns StatMod1 as a defense multiplier on negative calls, but only while the target has an
 * effect with class name NoChargeConsumption, and calls AddActivateSkill on the target; otherwise
 * returns 0.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class IncDefenseNoChargeConsumption : BaseEffect
	{
		public IncDefenseNoChargeConsumption() : base()
		{
		}

		public override float GetMultipleDefense(BaseEffectData effect, bool positive)
		{
			BaseEffectData pEff = _charTarget.EffectModificator.GetEffectByClassName("NoChargeConsumption");
			if (!positive)
			{
				if (pEff != null)
				{
					_charTarget.AddActivateSkill(Skill);
					return Skill.StatMod1;
				}
			}
			return 0f;
		}
		
	}
}
