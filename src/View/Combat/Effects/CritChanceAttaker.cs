/*
 * Returns StatMod1 as a crit-chance value and records the skill on the creator when positive is
 * true. When positive is false it returns 0 and records nothing.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class CritChanceAttaker : BaseEffect
    {
        public CritChanceAttaker()
            : base()
        {
            
        }

        public override float GetMultipleCritChance(BaseEffectData effect, bool positive)
        {
            if (positive)
            {
                _charCreator.AddActivateSkill(Skill);
                return Skill.StatMod1;   
            }
            else
            {
                return 0;
            }
        }
    }
}
