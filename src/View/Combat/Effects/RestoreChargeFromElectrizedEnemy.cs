/*
 * The creator regains StatMod1 × 100 charge, truncated, only when the target is another character
 * with an Electrized effect; AddActivateSkill is then called on the creator.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class RestoreChargeFromElectrizedEnemy : BaseEffect
	{	
		public RestoreChargeFromElectrizedEnemy() : base()
		{
		}

		public override void OnActivate()
		{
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
