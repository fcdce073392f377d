/*
 * Tracks a character's active combat effects and combines them into the answers combat code asks
 * for. Flag queries return true as soon as one effect says yes, or false as soon as one effect
 * refuses. Multiplier queries add up every effect's share and never go below -1. Adding, removing
 * and the start/finish step hooks all change one shared list. StatModData sums stat bonuses keyed
 * by the StatModTag strings.
 */
using System.Collections.Generic;
using System.Linq;

using App.Controller.Skills;
using App.View.Combat.Effects;
using UnityEngine;


namespace App.Controller.Characters
{
    /// <summary>
    /// Holds the effect list for one character and is the single place where effects are added,
    /// refreshed and removed.
    /// </summary>
    public class EffectMod
    {
        CharacterData _character;

        /// <summary>
        /// Public and not assigned by any method of this class; SetCurrentActiveEffect passes its
        /// argument to the effects instead.
        /// </summary>
        public BaseEffect CurrentActiveEffect;

        /// <summary>
        /// The field initializer already creates a list; the constructor replaces it with a new
        /// empty one.
        /// </summary>
        public EffectMod(CharacterData character)
        {
            _character = character;
            _activeEffects = new List<BaseEffectData>();
        }


        /// <summary>
        /// Returns the live list, not a copy, so changes made by the caller change this character's
        /// effects.
        /// </summary>
        public List<BaseEffectData> GetEffects()
        {
            return _activeEffects;
        }

        /// <summary>
        /// Replaces the list instead of clearing it, so a list fetched earlier from GetEffects
        /// keeps the old effects; OnDeleteAction is not called for them.
        /// </summary>
        public void SetStartCondition()
        {
            _activeEffects = new List<BaseEffectData>();
        }

