/*
 * Blocks criticals on the positive side: CanBeCritical records the skill on the creator and
 * returns false when positive is true, and returns true otherwise.
 */
using App.Controller.Characters;


namespace App.View.Combat.Effects
{
    public class CantCritAttacker : BaseEffect
    {
        public CantCritAttacker()
            : base()
        {

        }

        public override bool CanBeCritical(BaseEffectData effect, bool positive)
        {
            if (positive)
            {
                _charCreator.AddActivateSkill(Skill);
                return  false;
            }
            else
            {
                return true;
            }
        }
    }
}
