/*
 * When added, calls AddActivateSkill on the target and removes its effects of type buff.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class RemoveBuff : BaseEffect
	{
		public RemoveBuff() : base()
		{
		}

		public override void OnAddAction()
		{
			_charTarget.AddActivateSkill(Skill);
			_charTarget.EffectModificator.RemoveEffectByType("buff");
		}	
	}
}
