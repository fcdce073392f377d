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
	/// The creator regains charge when this effect activates on another character. StatMod1 0.1
	/// gives 10.
	/// </summary>
	public class RestoreCharge : BaseEffect
	{
		public RestoreCharge() : base()
		{
		}

		public override void OnActivate()
		{
			// Self-targeting is ignored so the creator cannot recharge from its own cast.
			if (_charCreator == _charTarget) return;
			_charCreator.RestoreCharge((int)(Skill.StatMod1 * 100));
			_charCreator.AddActivateSkill(Skill);
		}
	}
}
