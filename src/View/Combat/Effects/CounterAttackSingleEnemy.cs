/*
 * Allows a counterattack only when positive is false and the incoming skill targets one enemy, and
 * records the skill on the target. Mass skills and all other target types return false.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class CounterAttackSingleEnemy : HitEffect
    {
        public CounterAttackSingleEnemy()
            : base()
        {

        }

        public override bool IsContrAttack(BaseEffectData effect, bool positive)
        {
            if (!positive && effect.Skill.Target == SkillData.TargetType.OneEnemy)
            {
                _charTarget.AddActivateSkill(Skill);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
