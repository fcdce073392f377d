/*
 * Holds one character's health, charge and moxie values during a fight.
 */
namespace App.Controller.Combat
{
	public class CombatCharacterData
	{
		public int Id;
		public int Number;
		public int MaxHealth;
		public int Health;
		public int Charge;
        public int Moxie;

		public CombatCharacterData()
		{}
	}
}
