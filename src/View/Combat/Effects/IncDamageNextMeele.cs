using App.Controller.Characters;
using App.Model;
using App.Model.Properties;
using App.Model.Skills;
using App.View.Combat.Character;
using App.View.Cursor;
using App.View.Map;
using App.View.Utils;
using UnityEngine;
using App.Controller.Skills;
using App.Controller.Utils;
using App.View.Camera;
using App.View.Map.MapEvent;
using App.Controller;
using App.Controller.Characters.AI;

namespace App.View.Combat.Effects
{
	/// <summary>
	/// Raises damage the target takes from melee skills by StatMod1.
	/// </summary>
	public class IncDamageNextMeele : BaseEffect
	{
		public IncDamageNextMeele() : base()
		{
		}

		public override float GetMultipleAttack(BaseEffectData effect, bool positive)
		{
			if (!positive)
			{
				// Only the incoming skill's damage types decide this, so a skill listing Melee
				// among several types still qualifies.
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
