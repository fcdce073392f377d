/*
 * A damage-over-time effect that also supplies Skill.StatMod2 as a defense value when called with
 * positive false. When added, it strips any Frozen effect from the target. Frozen does the same to
 * Burning, so whichever is added last removes the other.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class Burning : BaseDot
    {
        public Burning()
            : base()
        {
            
        }

        public override float GetMultipleDefense(BaseEffectData effect, bool positive)
        {
            if (!positive)
            {
                return Skill.StatMod2;
            }
            else
            {
                return 0f;
            }
           
        }

        public override void OnAddAction()
        {
            var effect = _charTarget.EffectModificator.GetEffectByClassName("Frozen");
            if(effect != null)
            {
                _charTarget.EffectModificator.RemoveEffect(effect);
            }
        }
    }
}
