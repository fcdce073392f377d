/*
 * Checks for the Ranged damage type on the base class's _activeEffect rather than on the passed
 * effect, and returns StatMod1 on the positive side. A null _activeEffect gives 0, and no
 * activation is recorded.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class IncDamageAttackerRanged : BaseEffect
    {
        public IncDamageAttackerRanged()
            : base()
        {
            
        }

        public override float GetMultipleAttack(BaseEffectData effect, bool positive)
        {
            if (positive && _activeEffect != null && _activeEffect.Skill.DamageTypes.Contains(SkillData.DemageType.Ranged))
            {
                return Skill.StatMod1;
            }
            else
            {
                return 0f;
            }
            
        }
    }
}
