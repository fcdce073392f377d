/*
 * Keeps a character's combat modifiers in two groups: temporary ones (stun flag, crit chance,
 * attack and defense multipliers) and passive ones (attack, defense, crit and vitality). Clean
 * resets the temporary group and CleanPassive the passive group, so each can be rebuilt
 * separately. The Add methods change values in place, and Attack and Defense combine both groups.
 */
namespace App.Controller.Characters
{

	/// <summary>
	/// Modificator class for character classic skill and passive skill
	/// </summary>
    public class CombatMod
    {
        private bool _isStun = false;
        /// <summary>
        /// Starts at 0.1; Clean restores the same value, and AddChanseCrit adds to it rather than
        /// multiplying.
        /// </summary>
        private SecretDouble _chanseCrit = new SecretDouble(0.1);
        private SecretDouble _passiveAttack = new SecretDouble(1d);
        private SecretDouble _passiveDefense = new SecretDouble(1d);
        private SecretDouble _passiveCrit = new SecretDouble(0);
        private SecretDouble _passiveVitality = new SecretDouble(1d);

        private SecretDouble _addAttack = new SecretDouble(1d);
        private SecretDouble _addDefense = new SecretDouble(1d);

        public CombatMod()
        {

        }

        /// <summary>
        /// Clean all modificator of skill
        /// </summary>
        public void Clean()
        {
            // Only the temporary modifiers are reset here; passive ones keep their values until
            // CleanPassive.
            _isStun = false;
            _chanseCrit.Value = 0.1;
            _addAttack.Value = 1d;
            _addDefense.Value = 1d;
        }

        public void Stun()
        {
            _isStun = true;
        }

        public void AddAttack(double value)
        {
            // Multipliers compound, so 1 is neutral: AddAttack(1.2) then AddAttack(1.5) leaves
            // 1.8.
            _addAttack.Value *= value;
        }

        public void AddDefense(double value)
        {
            _addDefense.Value *= value;
        }

        public void AddChanseCrit(double value)
        {
            _chanseCrit.Value += value;
        }

        /// <summary>
        /// Clean all modificators of passive skill
        /// </summary>
        public void CleanPassive()
        {
            _passiveAttack.Value = 1d;
            _passiveDefense.Value = 1d;
            _passiveCrit.Value = 0;
            _passiveVitality.Value = 1d;
        }

        public void AddPassiveAttack(double value)
        {
            _passiveAttack.Value *= value;
        }

        public void AddPassiveDefense(double value)
        {
            _passiveDefense.Value *= value;
        }

        public void AddPassiveCrit(double value)
        {
            // Takes a percentage where 100 means no change: 115 adds 0.15, 90 subtracts 0.1.
            _passiveCrit.Value += (value - 100) / 100;
        }

        public void AddPassiveVitality(double value)
        {
            _passiveVitality.Value *= value;
        }

        public double PassiveVitality()
        {
            return _passiveVitality.Value;
        }

        public double Attack()
        {
            // Passive 1.1 times added 1.8 gives 1.98; Defense combines the same way.
            return _passiveAttack.Value * _addAttack.Value;
        }

        public double Defense()
        {
            return _passiveDefense.Value * _addDefense.Value;
        }
    }
}
