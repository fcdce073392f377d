/*
 * Adds Skill.StatMod1 as a hit-chance value and records the skill on the creator, but only when
 * called with positive true; otherwise it returns 0.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class BaseHitChanceEffect : BaseEffect
    {
        public BaseHitChanceEffect() : base()
        {
            
        }

        public override float GetMultipleHitChance(BaseEffectData effect, bool positive)
        {
            if (!positive) return 0;
            
            _charCreator.AddActivateSkill(Skill);
            
            return Skill.StatMod1;
        }
    }
}
