/*
 * Restores charge during damage resolution. OnUseAction only queues an Action step that runs
 * OnCompleteActivation; OnDamageAction restores energy, then plays the effect animation and waits.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
	public class Recharge : BaseEffect
	{
		public Recharge() : base()
		{
		}

		/// <summary>
		/// StatMod1 is multiplied by 100 and truncated to an int: 0.25 restores 25, and 0.257 also
		/// restores 25.
		/// </summary>
		public virtual void RestoreEnergy()
		{
			_charTarget.RestoreCharge((int)(Skill.StatMod1 * 100));
		}

		public override void OnUseAction()
        {
            var acAction = new AnimateAction(AnimateType.Action);
            acAction.TaskAction = OnCompleteActivation;
            AddAnimation(acAction);
		}

        public override bool OnDamageAction()
        {
            RestoreEnergy();
            AddAnimation(new AnimateAction(AnimateType.Effect, Skill.EffectAnim));
			AddAnimation(new AnimateAction(AnimateType.WaitAnimate));
            return true;
        }
	}
}
