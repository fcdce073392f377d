/*
 * Answers IsAlwaysHit with true for the positive-flag query and reports Skill through the
 * creator's AddActivateSkill; negative queries get false.
 */
namespace App.View.Combat.Effects
{
  using App.Controller.Characters;

  public class AlwaysHitAttacker : BaseEffect
  {
    public AlwaysHitAttacker()
      : base()
    {
    }

    public override bool IsAlwaysHit(BaseEffectData effect, bool possitive)
    {
      if (possitive)
      {
        _charCreator.AddActivateSkill(Skill);
        return true;
      }
      return false;
    }
  }
}
