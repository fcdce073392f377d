/*
 * Returns StatMod1 on the positive side when the creator's PercentCharge for the skill's Energy is
 * above 60, so exactly 60 does not qualify. The skill is recorded on the target.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class IncDamageAttackerHighCharge : BaseEffect
    {
        public IncDamageAttackerHighCharge()
            : base()
        {
           
        }

        public override float GetMultipleAttack(BaseEffectData effect, bool positive)
        {
            if (positive && _charCreator.PercentCharge(Skill.Energy) > 60)
            {
                _charTarget.AddActivateSkill(Skill);
                return Skill.StatMod1;
            }
            return 0f;
        }
        
    }
}
