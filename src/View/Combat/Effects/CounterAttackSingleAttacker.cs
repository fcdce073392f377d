/*
 * Allows a counterattack only when positive is true and the incoming effect's skill targets one
 * enemy, and records the skill on the creator. Unlike ChanceCounterAttacker, it makes no random
 * roll.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class CounterAttackSingleAttacker : HitEffect
    {
        public CounterAttackSingleAttacker()
            : base()
        {

        }

        public override bool IsContrAttack(BaseEffectData effect, bool positive)
        {
            if (positive && effect.Skill.Target == SkillData.TargetType.OneEnemy)
            {
                _charCreator.AddActivateSkill(Skill);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
