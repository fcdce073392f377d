/*
 * Forces a block when queried with possitive true, the flag BaseAttackEffect uses for the
 * creator's modificator, and reports Skill through the target's AddActivateSkill.
 */
namespace App.View.Combat.Effects
{
  using App.Controller.Characters;

  public class AlwaysBlockAttacker : BaseEffect
  {
    public AlwaysBlockAttacker()
      : base()
    {
    }

    public override bool AlwaysBlock(BaseEffectData effect, bool possitive)
    {
      if (possitive)
      {
        _charTarget.AddActivateSkill(Skill);
        return true;
      }
      return false;
    }
  }
}
