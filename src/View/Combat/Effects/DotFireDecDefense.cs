/*
 * A damage-over-time effect that also returns StatMod2 as a defense value when positive is false,
 * recording the skill on the target; positive calls return 0.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class DotFireDecDefense : BaseDot
    {
        public DotFireDecDefense()
            : base()
        {
            
        }

        public override float GetMultipleDefense(BaseEffectData effect, bool positive)
        {
            if (!positive)
            {
                _charTarget.AddActivateSkill(Skill);
                return Skill.StatMod2;
            }
            else
            {
                return 0f;
            }
        }
    }
}
