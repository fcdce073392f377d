/*
 * On activation, with probability StatMod1 as a fraction, records the skill and subtracts the
 * target's AddMoxie from its CurrentMoxie.
 */
using UnityEngine;

namespace App.View.Combat.Effects
{
    public class ChanceSkipRound : BaseEffect
    {
        public ChanceSkipRound()
            : base()
        {

        }

        public override void OnActivate()
        {
            if (Random.value < Skill.StatMod1)
            {
                _charTarget.AddActivateSkill(Skill);
                _charTarget.CurrentMoxie -= _charTarget.AddMoxie;
            }
        }
    }
}
