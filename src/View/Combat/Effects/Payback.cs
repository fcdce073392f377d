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
	/// Counter-damage factor of StatMod1 reported to the combat code; the creator is marked as
	/// activated on every call.
	/// </summary>
	public class Payback : BaseEffect
	{
		public Payback() : base()
		{
		}

		public override float CountPayBack(BaseEffectData baseEffect)
		{
			_charCreator.AddActivateSkill(Skill);
			return Skill.StatMod1;
		}

	}
}
