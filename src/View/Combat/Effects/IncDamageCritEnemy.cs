/*
 * Returns StatMod1 from the crit hook when possitive is false, recording the skill on the target;
 * positive calls return 0.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class IncDamageCritEnemy : BaseEffect
    {
        public IncDamageCritEnemy()
            : base()
        {
            
        }

        public override float GetMultipleCrit(BaseEffectData effect, bool possitive)
        {
            if (!possitive)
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
