/*
 * Returns StatMod1 as an attack value when positive is true and the target currently has a buff,
 * recording the skill on the target. On negative calls the buff check is skipped by
 * short-circuiting.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class IncDamageAttackerEnemyHasBuff : BaseEffect
    {
        public IncDamageAttackerEnemyHasBuff()
            : base()
        {
            
        }

        public override float GetMultipleAttack(BaseEffectData effect, bool positive)
        {
            if (positive && _charTarget.EffectModificator.HasBuff())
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
