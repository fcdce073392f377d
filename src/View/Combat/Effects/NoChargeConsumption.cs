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
	/// Makes a skill cost no charge, because UseEnergy returns false.
	/// </summary>
	public class NoChargeConsumption : BaseEffect
	{
		public NoChargeConsumption() : base()
		{
		}

		/// <summary>
		/// IncDefenseNoChargeConsumption looks this effect up by class name, so renaming the class
		/// breaks that bonus.
		/// </summary>
		public override bool UseEnergy()
		{
			return false;
		}
		
	}
}
