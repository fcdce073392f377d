/*
 * Returns StatMod1 as a crit-chance value when positive is true. Unlike CritChanceAttaker, which
 * records on the creator, it records the skill on the target.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class IncCritChanceAttacker : BaseEffect
    {
        public IncCritChanceAttacker()
            : base()
        {

        }

        public override float GetMultipleCritChance(BaseEffectData effect, bool positive)
        {
            if (positive)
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
