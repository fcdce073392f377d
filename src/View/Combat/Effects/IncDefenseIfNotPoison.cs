/*
 * Reverses the IncDamageIfPoison rule for IncDefense: the effect can only be added to a target
 * that is not the caster, not an ally, and has no Poison effect.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class IncDefenseIfNotPoison : IncDefense
	{
		public IncDefenseIfNotPoison() : base()
		{
		}

		public override bool CanAddEffect(CharacterData creator, CharacterData target, bool isAlly, bool self)
		{
			if (self) return false;
			if (isAlly) return false;
			BaseEffectData eff = target.EffectModificator.GetEffectByClassName("Poison");
			if (eff == null) return true;

			return false;
		}
	}
}
