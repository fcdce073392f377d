/*
 * When added, removes the Poison effect found on the target and calls AddActivateSkill on the
 * creator; if no Poison effect is present, nothing happens.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class RemovePoison : BaseEffect
	{
		public RemovePoison() : base()
		{
		}
		public override void OnAddAction()
		{
			BaseEffectData eff = _charTarget.EffectModificator.GetEffectByClassName("Poison");
			if (eff != null)
			{
				_charCreator.AddActivateSkill(Skill);
				_charTarget.EffectModificator.RemoveEffect(eff);
			}
		}
	}
}
