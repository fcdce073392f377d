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
	/// Flat defence bonus of StatMod1 on the receiving side; each non-positive query also marks the
	/// target as activated.
	/// </summary>
	public class IncDefense : BaseEffect
	{
		public IncDefense() : base()
		{
		}

		public override float GetMultipleDefense(BaseEffectData effect, bool positive)
		{
			if (!positive)
			{
				_charTarget.AddActivateSkill(Skill);
				return Skill.StatMod1;
			}
			return 0;
		}
	}
}
