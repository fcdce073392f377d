/*
 * Acts after a negative-side activation that ended in a critical: it heals the creator by the
 * skill's heal value for the creator's maximum health and records the skill on the creator.
 * Positive calls do nothing.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class HealAttackerIfCrit : BaseEffect
    {
        public HealAttackerIfCrit()
            : base()
        {

        }

        public override void OnCompleteActivationEffect(BaseEffectData baseEffect, bool possitive)
        {
            if(possitive)
                return;
            
            if (baseEffect.IsCritStatus())
            {
                int hp = Skill.GetHealValue(_charCreator.GetMaxHealth());
                _charCreator.AddHealth(hp);
                _charCreator.AddActivateSkill(Skill);
            }
        }
    }
}
