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
	/// Defence bonus of StatMod1 on the receiving side while the target carries "Poison".
	/// </summary>
	public class IncDefenseEnemyPoison : BaseEffect
	{
		public IncDefenseEnemyPoison() : base()
		{
		}

		public override float GetMultipleDefense(BaseEffectData effect, bool positive)
		{
			BaseEffectData pEff = _charTarget.EffectModificator.GetEffectByClassName("Poison");
			if (!positive)
			{
				// This returns the bonus without marking the skill as activated.
				if (pEff != null) return Skill.StatMod1;
			}
			return 0f;
		}
		
	}
}
