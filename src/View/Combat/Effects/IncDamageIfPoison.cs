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
	public class IncDamageIfPoison : IncDamage
	{
		public IncDamageIfPoison() : base()
		{
		}

		/// <summary>
		/// Applies only to an enemy target that already carries a "Poison" effect; self-cast and
		/// ally casts are rejected first.
		/// </summary>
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
