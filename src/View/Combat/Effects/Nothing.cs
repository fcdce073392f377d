/*
 * Queues animations for a skill with no stat change. OnUseAction queues attack and wait steps when
 * Skill.Anim is positive, adds an effect animation only for OneEnemy skills, adds an Action step
 * that runs OnCompleteActivation, then adds ToFinish and a final wait.
 */
using System;
using App.Controller.Characters;
using App.Controller.Skills;
using UnityEngine;

namespace App.View.Combat.Effects
{
	public class Nothing : BaseEffect
	{
		public override void OnUseAction()
		{
			if (Skill.Anim > 0)
			{
				AddAnimation(new AnimateAction(AnimateType.Attack, Skill.Anim));
				AddAnimation(new AnimateAction(AnimateType.WaitAnimate));
			}

			if (Skill.EffectAnim != String.Empty)
			{
                if (Skill.Target == SkillData.TargetType.OneEnemy)
                {
                    AddAnimation(new AnimateAction(AnimateType.Effect, Skill.EffectAnim));
                }
			}

		    var acAction = new AnimateAction(AnimateType.Action);
		    acAction.TaskAction = OnCompleteActivation;
            AddAnimation(acAction);
            
            
            if (Skill.Anim > 0)
            {
				AddAnimation(new AnimateAction(AnimateType.ToFinish));
            }
			AddAnimation(new AnimateAction(AnimateType.WaitAnimate));

		}

        /// <summary>
        /// Here the effect animation also plays for AllEnemies and AllAllies skills, unlike
        /// OnUseAction; the trailing wait is always queued and the method always returns true.
        /// </summary>
        public override bool OnDamageAction()
        {
            if (Skill.EffectAnim != String.Empty)
            {
                if (Skill.Target == SkillData.TargetType.OneEnemy || Skill.Target == SkillData.TargetType.AllEnemies || Skill.Target == SkillData.TargetType.AllAllies)
                {
                    AddAnimation(new AnimateAction(AnimateType.Effect, Skill.EffectAnim));
                }
            }
            AddAnimation(new AnimateAction(AnimateType.WaitAnimate));
            return true;
        }
    }
}
