/*
 * On the negative side, returns StatMod1 when the target's PercentHealth(0) is below StatMod2
 * times 100, so a StatMod2 of 0.3 sets the threshold at 30. No activation is recorded.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class IncDamageEnemyLowHP : BaseEffect
    {
        public IncDamageEnemyLowHP()
            : base()
        {

        }

        public override float GetMultipleAttack(BaseEffectData effect, bool positive)
        {
            if (positive)
            {
                return 0f;
            }

            if (_charTarget.PercentHealth(0) < Skill.StatMod2 * 100)
            {
                return Skill.StatMod1;
            }

            return 0f;
        }
    }
}
