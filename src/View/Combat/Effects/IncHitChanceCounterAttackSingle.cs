/*
 * Combines a hit-chance bonus with a counterattack check: positive hit-chance calls return
 * StatMod1 and call AddActivateSkill on the creator.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class IncHitChanceCounterAttackSingle : BaseEffect
	{
		public IncHitChanceCounterAttackSingle() : base()
		{
		}

		public override float GetMultipleHitChance(BaseEffectData effect, bool positive)
		{
			if (positive)
			{
				_charCreator.AddActivateSkill(Skill);
				return Skill.StatMod1;
			}
			return 0f;
		}

		/// <summary>
		/// Counterattacks only on negative calls from OneEnemy skills, calling AddActivateSkill on
		/// the target; skills that hit several targets never trigger it.
		/// </summary>
		public override bool IsContrAttack(BaseEffectData effect, bool positive)
		{
			if (!positive)
			{
				if (effect.Skill.Target == SkillData.TargetType.OneEnemy)
				{
					_charTarget.AddActivateSkill(Skill);
					return true;
				}
			}
			return false;
		}
		
	}
}
