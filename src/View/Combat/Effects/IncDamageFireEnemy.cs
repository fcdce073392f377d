/*
 * Returns StatMod1 as an attack value when positive is false and the incoming skill deals Fire
 * damage, recording the skill on the target; all other calls return 0.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class IncDamageFireEnemy : BaseEffect
    {
        public IncDamageFireEnemy()
            : base()
        {

        }

        public override float GetMultipleAttack(BaseEffectData effect, bool positive)
        {
            if (!positive && effect.Skill.DamageTypes.Contains(SkillData.DemageType.Fire))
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
