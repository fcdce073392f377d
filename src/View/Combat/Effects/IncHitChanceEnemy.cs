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
	/// Hit-chance modifier of StatMod1 applied only on the non-positive side.
	/// </summary>
	public class IncHitChanceEnemy : BaseEffect
	{
		public IncHitChanceEnemy() : base()
		{
		}

		public override float GetMultipleHitChance(BaseEffectData effect, bool positive)
		{
			if (!positive)
			{
				// On this side the creator, not the target, is marked as activated.
				_charCreator.AddActivateSkill(Skill);
				return Skill.StatMod1;
			}
			return 0f;
		}
	}
}
