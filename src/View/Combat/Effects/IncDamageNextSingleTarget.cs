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
	/// Raises damage the target takes from skills aimed at exactly one enemy.
	/// </summary>
	public class IncDamageNextSingleTarget : BaseEffect
	{
		public IncDamageNextSingleTarget() : base()
		{
		}

		public override float GetMultipleAttack(BaseEffectData effect, bool positive)
		{
			if (!positive)
			{
				// Area skills such as AllEnemies never qualify; only OneEnemy does.
				if (effect.Skill.Target == SkillData.TargetType.OneEnemy)
				{
					_charTarget.AddActivateSkill(Skill);
					return Skill.StatMod1;
				}
			}
			return 0f;
		}
		
	}
}
