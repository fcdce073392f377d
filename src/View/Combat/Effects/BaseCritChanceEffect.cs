/*
 * Adds Skill.StatMod1 to the crit-chance multiplier on positive queries; in IsCrit, CritChanse 10
 * with StatMod1 0.5 becomes ceil(10 × 1.5) = 15 before armor bonuses.
 */
namespace App.View.Combat.Effects
{
  using App.Controller.Characters;
  using App.Controller.Skills;

  public class BaseCritChanceEffect : BaseEffect
  {
    public BaseCritChanceEffect()
      : base()
    {
    }

    public override float GetMultipleCritChance(BaseEffectData effect, bool positive)
    {
      if (!positive)
        return 0;
      _charCreator.AddActivateSkill(Skill);
      return Skill.StatMod1;
    }
  }
}
