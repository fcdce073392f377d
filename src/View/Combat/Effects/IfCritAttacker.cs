/*
 * After a negative-side activation that ended in a critical, activates every enabled buff or
 * debuff the creator has for this skill's Tid.
 */
using App.Controller.Characters;
using App.Controller.Skills;
using UnityEngine;

namespace App.View.Combat.Effects
{
    public class IfCritAttacker : BaseEffect
    {
        public IfCritAttacker()
            : base()
        {
            
        }

        public override void OnCompleteActivationEffect(BaseEffectData baseEffect, bool possitive)
        {
            if (possitive)
                return;

            if (baseEffect.IsCritStatus())
            {
                var skillDatas = _charCreator.GetEnabledBuffOrDebuff(Skill.Tid);
                foreach (var skillData in skillDatas)
                {
                    // Entries for which no effect is returned are skipped.
                    var effect = SkillController.GetEffect(skillData);
                    if (effect != null)
                    {
                        // Entries typed "buff" go on the creator and all others on the target.
                        // Each holder records this effect's own Skill, whereas IfKillEnemy records
                        // the triggered effect's skill.
                        var target = skillData.Type == "buff" ? _charCreator : _charTarget;
                        effect.Activate(_charCreator, target, null);
                        target.AddActivateSkill(Skill);
                    }
                }

            }
        }
    }
}
