/*
 * Heals the target by an amount the skill derives from the target's maximum health, and queues
 * effect animations chosen by the skill's target type. OnUseAction queues an action whose task is
 * OnCompleteActivation. OnDamageAction heals and shows the effect for mass targets and for
 * single-ally heals that come from an item. OnActivate shows it for Possitive, OneEnemy and
 * single-ally heals without an item, so no target type gets the effect from both paths.
 */
using UnityEngine;
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class BaseHeal : BaseEffect
    {
        public BaseHeal()
            : base()
        {

        }

        /// <summary>
        /// The heal value is computed even for a dead target, but it is only applied to a living
        /// one.
        /// </summary>
        private void Heal()
        {
           
                int hp = Skill.GetHealValue(_charTarget.GetMaxHealth());
                if (!_charTarget.IsDie())
                {
                    _charTarget.AddHealth(hp);
                }
        }

        public override void OnUseAction()
        {
            AnimateAction animAction = new AnimateAction(AnimateType.Action, 0, string.Empty);
            animAction.TaskAction = OnCompleteActivation;
            AddAnimation(animAction);
        }

        public override bool OnDamageAction()
        {
            Heal();

            if (Skill.Target == SkillData.TargetType.AllAllies || Skill.Target == SkillData.TargetType.AllEnemies || ((Skill.Target == SkillData.TargetType.OneAlly) && (Skill.ItemCreator != null)))
            {
                AddAnimation(new AnimateAction(AnimateType.Effect, Skill.EffectAnim, string.Empty));
            }

            AddAnimation(new AnimateAction(AnimateType.WaitAnimate, 0, string.Empty));

            return true;
        }

        public override void OnActivate()
        {
            if ((Skill.Target == SkillData.TargetType.Possitive) || ((Skill.Target == SkillData.TargetType.OneAlly) && (Skill.ItemCreator == null)) || (Skill.Target == SkillData.TargetType.OneEnemy))
            {
                AddAnimation(new AnimateAction(AnimateType.Effect, Skill.EffectAnim, string.Empty));
            }

            AddAnimation(new AnimateAction(AnimateType.WaitAnimate, 0, string.Empty));
        }


    }
}
