/*
 * Forces a miss on negative-flag queries and reports Skill through the target's AddActivateSkill;
 * positive queries return false.
 */
namespace App.View.Combat.Effects
{
  using App.Controller.Characters;

  public class AlwaysMissEnemy : BaseEffect
  {
    public AlwaysMissEnemy()
      : base()
    {
    }

    public override bool AlwaysMiss(BaseEffectData effect, bool possitive)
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
