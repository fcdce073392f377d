/*
 * On use, rolls Random.value times 100 against StatMod1, so StatMod1 is a percentage (30 gives
 * about 30%). On success, a general Stunned effect is activated from the creator onto the target,
 * and the skill is recorded on the creator.
 */
using App.Controller.Skills;
using UnityEngine;

namespace App.View.Combat.Effects
{
    public class ChanceStun : BaseEffect
    {
        public ChanceStun()
            : base()
        {
            
        }

        public override void OnUseAction()
        {
            if (Random.value*100 < Skill.StatMod1)
            {
                BaseEffect effect = SkillController.GetGeneralEffect(_charCreator, "Stunned");
                if (effect != null)
                {
                    effect.Activate(_charCreator, _charTarget, null);
                    _charCreator.AddActivateSkill(Skill);
                }
            }
        }
    }
}
