/*
 * IsIgnoreDefense always returns true and records the skill on the creator, whatever effect is
 * passed in.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class IgnoreDefense : BaseEffect
    {
        
        public IgnoreDefense()
            : base()
        {
            
        }

        public override bool IsIgnoreDefense(BaseEffectData effect)
        {
            _charCreator.AddActivateSkill(Skill);
            return true;
        }
    }
}
