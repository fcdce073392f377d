/*
 * Returns StatMod1 on the positive side when the target carries a Burning effect, and records the
 * skill on the target.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class IncDamageBurningEnemy : BaseEffect
    {
        public IncDamageBurningEnemy()
            : base()
        {
           
        }

        public override float GetMultipleAttack(BaseEffectData effect, bool positive)
        {
            // The lookup runs before the positive check, so it happens on every call.
            var e = _charTarget.EffectModificator.GetEffectByClassName("Burning");
            if (positive && e != null)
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
