/*
 * Mirror of CantCritAttacker: CanBeCritical records the skill on the target and returns false when
 * positive is false, and returns true when positive is true.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class CantCritEnemy : BaseEffect
    {
        public CantCritEnemy()
            : base()
        {

        }

        public override bool CanBeCritical(BaseEffectData effect, bool positive)
        {
            if (!positive)
            {
                _charTarget.AddActivateSkill(Skill);
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
