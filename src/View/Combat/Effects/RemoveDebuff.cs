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
	/// Removes every effect of type "debuff" from the target when this effect is added.
	/// </summary>
	public class RemoveDebuff : BaseEffect
	{
		public RemoveDebuff() : base()
		{
		}

		public override void OnAddAction()
		{
			_charTarget.AddActivateSkill(Skill);
			_charTarget.EffectModificator.RemoveEffectByType("debuff");
		}
	}
}
