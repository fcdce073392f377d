/*
 * Forces a critical hit on the negative-flag query, which BaseEffect.IsCrit makes on the target's
 * modificator, and reports Skill through the target's AddActivateSkill.
 */
namespace App.View.Combat.Effects
{
  using App.Controller.Characters;

  public class AlwaysCritEnemy : BaseEffect
  {
    public AlwaysCritEnemy()
      : base()
    {
    }

    public override bool AlwaysCritical(BaseEffectData effect, bool positive)
    {
      if (!positive)
      {
        _charTarget.AddActivateSkill(Skill);
        return true;
      }
      return false;
    }
  }
}
