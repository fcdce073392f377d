/*
 * Acts only when positive is false. GetMultipleAttack rolls against StatMod1 and returns StatMod2
 * on success. CanBeCritical refuses criticals on every such call, with no roll.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class ChanceIncDamageIgnoreCrit : BaseEffect
    {
        public ChanceIncDamageIgnoreCrit()
            : base()
        {
            
        }

        public override float GetMultipleAttack(BaseEffectData effect, bool positive)
        {
            if (!positive && UnityEngine.Random.value <= Skill.StatMod1)
            {
                // The skill is recorded here only on a successful roll, whereas CanBeCritical
                // records it on every negative call.
                _charTarget.AddActivateSkill(Skill);
                return Skill.StatMod2;
            }
            else
            {
                return 0;
            }
        }

        public override bool CanBeCritical(BaseEffectData baseEffect, bool positive)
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
