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
	/// Always reports the target as marked and flags the skill on the target every time it is
	/// queried.
	/// </summary>
	public class MarkTarget : BaseEffect
	{
		public MarkTarget() : base()
		{
		}

		public override bool IsMarkTarget(BaseEffectData effect)
		{
			_charTarget.AddActivateSkill(Skill);
			return true;
		}

	}
}
