/*
 * A damage-over-time effect that strips any Burning effect when added. It also returns StatMod2 as
 * an attack value when positive is true, logging the value and recording the skill on the target.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class Frozen : BaseDot
    {
        public Frozen(): base()
        {
           
        }

        public override void OnAddAction()
        {
            var effect = _charTarget.EffectModificator.GetEffectByClassName("Burning");
            if(effect != null)
            {
                _charTarget.EffectModificator.RemoveEffect(effect);
            }
        }

        public override float GetMultipleAttack(BaseEffectData effect, bool positive)
        {
            if (positive)
            {
                UnityEngine.Debug.Log("GetMultipleAttack: " + Skill.StatMod2);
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
