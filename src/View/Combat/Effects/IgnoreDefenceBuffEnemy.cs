/*
 * Returns true and records the skill on the creator only when positive is false; positive calls
 * return false.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class IgnoreDefenceBuffEnemy : BaseEffect
    {
        public IgnoreDefenceBuffEnemy(): base()
        {
           
        }

        public override bool IgnoreDefenseBuff(bool positive)
        {
            if (positive) return false;
            
            _charCreator.AddActivateSkill(Skill);
            return true;
        }
    }
}
