/*
 * Uses the same roll as ChanceCounterAttacker, but for positive false and recording the skill on
 * the target. Because the test is inclusive, a StatMod1 of 0 still passes if Random.value returns
 * exactly 0.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class ChanceCounterEnemy : HitEffect
    {
        public ChanceCounterEnemy()
            : base()
        {

        }

        public override bool IsContrAttack(BaseEffectData effect, bool positive)
        {
            if (!positive && UnityEngine.Random.value <= Skill.StatMod1 )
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
