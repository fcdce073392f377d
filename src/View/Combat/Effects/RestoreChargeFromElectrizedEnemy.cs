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
	/// The creator regains StatMod1 × 100 charge, truncated, but only when the other character
	/// carries "Electrized".
	/// </summary>
	public class RestoreChargeFromElectrizedEnemy : BaseEffect
	{	
		public RestoreChargeFromElectrizedEnemy() : base()
		{
		}

		public override void OnActivate()
		{
			// Self-targeting never restores charge.
			if (_charCreator == _charTarget) return;
			BaseEffectData eff = _charTarget.EffectModificator.GetEffectByClassName("Electrized");
			if (eff != null)
			{
				_charCreator.RestoreCharge((int)(Skill.StatMod1 * 100));
				_charCreator.AddActivateSkill(Skill);
			}
		}
		
	}
}
