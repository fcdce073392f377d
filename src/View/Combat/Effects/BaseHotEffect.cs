/*
 * Heals the target at the start of each attack by the skill's heal value for the target's maximum
 * health, then queues the effect, skill display and wait animations.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class BaseHotEffect : BaseEffect
    {
        public BaseHotEffect()
            : base()
        {

        }

        private void Heal()
        {
            // Unlike BaseHeal, this makes no dead-target check before adding health.
            int hp = Skill.GetHealValue(_charTarget.GetMaxHealth());
            _charTarget.AddHealth(hp);
        }


        public override void ActivateOnStartAttack()
        {
            Heal();

            AddAnimation(new AnimateAction(AnimateType.Effect, Skill.EffectAnim, string.Empty));
            AddAnimation(new AnimateAction(AnimateType.DisplaySkill, Skill));
            AddAnimation(new AnimateAction(AnimateType.WaitAnimate, 0, string.Empty));


        }
    }
}
