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
	/// Extra damage taken by a target that has a "Leaking" effect; it derives from the hit-chance
	/// base rather than from IncDamage.
	/// </summary>
	public class IncDamageLeaking : BaseHitChanceEffect
	{
		public IncDamageLeaking() : base()
		{
		}

		/// <summary>
		/// Only the non-positive side counts, and only while the target holds "Leaking"; the bonus
		/// is StatMod2, not StatMod1.
		/// </summary>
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
