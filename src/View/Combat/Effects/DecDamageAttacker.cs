/*
 * Returns StatMod1 as an attack value only when positive is false, and records the skill on the
 * target; positive calls return 0 and record nothing.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class DecDamageAttacker : BaseEffect
    {
        public DecDamageAttacker()
            : base()
        {
            
        }

        public override float GetMultipleAttack(BaseEffectData effect, bool positive)
        {
            if (!positive)
            {
                _charTarget.AddActivateSkill(Skill);
               return Skill.StatMod1;
            }
            else
            {
               return 0f;
            }
        }
    }
}