        /// <summary>
        /// Stops at the first effect that reports a counter-attack; with no effects the answer is
        /// false.
        /// </summary>
        public bool IsContrAttack(BaseEffectData effect, bool positive)
        {
            foreach (var baseEffectData in _activeEffects)
            {
                if(baseEffectData.IsContrAttack(effect, positive))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Stops at the first effect that reports a stun, so effects after it are never asked and
        /// never get showEffect.
        /// </summary>
        public bool IsStun(bool showEffect = true)
        {
            foreach (var baseEffectData in _activeEffects)
            {
                if (baseEffectData.IsStun(showEffect))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Every effect must agree: the first false ends the loop, and an empty list gives true.
        /// </summary>
        public bool UseEnergy()
        {
            foreach (var baseEffectData in _activeEffects)
            {
                if (!baseEffectData.UseEnergy())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Adds each effect's share, floored at -1 with no upper bound; for example -0.6 and -0.7
        /// sum to -1.3, which becomes -1, and an empty list gives 0.
        /// </summary>
        public float GetMultipleAttack(BaseEffectData effect, bool positive)
        {
            float mult = 0;
            _activeEffects.ForEach((e) => { mult += e.GetMultipleAttack(effect, positive); });
            if (mult < -1)
                mult = -1;
            return mult;
        }

        /// <summary>
        /// Same sum and -1 floor as GetMultipleAttack, using each effect's defense share.
        /// </summary>
        public float GetMultipleDefense(BaseEffectData effect, bool positive)
        {
            float mult = 0;
            _activeEffects.ForEach((e) => { mult += e.GetMultipleDefense(effect, positive); });
            if (mult < -1)
                mult = -1;
            return mult;
        }

        /// <summary>
        /// Same sum and -1 floor as GetMultipleAttack, using each effect's crit share.
        /// </summary>
        public float GetMultipleCrit(BaseEffectData effect, bool positive)
        {
            float mult = 0;
            _activeEffects.ForEach((e) => { mult += e.GetMultipleCrit(effect, positive); });
            if (mult < -1)
                mult = -1;
            return mult;
        }

        /// <summary>
        /// Same sum and -1 floor as GetMultipleAttack, using each effect's crit-chance share.
        /// </summary>
        public float GetMultipleCritChance(BaseEffectData effect, bool positive)
        {
            float mult = 0;
            _activeEffects.ForEach((e) => { mult += e.GetMultipleCritChance(effect, positive); });
            if (mult < -1)
                mult = -1;
            return mult;
        }

        /// <summary>
        /// Same sum and -1 floor as GetMultipleAttack, using each effect's hit-chance share.
        /// </summary>
        public float GetMultipleHitChance(BaseEffectData effect, bool positive)
        {
            float mult = 0;
            _activeEffects.ForEach((e) => { mult += e.GetMultipleHitChance(effect, positive); });
            if (mult < -1)
                mult = -1;
            return mult;
        }

        /// <summary>
        /// Total extra strokes from all effects; zero when no effect adds any.
        /// </summary>
        public int CountAdditiveStep()
        {
            int count = 0;
            _activeEffects.ForEach((e) => { count += e.GetCountAdditiveStroke(); });
            return count;
        }

        /// <summary>
        /// Only an exact "attack_buff" skill type matches; other buff types stay.
        /// </summary>
        public void RemoveAttackBuf()
        {
            // Matches are gathered first and removed in a second loop, because removing from a
            // List<T> while a foreach walks it throws.
            var deleteList = new List<BaseEffectData>();
            foreach (var e in _activeEffects)
            {
                if (e.Skill.Type == "attack_buff")
                    deleteList.Add(e);
            }

            foreach (var e in deleteList)
            {
                e.OnDeleteAction();
                _activeEffects.Remove(e);
            }
            deleteList.Clear();

            // Afterwards also drops any effect that reports it has finished.
            this.UpdateActiveEffects();
        }

        /// <summary>
        /// Works like RemoveAttackBuf for any skill type: each match gets OnDeleteAction, is
        /// removed, and then finished effects are purged.
        /// </summary>
        public void RemoveEffectByType(string skillType)
        {
            var deleteList = new List<BaseEffectData>();
            foreach (var e in _activeEffects)
            {
                if (e.Skill.Type == skillType)
                    deleteList.Add(e);
            }

            foreach (var e in deleteList)
            {
                e.OnDeleteAction();
                _activeEffects.Remove(e);
            }

            deleteList.Clear();

            this.UpdateActiveEffects();
        }

        /// <summary>
        /// Removes every effect whose IsFinish is true, calling OnDeleteAction before each removal;
        /// the step hooks below call it once their loop is done.
        /// </summary>
        public void UpdateActiveEffects()
        {
            var deleteList = new List<BaseEffectData>();
            foreach (var e in _activeEffects)
            {
                if (e.IsFinish())
                    deleteList.Add(e);
            }
            foreach (var e in deleteList)
            {
                e.OnDeleteAction();
                _activeEffects.Remove(e);
            }
			deleteList.Clear();
        }

        /// <summary>
        /// Drops effects whose skill ends on a hit; unlike the type-based removals it does not
        /// purge finished effects afterwards.
        /// </summary>
        public void RemoveOnHitSkills()
        {
            var deleteList = new List<BaseEffectData>();
            foreach (var e in _activeEffects)
            {
                if (e.Skill.ShutDown.Contains(SkillData.ShutDownType.Hit))
			        deleteList.Add(e);
            }
            foreach (var e in deleteList)
            {
                e.OnDeleteAction();
			    _activeEffects.Remove(e);                
            }
			deleteList.Clear();
        }

        /// <summary>
        /// OnDeleteAction runs even when the effect is not in this list.
        /// </summary>
        public void RemoveEffect(BaseEffectData effect)
        {
            effect.OnDeleteAction();
            _activeEffects.Remove(effect);
        }

        /// <summary>
        /// Adds an effect without OnAddAction and without resetting its duration; if an equal
        /// effect is already present, nothing changes.
        /// </summary>
        public void MoveEffect(BaseEffectData other)
        {
            foreach (var e in _activeEffects)
            {
                if (e.Equals(other))
                    return;
            }
            _activeEffects.Add(other);
            return;

        }

        /// <summary>
        /// When an equal effect is present, that one has its duration reset and is returned, and
        /// the argument is dropped without OnAddAction; callers should keep the returned instance.
        /// </summary>
        public BaseEffectData AddEffect(BaseEffectData other)
        {
            foreach (var e in _activeEffects)
            {
                if (e.Equals(other))
                {
                    e.SetMaxDuration();
                    return e;
                }
            }

            other.OnAddAction();
            _activeEffects.Add(other);
            return other;
        }

        /// <summary>
        /// One SkillData per effect, in list order; duplicates are kept.
        /// </summary>
        public List<SkillData> GetActiveEffectsAsSkills()
        {
            var list = new List<SkillData>();
            foreach (var e in _activeEffects)
            {
                list.Add(e.Skill);
            }
            return list;
        }

        /// <summary>
        /// For each effect: runs its start hook, then lowers its duration only if its skill ends on
        /// StartStep and is not passive, then collects its animations. Removing finished effects
        /// waits until after the loop, so the list is not changed while ForEach walks it.
        /// </summary>
        public List<AnimateAction> ActivateOnStartAttack()
        {
            var animations = new List<AnimateAction>();
            _activeEffects.ForEach((e) =>
            {
                e.ActivateOnStartAttack();
                if (e.Skill.ShutDown.Contains(SkillData.ShutDownType.StartStep) && !e.Skill.IsPassive())
                {
                    e.DecrementDuration();
                }
                animations.AddRange(e.GetAnimations());
            });
            UpdateActiveEffects();
            return animations;
        }

        /// <summary>
        /// Same as ActivateOnStartAttack, but uses the finish hook and the FinishStep shutdown
        /// type.
        /// </summary>
        public List<AnimateAction> ActivateOnFinishAttack()
        {
            var animations = new List<AnimateAction>();
            _activeEffects.ForEach((e) =>
            {
                e.ActivateOnFinishAttack();
                if (e.Skill.ShutDown.Contains(SkillData.ShutDownType.FinishStep) && !e.Skill.IsPassive())
                {
                    e.DecrementDuration();
                }
                animations.AddRange(e.GetAnimations());
            });
            UpdateActiveEffects();
            return animations;
        }

        public void CleanEffectAnimations()
        {
            _activeEffects.ForEach(e => e.CleanAnimation());
        }

        /// <summary>
        /// Returns the first effect whose skill Class matches, or null when none does.
        /// </summary>
        public BaseEffectData GetEffectByClassName(string name)
        {
            foreach (var e in _activeEffects)
            {
                if (e.Skill.Class == name)
                    return e;
            }
            return null;
        }

        public bool IsIgnoreDefense(BaseEffectData ef)
        {
            foreach (var e in _activeEffects)
            {
                if (e.IsIgnoreDefense(ef))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The first effect that forbids a critical hit makes this false; an empty list allows it.
        /// </summary>
        public bool CanBeCritical(BaseEffectData baseEffect, bool possitive)
        {
            foreach (var e in _activeEffects)
            {
                if (!e.CanBeCritical(baseEffect, possitive))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True as soon as one effect forces a critical hit.
        /// </summary>
        public bool AlwaysCritical(BaseEffectData baseEffect, bool possitive)
        {
            foreach (var e in _activeEffects)
            {
                if (e.AlwaysCritical(baseEffect, possitive))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True as soon as one effect forces a block.
        /// </summary>
        public bool AlwaysBlock(BaseEffectData baseEffect, bool possitive)
        {
            foreach (var e in _activeEffects)
            {
                if (e.AlwaysBlock(baseEffect, possitive))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Tells every effect, none skipped, that an activation has completed.
        /// </summary>
        public void OnCompleteActivationEffect(BaseEffectData baseEffect, bool possitive)
        {
            foreach (var e in _activeEffects)
            {
                e.OnCompleteActivationEffect(baseEffect, possitive);
            }
        }

        /// <summary>
        /// Distinct blocked damage types in the order they are first seen; effects reporting None
        /// add nothing.
        /// </summary>
        public List<SkillData.DemageType> GetBlockedSkillTypes()
        {
            var skillTypes = new List<SkillData.DemageType>();
            foreach (var e in _activeEffects)
            {
                var type = e.GetBlockedType();
                if (type != SkillData.DemageType.None && !skillTypes.Contains(type))
                    skillTypes.Add(type);
            }

            return skillTypes;
        }

        /// <summary>
        /// True as soon as one effect forces a hit.
        /// </summary>
        public bool AlwaysHit(BaseEffectData baseEffect, bool possitive)
        {
            foreach (var e in _activeEffects)
            {
                if (e.IsAlwaysHit(baseEffect, possitive))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True as soon as one effect forces a miss.
        /// </summary>
        public bool AlwaysMiss(BaseEffectData baseEffect, bool possitive)
        {
            foreach (var e in _activeEffects)
            {
                if (e.AlwaysMiss(baseEffect, possitive))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The first effect that refuses a buff makes this false; an empty list allows it.
        /// </summary>
        public bool CanBuff(BaseEffectData baseEffect, bool possitive)
        {
            foreach (var e in _activeEffects)
            {
                if (!e.CanBuff(baseEffect, possitive))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the sum of all effects' payback counts as a float, not a yes/no answer; zero
        /// means no payback.
        /// </summary>
        public float IsPayBack(BaseEffectData baseEffect)
        {
            float count = 0;
            _activeEffects.ForEach((e) =>
            {
                count += e.CountPayBack(baseEffect);
            });
            return count;
        }

        public bool IsAttackAlly()
        {
            return _activeEffects.Any(effect => effect.AttackAlly());
        }

        public bool IsAutoAttack()
        {
            return _activeEffects.Any(effect => effect.AlwaysAutoAttack());
        }

        /// <summary>
        /// Only an exact "buff" type counts, so "attack_buff" effects do not make this true.
        /// </summary>
        public bool HasBuff()
        {
            foreach (var e in _activeEffects)
            {
                if (e.Skill.Type == "buff")
                    return true;
            }

            return false;
        }

        /// <summary>
        /// One EffectAnim string per effect that has a non-empty one; duplicates are kept.
        /// </summary>
        public List<string> ActiveStatusEffects()
        {
            var list = new List<string>();
            foreach (var e in _activeEffects)
            {
                if (e.Skill.EffectAnim != string.Empty)
                    list.Add(e.Skill.EffectAnim);
            }

            return list;
        }

        /// <summary>
        /// Only an exact "debuff" skill type counts.
        /// </summary>
        public bool HasDebuff()
        {
            foreach (var e in _activeEffects)
            {
                if (e.Skill.Type == "debuff")
                    return true;
            }

            return false;
        }

        public bool IgnoreDefenseBuff(bool positive)
        {
            foreach (var e in _activeEffects)
            {
                if (e.IgnoreDefenseBuff(positive))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Hands the effect to every active effect; the CurrentActiveEffect field is left
        /// unchanged.
        /// </summary>
        public void SetCurrentActiveEffect(BaseEffect activeEffect)
        {
            foreach (var e in _activeEffects)
            {
                e.SetCurrentActiveEffect(activeEffect);
            }
        }

        public bool IsMarkTarget(BaseEffectData effect)
        {
            foreach (var e in _activeEffects)
            {
                if (e.IsMarkTarget(effect))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first divider more than 0.01 away from 1; for dividers 1.0, 1.005 and 2.0 it
        /// returns 2.0. With none it returns 0, not 1, so callers must read 0 as "no divider".
        /// </summary>
        public float GetDivideDamage(BaseEffect effect, bool positive)
        {
            foreach (var e in _activeEffects)
            {
                var div = e.GetDividerAttack(effect, positive);
                if(System.Math.Abs(div - 1) > 0.01f)
                    return div;
            }
            return 0;
        }

        /// <summary>
        /// Every effect must agree; the first false ends the loop and an empty list gives true.
        /// </summary>
        public bool IsUseStep()
        {
            foreach (var e in _activeEffects)
            {
                if(!e.IsUseStep())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Writes one Unity log line per effect with its skill Title and Class.
        /// </summary>
        public void TraceActiveEffects(string prefix)
        {
            foreach (var e in _activeEffects)
            {
                UnityEngine.Debug.Log(prefix + " active ef: " + e.Skill.Title + " " + e.Skill.Class);
            }
        }

        /// <summary>
        /// The shared list that every method above reads or changes.
        /// </summary>
        List<BaseEffectData> _activeEffects = new List<BaseEffectData>();
    }

    /// <summary>
    /// Stat bonus totals, each starting at 0 and raised through Add.
    /// </summary>
    public class StatModData
    {
        public float Damage;
        public float Defense;
        public float Stamina;
        public float Heal;
        public float CritChance;
        public float HitChance;
        public float HitChanceEnemy;

        /// <summary>
        /// Extra damage for each damage type, filled only by tags of the form
        /// "attack_&lt;type&gt;".
        /// </summary>
        public Dictionary<SkillData.DemageType, float> DamageByTypes = new Dictionary<SkillData.DemageType, float>();

        public StatModData()
        {
        }

        /// <summary>
        /// Returns 0 for a type that was never added.
        /// </summary>
        public float GetDamage(SkillData.DemageType type)
        {
            if (DamageByTypes.ContainsKey(type))
                return DamageByTypes[type];
            return 0;
        }

        /// <summary>
        /// Copies each stat field and puts the entries into a new dictionary, so changes to the
        /// clone's per-type damage do not reach this instance.
        /// </summary>
        public StatModData Clone()
		{
			StatModData s = new StatModData();
			s.Damage = Damage;
			s.Defense = Defense;
			s.Stamina = Stamina;
			s.Heal = Heal;
			s.CritChance = CritChance;
			s.HitChance = HitChance;
			s.HitChanceEnemy = HitChanceEnemy;
			
			foreach (var pair in DamageByTypes)
			{
				s.DamageByTypes.Add(pair.Key, pair.Value);
			}
			
			return s;
		}

		/// <summary>
		/// Tags must match exactly; a tag that matches no constant is handled by the final branch.
		/// </summary>
		public void Add(string tag, float value)
		{
			if (tag == StatModTag.Damage)
				Damage += value;
			else 
			if (tag == StatModTag.Defense)
				Defense += value;
			else
            if (tag == StatModTag.Stamina)
            Stamina += value;
			else
			if (tag == StatModTag.Heal)
				Heal += value;
            else
			if (tag == StatModTag.CritChance)
				CritChance += value;
			else
			if (tag == StatModTag.HitChance)
				HitChance += value;
            else
            if (tag == StatModTag.HitChanceEnemy)
                HitChanceEnemy += value;
			else
			{
				// Splitting on '_' must give exactly two parts with "attack" first, so "attack_x"
				// passes "x" on, while a tag with more underscores is ignored.
				string[] words = tag.Split('_');
				if (words.Length == 2 && words[0] == StatModTag.Damage)
					AddDamageByType(words[1], value);
			}
		}

		/// <summary>
		/// Names that SkillData.GetDamageType maps to None are ignored; otherwise the value is
		/// added to that type's running total.
		/// </summary>
		public void AddDamageByType(string str, float value)
		{
			SkillData.DemageType type = SkillData.GetDamageType(str);
			if (type != SkillData.DemageType.None)
			{
				if (DamageByTypes.ContainsKey(type))
				{
					DamageByTypes[type] += value;
				}
				else
				{
					DamageByTypes[type] = value;
				}
			}
		}

        /// <summary>
        /// Adds the bonus of each listed type that has one; a type listed twice is counted twice,
        /// and an empty list gives 0.
        /// </summary>
        public float GetTypeDamage(List<SkillData.DemageType> damageTypes)
        {
            float res = 0;
            foreach (var t in damageTypes)
            {
                if (this.DamageByTypes.ContainsKey(t))
                    res += DamageByTypes[t];
            }
            return res;
        }
    }

    /// <summary>
    /// Stat tag strings that Add compares incoming tags against.
    /// </summary>
    public class StatModTag
	{
		public const string Damage = "attack";
		public const string Defense = "def";
		public const string Stamina = "hp";
		public const string Heal = "heal";
		public const string CritChance = "crit_chance";
		public const string HitChance = "hit_chance";
        public const string HitChanceEnemy = "hit_chance_enemy";
	}
}
