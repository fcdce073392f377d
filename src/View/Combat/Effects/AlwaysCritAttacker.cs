/*
 * Forces a critical hit on the positive-flag query, which BaseEffect.IsCrit makes on the creator's
 * modificator, and reports Skill through the creator's AddActivateSkill.
 */
namespace App.View.Combat.Effects
{
  using App.Controller.Characters;

  public class AlwaysCritAttacker : BaseEffect
  {
    public AlwaysCritAttacker()
      : base()
    {
    }

    public override bool AlwaysCritical(BaseEffectData effect, bool positive)
    {
      if (positive)
      {
        _charCreator.AddActivateSkill(Skill);
        return true;
      }
      return false;
    }
  }
}
