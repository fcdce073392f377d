/*
 * Forces a critical hit on the negative-flag query, but only while _charTarget holds an effect
 * found under the class name Frozen; Skill is then reported through that character.
 */
namespace App.View.Combat.Effects
{
  using App.Controller.Characters;

  public class AlwaysCritFrozen : BaseEffect
  {
    public AlwaysCritFrozen()
      : base()
    {
    }

    public override bool AlwaysCritical(BaseEffectData baseEffect, bool positive)
    {
      BaseEffectData newEffect = _charTarget.EffectModificator.GetEffectByClassName("Frozen");
      if (!positive && newEffect != null)
      {
        _charTarget.AddActivateSkill(Skill);
        return true;
      }
      return false;
    }
  }
}
