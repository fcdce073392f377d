/*
 * Grants a counterattack on the positive side with probability StatMod1, recording the skill on
 * the creator. Random.value lies in [0,1], so a StatMod1 of 0.3 gives about a 30% chance, and 1 or
 * more always succeeds.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class ChanceCounterAttacker : HitEffect
    {
        public ChanceCounterAttacker()
            : base()
        {

        }

        public override bool IsContrAttack(BaseEffectData effect, bool positive)
        {
            if (positive && UnityEngine.Random.value <= Skill.StatMod1)
            {
                _charCreator.AddActivateSkill(Skill);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
