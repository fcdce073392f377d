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
	/// Same defence bonus as IncDefense, but it may only be placed on an enemy that is not
	/// poisoned.
	/// </summary>
	public class IncDefenseIfNotPoison : IncDefense
	{
		public IncDefenseIfNotPoison() : base()
		{
		}

		/// <summary>
		/// The rule is the reverse of IncDamageIfPoison: self and allies are rejected, and an
		/// existing "Poison" blocks the effect.
		/// </summary>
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
