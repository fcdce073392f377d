/*
 * Narrower than CantCritEnemy: criticals are refused, and the skill is recorded on the target,
 * only when positive is false and the incoming effect's skill targets one enemy. Every other case
 * returns true.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class CantCritSingleEnemy : BaseEffect
    {
        public CantCritSingleEnemy()
            : base()
        {
           
        }

        public override bool CanBeCritical(BaseEffectData effect, bool positive)
        {
            if (!positive && effect.Skill.Target == SkillData.TargetType.OneEnemy)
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
