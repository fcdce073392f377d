/*
 * Makes its holder attack allies and always auto-attack: both overrides return true
 * unconditionally and read no skill values.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class Berserk : BaseEffect
    {
        public Berserk()
            : base()
        {
            
        }

        public override bool AttackAlly()
        {
            return true;

        }
        
        public override bool AlwaysAutoAttack()
        {
            return true;
        }
    }
}
