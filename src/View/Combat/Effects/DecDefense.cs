/*
 * Returns StatMod1 as a defense value when positive is true, recording the skill on the creator,
 * and returns 0 otherwise.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class DecDefense : BaseEffect
    {
        public DecDefense()
            : base()
        {
            
        }

        public override float GetMultipleDefense(BaseEffectData effect, bool positive)
        {
            if (positive)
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
