/*
 * Supplies two values on the negative side only, StatMod1 for hit chance and StatMod2 for defense;
 * each hook returns 0 when positive is true.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class ChanceBlockDecDamage : BaseEffect
    {
        public ChanceBlockDecDamage()
            : base()
        {
            
        }

        public override float GetMultipleHitChance(BaseEffectData effect, bool positive)
        {
            if (!positive)
            {
                // Each hook calls AddActivateSkill on its own, so an attack that queries both
                // hooks calls it once per hook.
                _charTarget.AddActivateSkill(Skill);
               return Skill.StatMod1;
            }
            else
            {
               return 0f;
            }           
            
        }

        public override float GetMultipleDefense(BaseEffectData effect, bool positive)
        {
            if (!positive)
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
