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
	/// Attacker-side damage bonus against a poisoned target; unlike the target-side effects it
	/// marks the creator as activated.
	/// </summary>
	public class IncDamagePoison : IncDamage
	{
		public IncDamagePoison() : base()
		{
		}

		public override float GetMultipleAttack(BaseEffectData effect, bool positive)
		{
			// The lookup runs on both sides, but its result only matters when positive is true.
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
