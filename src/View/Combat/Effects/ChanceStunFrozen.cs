/*
 * Works like ChanceStun, but runs on activation and only for a target that currently carries
 * Frozen. The percentage roll against StatMod1 may then apply Stunned and record the skill on the
 * target.
 */
using App.Controller.Characters;
using App.Controller.Skills;
using UnityEngine;

namespace App.View.Combat.Effects
{
    public class ChanceStunFrozen : BaseEffect
    {
        public ChanceStunFrozen()
            : base()
        {

        }

        public override void OnActivate()
        {
            var ef = _charTarget.EffectModificator.GetEffectByClassName("Frozen");
            // Without a Frozen effect, no roll is made at all.
            if(ef == null)
            {
                return;

            }
            if (Random.value * 100 < Skill.StatMod1)
            {
                BaseEffect effect = SkillController.GetGeneralEffect(_charCreator, "Stunned");
                if (effect != null)
                {
                    effect.Activate(_charCreator, _charTarget, null);
                    _charTarget.AddActivateSkill(Skill);
                }

            }
        }
    }
}
