/*
 * Deals periodic damage to the effect's target once per activation at the start of an attack, and
 * queues the matching animations. ActivateOnStartAttack skips dead targets and calls SetDamage,
 * which changes health and sets the hit and block flags. It then picks the animation sequence from
 * those flags. Subclasses override SetDamage or the multiplier hooks to add behavior on top of the
 * tick.
 */
using UnityEngine;
using App.Controller.Skills;
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class BaseDot : BaseEffect
    {
        /// <summary>
        /// Last computed tick as a health change, so damage is stored negative; zero until
        /// SetDamage runs.
        /// </summary>
        protected int _attackValue = 0;
      
        public BaseDot()
            : base()
        {
            
        }

        protected virtual void SetDamage()
        {
         
            // Rounds up before negating: an attack value of 12.3 becomes 13 and is stored as -13.
            // An attack value of 0 or less leaves a result that is not below zero.
            _attackValue = -Mathf.CeilToInt(GetAttackValue());
            _isBlock = false;            
            _isHit = false;
            // Only a strictly negative value deals damage; the same amount is added to the
            // creator's dealt total and to the target's received total.
            if (_attackValue<0)
            {
                _charTarget.ChangeHealth(_attackValue);               
                _charCreator.SetDamageValue += _attackValue;
                _charTarget.GetDamageValue += _attackValue;
                _isHit = true;
            }
            else
            {
                
                _isBlock = true;
            }        
        }

        public override void ActivateOnStartAttack()
        {

            // A target that is already dead takes no damage and gets no animations, not even the
            // final wait.
            if (_charTarget.IsDie())
            {
                return;
            }
           
            SetDamage();
            // When no damage was applied, _isHit stays false, so this Miss branch is the one
            // taken.
            if (!_isHit)
            {
               
                AddAnimation(new AnimateAction(AnimateType.Effect, "Miss", string.Empty));
            }
            else if (_isBlock)
            {
               
                AddAnimation(new AnimateAction(AnimateType.Effect, "Block", string.Empty));
            }
            else
            {
                AddAnimation(new AnimateAction(AnimateType.UpdateStatus2, 0, string.Empty));
                AddAnimation(new AnimateAction(AnimateType.Effect, Skill.EffectAnim, string.Empty));
                AddAnimation(new AnimateAction(AnimateType.DisplaySkill, Skill));

                // Checked again after the damage, since this tick may have killed the target; a
                // living target gets a Hit step with the "dot" parameter.
                if (_charTarget.IsDie())
                {
                    AddAnimation(new AnimateAction(AnimateType.Die, 0, string.Empty));
                    AddAnimation(new AnimateAction(AnimateType.WaitAnimate, 0, string.Empty));
                }
                else
                {
                    AddAnimation(new AnimateAction(AnimateType.Hit, 0, "dot"));
                }
                
                
            }
            AddAnimation(new AnimateAction(AnimateType.WaitAnimate, 0, string.Empty));
        }
    }
}
