/*
 * A damage-over-time effect whose GetMultipleAttack returns StatMod2 when positive is true. It
 * records the skill on the target, not on the creator.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class DotIncDamageAttacker : BaseDot
    {
        public DotIncDamageAttacker()
            : base()
        {
            
        }

        public override float GetMultipleAttack(BaseEffectData effect, bool positive)
        {
            if (positive)
            {
                _charTarget.AddActivateSkill(Skill);
               return Skill.StatMod2;
            }
            else
            {
               return 0f;
            }        
            
        }
    }
}
