/*
 * Base for skill effects. Activate binds the creator and target characters, registers lasting
 * effects on the target and then runs OnActivate. IsHit and IsCrit roll against both characters'
 * armor, research and effect modifiers. Subclasses read _charCreator and _charTarget in their
 * overrides, so Activate must run before any of them.
 */
namespace App.View.Combat.Effects
{
  using App.Controller.Characters;
  using System;
  using UnityEngine;

  public class BaseEffect : BaseEffectData
  {
    protected CharacterData _charCreator;
    protected CharacterData _charTarget;
    protected BaseEffect _initiatorEffect;

    /// <summary>
    /// BaseCharge runs this as the task of the Action animation it queues.
    /// </summary>
    public System.Action OnCompleteActivation;

    public BaseEffect()
    {
    }

    public void Init(App.Controller.Skills.SkillData skill)
    {
      base.Init(skill);
    }

    public void Activate(CharacterData creator, CharacterData target, BaseEffect initiatorEffect = null)
    {
      // The fields are set before AddEffect and OnActivate so that both see this activation's
      // characters.
      _charCreator = creator;
      _charTarget = target;
      _initiatorEffect = initiatorEffect;
      Skill.Tmpl = 20;
      if (IsLasting())
      {
        BaseEffectData newEffect = AddEffect(_charTarget);
        // When a character targets itself with a skill that shuts down on FinishStep, the stored
        // effect's duration is incremented and its Tpl is set.
        if ((creator == target) && (Skill.ShutDown.Contains(App.Controller.Skills.SkillData.ShutDownType.FinishStep)))
        {
          newEffect.IncrementDuration();
          newEffect.Tpl = 10;
        }
      }
      OnActivate();
    }

    protected virtual bool IsHit()
    {
      // Positive skills always hit without a roll.
      if (Skill.IsPossitive())
        return true;
      float armorValue = _charCreator.ArmorModificator.HitChance + _charCreator.ResearchModificator.HitChance - _charTarget.ArmorModificator.HitChanceEnemy - _charTarget.ResearchModificator.HitChanceEnemy;
      // For example, HitChanse 80, multipliers +0.1 and −0.2 and armor +5 give ceil(80 × 0.9 + 5)
      // = 77, which hits when the random 0–100 value is below 77.
      int hitChance = (int)Mathf.Ceil(HitChanse() * (1 + _charCreator.EffectModificator.GetMultipleHitChance(this, true) + _charTarget.EffectModificator.GetMultipleHitChance(this, false)) + armorValue);
      float randomValue = UnityEngine.Random.value * 100;

      // The forced hit is checked before the forced miss, so it wins when both apply.
      if (_charCreator.EffectModificator.AlwaysHit(this, true) || _charTarget.EffectModificator.AlwaysHit(this, false))
        return true;

      if (_charCreator.EffectModificator.AlwaysMiss(this, true) || _charTarget.EffectModificator.AlwaysMiss(this, false))
        return false;

      return (randomValue < hitChance);
    }

    protected bool IsCrit()
    {
      if (Skill.IsPossitive())
        return false;
      float armorValue = _charCreator.ArmorModificator.CritChance + _charCreator.ResearchModificator.CritChance;
      int critChance = (int)Mathf.Ceil(CritChanse() * (1 + _charCreator.EffectModificator.GetMultipleCritChance(this, true) + _charTarget.EffectModificator.GetMultipleCritChance(this, false)) + armorValue);
      float randomValue = UnityEngine.Random.value * 100;

      // A veto from CanBeCritical on either side beats any forced crit; unlike hit chance, the
      // target's armor does not lower the crit chance.
      if (!_charCreator.EffectModificator.CanBeCritical(this, true) || !_charTarget.EffectModificator.CanBeCritical(this, false))
        return false;

      if (_charCreator.EffectModificator.AlwaysCritical(this, true) || _charTarget.EffectModificator.AlwaysCritical(this, false))
        return true;

      return (randomValue < critChance);
    }

    BaseEffectData AddEffect(CharacterData character)
    {
      return character.EffectModificator.AddEffect(this);
    }

    public CharacterData GetCreatorCharacter()
    {
      return _charCreator;
    }
    public CharacterData GetTargetCharacter()
    {
      return _charTarget;
    }
  }
}
