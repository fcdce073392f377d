/*
 * After another effect finishes activating with positive set and a OneEnemy skill, looks up the
 * general Stunned effect for that effect's target and activates it with this effect's creator as
 * the source.
 */
using App.Controller.Characters;
using UnityEngine;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
	public class StunSingleTarget : BaseEffect
	{
		
		public StunSingleTarget() : base()
		{
		}

        public override void OnCompleteActivationEffect(BaseEffectData effect, bool positive)
        {
            // The cast is needed to call GetTargetCharacter; any BaseEffectData that is not a
            // BaseEffect is ignored.
            BaseEffect eff = effect as BaseEffect;
            if (eff == null) return;

            CharacterData target = eff.GetTargetCharacter();

            if (positive)
            {
                if (effect != null && effect.Skill.Target == SkillData.TargetType.OneEnemy)
                {
                    BaseEffect stun = SkillController.GetGeneralEffect(target, "Stunned");
                    // If no Stunned effect is returned for the target, the stun is skipped.
                    if (stun != null)
                    {
                        stun.Activate(_charCreator, target);
                        target.AddActivateSkill(stun.Skill);
                    }

                }
            }
        }
	}
}
