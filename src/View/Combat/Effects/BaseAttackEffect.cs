/*
 * Computes and applies one attack's damage. SetDamage rolls hit and crit, then scales the attack
 * and the target's defence by both characters' effect modifiers. The result is applied as a
 * negative health change, part of which may be split back onto the creator or paid back to it. The
 * outcome is left in _attackValue, _damageValue, _isKill and _isBlock.
 */
namespace App.View.Combat.Effects
{
  using App.Controller.Characters;
  using App.Controller.Skills;
  using UnityEngine;
  public class BaseAttackEffect : BaseEffect
  {
    protected int _attackValue;

    public BaseAttackEffect()
      : base()
    {
    }

    /// <summary>
    /// Zero unless the effect comes from a skill generator and has a skill; being virtual,
    /// subclasses can supply other attack values.
    /// </summary>
    protected virtual int GetAttack()
    {
      int result = 0;
      if (Generator == BaseEffectData.GeneratorType.Skill && Skill != null)
        result = Skill.GetDamage();
      return result;
    }

    protected virtual void SetDamage()
    {
      _isCrit = IsCrit();
      _isHit = IsHit();
      // Holds whether the target was alive before the hit; combined with IsDie after the damage,
      // it marks a kill only when this hit caused the death.
      bool isTargetDie = !_charTarget.IsDie();
      if (_isHit)
      {

        float creatorMultipleAttack = (float)_charCreator.EffectModificator.GetMultipleAttack(this, true);
        float targetMultipleAttack = (float)_charTarget.EffectModificator.GetMultipleAttack(this, false);
        // The two attack multipliers compound: +0.2 and +0.1 give 1.2 × 1.1 = 1.32.
        float modAttack = (1.0f + creatorMultipleAttack) * (1.0f + targetMultipleAttack);

        float creatorMulitpleDefence = _charCreator.EffectModificator.GetMultipleDefense(this, true);
        float targetMultipleDefence = _charTarget.EffectModificator.GetMultipleDefense(this, false);

        if (_charCreator.EffectModificator.IgnoreDefenseBuff(true))
          creatorMulitpleDefence = 0;
        if (_charTarget.EffectModificator.IgnoreDefenseBuff(false))
          targetMultipleDefence = 0;

        // Defence multipliers add instead: 0.2 and 0.1 give 1.3, and either side can zero its own
        // term through IgnoreDefenseBuff.
        float modDefence = 1.0f + creatorMulitpleDefence + targetMultipleDefence;

        bool isIgnoreDefence = _charCreator.EffectModificator.IsIgnoreDefense(this);
        int attackValue = GetAttack();
        int defenceValue = isIgnoreDefence ? 0 : _charTarget.GetDefense();

        // The crit factor is rounded up to a whole number before multiplying, so with creator
        // bonus 0.25 and target bonus 0 the attack is tripled (2.5 rounds up to 3).
        if (_isCrit)
          attackValue *= (int)Mathf.Ceil(2 * (1 + _charCreator.EffectModificator.GetMultipleCrit(this, true)) * (1 + _charTarget.EffectModificator.GetMultipleCrit(this, false)));

        if (Skill.IsItemCreate())
          modDefence = 0;

        // Damage is stored as a negative number: attack 100 at 1.32 against defence 30 at 1.3
        // gives ceil(132 − 39) = 93, so _attackValue is −93; zero or positive means the defence
        // absorbed the hit.
        _attackValue = -(int)Mathf.Ceil(attackValue * modAttack - defenceValue * modDefence);

        bool attackerAlwaysBlock = _charCreator.EffectModificator.AlwaysBlock(this, true);
        bool targetAlwaysBlock = _charTarget.EffectModificator.AlwaysBlock(this, false);
        // A forced block from either side zeroes the attack, which the branch below reports as a
        // block.
        if (targetAlwaysBlock || attackerAlwaysBlock)
          _attackValue = 0;
        _damageValue = _attackValue;
        if (_attackValue < 0)
        {
          _damageValue = _attackValue;
          int splashValue = 0;
          int value = _attackValue;
          float divideDamage = 0.0f;
          float creatorDivide = _charCreator.EffectModificator.GetDivideDamage(this, true);
          float targetDivide = _charTarget.EffectModificator.GetDivideDamage(this, false);
          // A divide factor of exactly 1 counts as none, and when both sides differ from 1 the
          // target's factor wins. With −93 and a factor 0.3, the splash is (int)(−27.9) = −27,
          // charged to the creator's health, and the target loses the remaining −66.
          if (System.Math.Abs(creatorDivide - 1.0f) > 0.001)
            divideDamage = creatorDivide;
          if (System.Math.Abs(targetDivide - 1.0f) > 0.001)
            divideDamage = targetDivide;
          if (System.Math.Abs(divideDamage) > 0.001f)
          {
            splashValue = (int)((float)(_attackValue) * divideDamage);
            value = _attackValue - splashValue;
            _damageValue = value;
            if (splashValue < 0)
            {
              _charTarget.SetDamageValue += splashValue;
              _charTarget.GetDamageValue += splashValue;
              _charCreator.ChangeHealth(splashValue);
            }
          }
          _charCreator.SetDamageValue += value;

          _charTarget.GetDamageValue += value;
          _charTarget.ChangeHealth(value);

          // Payback returns a share of the damage to the creator: −66 with factor 0.5 gives −33,
          // and because ceil rounds toward zero, −32.5 would become −32.
          int payBackDamage = (int)Mathf.Ceil(value * _charTarget.EffectModificator.IsPayBack(this));
          if (payBackDamage < 0)
          {
            _charTarget.SetDamageValue += payBackDamage;
            _charCreator.GetDamageValue += payBackDamage;
            _charCreator.ChangeHealth(payBackDamage);
          }

          _isKill = isTargetDie && _charTarget.IsDie();
          _isBlock = false;
        }
        else
        {
          _isBlock = true;
        }
      }
    }
  }
}
