/*
 * Returns StatMod1 for negative calls whose incoming skill deals Ranged damage, calling
 * AddActivateSkill on the target; positive calls and other damage types give 0.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class IncDamageRanged : BaseHitChanceEffect
	{
		public IncDamageRanged() : base()
		{
		}

		public override float GetMultipleAttack(BaseEffectData effect, bool positive)
		{
			if (positive)
				return 0f;

			if (!effect.Skill.DamageTypes.Contains(SkillData.DemageType.Ranged))
				return 0f;

			_charTarget.AddActivateSkill(Skill);
			return Skill.StatMod1;
		}
	}
}
