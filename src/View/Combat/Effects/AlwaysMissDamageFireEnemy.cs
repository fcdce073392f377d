/*
 * Forces a miss on negative-flag queries for skills whose DamageTypes include Fire; other damage
 * types and positive queries return false.
 */
namespace App.View.Combat.Effects
{
  using App.Controller.Characters;
  using App.Controller.Skills;

  public class AlwaysMissDamageFireEnemy : BaseEffect
  {
    public AlwaysMissDamageFireEnemy()
      : base()
    {
    }

    public override bool AlwaysMiss(BaseEffectData effect, bool possitive)
    {
      if (!possitive && effect.Skill.DamageTypes.Contains(SkillData.DemageType.Fire))
      {
        _charTarget.AddActivateSkill(Skill);
        return true;
      }
      return false;
    }
  }
}
