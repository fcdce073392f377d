/*
 * Restricts an IncDamage effect so it can only be added to a target that is neither the caster nor
 * an ally and that already has an effect with class name Poison.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class IncDamageIfPoison : IncDamage
	{
		public IncDamageIfPoison() : base()
		{
		}

		public override bool CanAddEffect(CharacterData creator, CharacterData target, bool isAlly, bool self)
		{
			if (self) return false;
			if (isAlly) return false;
			BaseEffectData eff = target.EffectModificator.GetEffectByClassName("Poison");
			if (eff == null) return false;
			return true;
		}
	}
}
