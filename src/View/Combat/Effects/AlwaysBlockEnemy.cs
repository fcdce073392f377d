/*
 * Forces a block when queried with possitive false, the flag BaseAttackEffect uses for the
 * target's modificator, and reports Skill through the target's AddActivateSkill.
 */
namespace App.View.Combat.Effects
{
  using App.Controller.Characters;

  public class AlwaysBlockEnemy : BaseEffect
  {
    public AlwaysBlockEnemy()
      : base()
    {
    }

    public override bool AlwaysBlock(BaseEffectData effect, bool possitive)
    {
      if (!possitive)
      {
        _charTarget.AddActivateSkill(Skill);
        return true;
      }
      return false;
    }
  }
}
