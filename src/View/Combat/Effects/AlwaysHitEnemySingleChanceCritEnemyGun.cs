namespace App.View.Combat.Effects
{
  using App.Controller.Characters;
  using App.Controller.Skills;

  /// <summary>
  /// Against this character, OneEnemy skills always hit and Gun damage gets a higher crit chance.
  /// </summary>
  public class AlwaysHitEnemySingleChanceCritEnemyGun : BaseEffect
  {
    public AlwaysHitEnemySingleChanceCritEnemyGun()
      : base()
    {
    }

    public override bool IsAlwaysHit(BaseEffectData effect, bool possitive)
    {
      // Only skills targeting OneEnemy are forced to hit.
      if (!possitive && (effect.Skill.Target == SkillData.TargetType.OneEnemy))
      {
        _charTarget.AddActivateSkill(Skill);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Returns StatMod1 as an added crit-chance factor for Gun damage; the activation is recorded
    /// on the attacker.
    /// </summary>
    public override float GetMultipleCritChance(BaseEffectData effect, bool positive)
    {
      if (!positive && effect.Skill.DamageTypes.Contains(SkillData.DemageType.Gun))
      {
        _charCreator.AddActivateSkill(Skill);
        return Skill.StatMod1;
      }
      return 0.0f;
    }
  }
}
