/*
 * For negative-flag queries, IsAlwaysHit returns true and GetMultipleCrit returns Skill.StatMod1,
 * each reporting Skill through the target's AddActivateSkill.
 */
namespace App.View.Combat.Effects
{
  using App.Controller.Characters;

  public class AlwaysHitEnemy : BaseEffect
  {
    public AlwaysHitEnemy()
      : base()
    {
    }

    public override bool IsAlwaysHit(BaseEffectData effect, bool possitive)
    {
      if (!possitive)
      {
        _charTarget.AddActivateSkill(Skill);
        return true;
      }
      return false;
    }

    /// <summary>
    /// BaseAttackEffect multiplies crit damage by the ceiling of 2 × (1 + target-side value), so
    /// StatMod1 0.5 with no other bonus makes a critical hit deal 3 times the attack.
    /// </summary>
    public override float GetMultipleCrit(BaseEffectData effect, bool possitive)
    {
      if (!possitive)
      {
        _charTarget.AddActivateSkill(Skill);
        return Skill.StatMod1;
      }
      return 0.0f;
    }
  }
}
