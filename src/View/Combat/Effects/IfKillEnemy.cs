/*
 * Follows the same flow as IfCritAttacker, but triggers when the activation killed its target.
 * Each enabled buff or debuff for this skill's Tid is activated from the creator, onto the creator
 * for "buff" entries and onto the target otherwise.
 */
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class IfKillEnemy : BaseEffect
    {
        public IfKillEnemy()
            : base()
        {
           
        }

        public override void OnCompleteActivationEffect(App.Controller.Characters.BaseEffectData baseEffect, bool possitive)
        {
            if(possitive)
                return;

            if (baseEffect.IsKillStatus())
            {
                var skillDatas = _charCreator.GetEnabledBuffOrDebuff(Skill.Tid);
                foreach (var skillData in skillDatas)
                {
                    var effect = SkillController.GetEffect(skillData);
                    if(effect != null)
                    {
                        var target = skillData.Type == "buff" ? _charCreator : _charTarget;
                        effect.Activate(_charCreator, target, null);
                        // Records the triggered effect's skill rather than this effect's Skill.
                        target.AddActivateSkill(effect.Skill);
                    }
                }

            }
        }
    }
}
