/*
 * Makes UseEnergy return false on every call, so the skill uses no energy.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;
using App.Controller;

namespace App.View.Combat.Effects
{
	public class NoChargeConsumption : BaseEffect
	{
		public NoChargeConsumption() : base()
		{
		}

		public override bool UseEnergy()
		{
			return false;
		}
		
	}
}
