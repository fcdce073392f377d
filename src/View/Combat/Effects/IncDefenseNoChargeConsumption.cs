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
	/// Defence bonus that only holds while the target also carries a "NoChargeConsumption" effect.
	/// </summary>
	public class IncDefenseNoChargeConsumption : BaseEffect
	{
		public IncDefenseNoChargeConsumption() : base()
		{
		}

		public override float GetMultipleDefense(BaseEffectData effect, bool positive)
		{
			// This ties the bonus to that effect, so removing NoChargeConsumption drops the
			// defence as well.
			BaseEffectData pEff = _charTarget.EffectModificator.GetEffectByClassName("NoChargeConsumption");
			if (!positive)
			{
				if (pEff != null)
				{
					_charTarget.AddActivateSkill(Skill);
					return Skill.StatMod1;
				}
			}
			return 0f;
		}
		
	}
}
