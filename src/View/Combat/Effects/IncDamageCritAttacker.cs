/*
 * Returns StatMod1 from the crit hook when possitive is true, recording the skill on the creator,
 * and returns 0 otherwise.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class IncDamageCritAttacker : BaseEffect
    {
        public IncDamageCritAttacker()
            : base()
        {
            
        }

        public override float GetMultipleCrit(BaseEffectData effect, bool possitive)
        {
            if (possitive)
            {
                _charCreator.AddActivateSkill(Skill);
                return Skill.StatMod1;
            }
            else
            {
                return 0f;   
            }
            
        }
    }
}
