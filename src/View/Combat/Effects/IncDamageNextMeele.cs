/*
 * When positive is false and the incoming effect's skill has the Melee damage type, calls
 * AddActivateSkill on the target and returns StatMod1 as the attack multiplier; otherwise returns
 * 0.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class IncDamageNextMeele : BaseEffect
	{
		public IncDamageNextMeele() : base()
		{
		}

		public override float GetMultipleAttack(BaseEffectData effect, bool positive)
		{
			if (!positive)
			{
				if (effect.Skill.DamageTypes.Contains(SkillData.DemageType.Melee))
				{
					_charTarget.AddActivateSkill(Skill);
					return Skill.StatMod1;
				}			
			}
			return 0f;
		}
	}
}
