/*
 * Returns StatMod1 as an attack value when positive is true and 0 otherwise, without recording any
 * activation.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class IncDamage : BaseEffect
    {
        public IncDamage()
            : base()
        {
            
        }

        public override float GetMultipleAttack(BaseEffectData effect, bool positive)
        {
            if (positive)
            {
               return Skill.StatMod1;
            }
            else
            {
               return 0f;
            }        
            
            
        }
    }
}
