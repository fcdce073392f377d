/*
 * Uses its skill to change the target's charge. OnUseAction queues the Action animation, which
 * runs OnCompleteActivation. OnDamageAction calls UseCharge with the skill's charge value for the
 * target's maximum charge, then queues the effect animation and a wait.
 */
namespace App.View.Combat.Effects
{
  using App.Controller.Characters;
  using App.Controller.Skills;
  using System;

  public class BaseCharge : BaseEffect
  {
    public BaseCharge() : base()
    {
    }

    void ChangeCharge()
    {
      _charTarget.UseCharge(Skill.GetChargeValue(_charTarget.GetMaxCharge()));
    }

    public override void OnUseAction()
    {
      AnimateAction action = new AnimateAction(AnimateType.Action);
      action.TaskAction = OnCompleteActivation;
      AddAnimation(action);
    }

    public override bool OnDamageAction()
    {
      ChangeCharge();
      AddAnimation(new AnimateAction(AnimateType.Effect, Skill.EffectAnim));
      AddAnimation(new AnimateAction(AnimateType.WaitAnimate));
      return true;
    }
  }
}
