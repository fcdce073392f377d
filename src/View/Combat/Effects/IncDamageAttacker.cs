/*
 * Behaves the same as IncDamage: returns StatMod1 on the positive side and 0 otherwise, and
 * records no activation.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class IncDamageAttacker : BaseEffect
    {
        public IncDamageAttacker()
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
