/*
 * Plays a direct attack as a queue of animations, and resolves damage through the base SetDamage,
 * which sets the hit, block and crit flags read here. OnUseAction queues the attack motion, an
 * action whose task is OnCompleteActivation, then the return and death steps. OnDamageAction
 * applies damage, queues the miss, block or hit sequence, and returns whether the attack hit.
 */
using UnityEngine;
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class HitEffect : BaseAttackEffect
    {
        public HitEffect()
            : base()
        {

        }

        public override void OnUseAction()
        {
            var anim = Skill.Anim;

            // An Anim of 0 or less skips both the attack motion and the return at the end; only
            // the activation action and its waits are queued.
            if (anim > 0)
            {
                AddAnimation(new AnimateAction(AnimateType.Attack, anim, string.Empty));
                AddAnimation(new AnimateAction(AnimateType.WaitAnimate, 0, string.Empty));
                // Only animation ids 1, 2 and 3 add the fire, hit-wait and white-flash steps.
                if (anim == 1 || anim == 2 || anim == 3)
                {
                    AddAnimation(new AnimateAction(AnimateType.Fire, anim, string.Empty));
                    AddAnimation(new AnimateAction(AnimateType.WaitAnimateHit, 0, string.Empty));
                    AddAnimation(new AnimateAction(AnimateType.LightWhite, 0, string.Empty));
                }
            }

            // The activation is attached as the action's task instead of being called here, which
            // ties it to this point in the queue.
            AnimateAction actAnim = new AnimateAction(AnimateType.Action, 0, string.Empty);
            actAnim.TaskAction = OnCompleteActivation;
            AddAnimation(actAnim);


            AddAnimation(new AnimateAction(AnimateType.WaitAnimateShot, 0, string.Empty));

            if (anim > 0)
            {
                AddAnimation(new AnimateAction(AnimateType.ToFinish, 0, string.Empty));
                AddAnimation(new AnimateAction(AnimateType.WaitAnimate, 0, string.Empty));
            }

            // The attacker's own death is checked while the queue is built, so a creator already
            // dead at that moment gets a Die step.
            if (_charCreator.IsDie())
            {
                AddAnimation(new AnimateAction(AnimateType.Die, 0, string.Empty));
            }
            AddAnimation(new AnimateAction(AnimateType.WaitAnimate, 0, string.Empty));
        }

        public override bool OnDamageAction()
        {
            SetDamage();

            if (!_isHit)
            {                
                AddAnimation(new AnimateAction(AnimateType.Effect, "Miss", string.Empty));
                AddAnimation(new AnimateAction(AnimateType.Block, 0, string.Empty));
            }
            else if (_isBlock)
            {                
                AddAnimation(new AnimateAction(AnimateType.Effect, "Block", string.Empty));
                AddAnimation(new AnimateAction(AnimateType.Block, 0, string.Empty));
            }
            else
            {
                AddAnimation(new AnimateAction(AnimateType.Effect, Skill.EffectAnim, string.Empty));

                if (_isCrit)
                {
                    AddAnimation(new AnimateAction(AnimateType.Effect, "Crit", string.Empty));
                }


                // Mass skills get a PauseHit step between the effect and the hit or die reaction.
                if (Skill.IsMass())
                    AddAnimation(new AnimateAction(AnimateType.PauseHit, 0, string.Empty));

                if (_charTarget.IsDie())
                {
                    AddAnimation(new AnimateAction(AnimateType.Die, 0, string.Empty));
                }
                else
                {
                    AddAnimation(new AnimateAction(AnimateType.Hit, 0, string.Empty));
                }
            }
            AddAnimation(new AnimateAction(AnimateType.WaitAnimate, 0, string.Empty));

            // Returns false for a miss and true whenever _isHit is set, including the Block
            // branch.
            return _isHit;
        }
    }
}
