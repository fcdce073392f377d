/*
 * Data types for combat effects and their playback. AnimateAction describes one visual step: a
 * type plus a number, an effect name or a skill. BaseEffectData is the base for an effect produced
 * by a skill or an item. Init records the source, and for skills it loads the duration. Its
 * virtual hooks return neutral defaults that subclasses override to change attack, defense, crit,
 * hit, stun and targeting. Remaining duration counts down through DecrementDuration, and IsFinish
 * reports the end except for passive skills.
 */
using UnityEngine;
using System.Collections.Generic;
using App.Controller.Items;
using App.Controller.Skills;
using App.View.Combat.Effects;

namespace App.Controller.Characters
{
	/// <summary>
	/// Each constructor fills a different field: the numeric Value, the EffectAnim name, or Skill.
	/// The others keep their defaults.
	/// </summary>
	public class AnimateAction
	{
        /// <summary>
        /// Names used as EffectAnim; note EffectFire stores the string "Burn".
        /// </summary>
        public const string EffectBlock     = "Block";
        public const string EffectMiss      = "Miss";
        public const string EffectCrit      = "Crit";
        public const string EffectHeal      = "Heal";
        public const string EffectEnergy    = "Energy";
        public const string EffectShield    = "Shield";
        public const string EffectFire      = "Burn";
        public const string EffectExplosion = "Explosion";

		public AnimateType      Type;
        public bool             IsEnemy;

        public string           EffectAnim = string.Empty;

        public int              Value = 0;
        public bool             IsCrit;
        public bool             IsBlock;
        public int              ChangeLive;
        public int              HitAnimation;
        public int              Id;

        public bool             IsDie = false;

        public System.Action    TaskAction;

        public string           DebugString = string.Empty;

        public SkillData        Skill;

        public AnimateAction(AnimateType type, int value = 0, string debugText = "")
        {
            Type = type;
            Value = value;
            DebugString = debugText;
        }

        public AnimateAction(AnimateType type, string value, string debugText = "")
        {
            Type = type;
            EffectAnim = value;
            DebugString = debugText;
        }

        public AnimateAction(AnimateType type, SkillData skill)
        {
            Type = type;
            Skill = skill;
        }
	}

    public class BaseEffectData
    {
        public enum GeneratorType
        {
            Undefined,
            Item,
            Aura,
            Skill,
        }

        /// <summary>
        /// Stays Undefined until an Init call receives a non-null source; Equals treats Undefined
        /// as never equal.
        /// </summary>
        public GeneratorType    Generator;
        public SkillData        Skill;
        public ItemData         Item;

        /// <summary>
        /// Set only by Init with a non-null skill or item; GetAttackValue returns 0 while it is
        /// false.
        /// </summary>
        public bool             _isInit         = false;

        public int              Duration        = 0;
        /// <summary>
        /// Remaining duration; Duration is the maximum copied in by SetMaxDuration.
        /// </summary>
        private int             _currDuration   = 0;

        protected int           _damageValue    = 0;

        protected bool          _isCrit         = false;
        protected bool          _isHit          = false;
        protected bool          _isBlock        = false;
        protected bool          _isKill         = false;

        /// <summary>
        /// IsStun and GetCountAdditiveStroke return these by default; subclasses override the
        /// methods for other values.
        /// </summary>
        protected readonly bool _isStun;

        protected readonly int  _countAdditiveStroke;

        protected bool          _isFinished     = false;

        public int              Tpl = 0;
        public int NumberFighterBuff = 0;

        private System.Collections.Generic.List<AnimateAction> _animations = new System.Collections.Generic.List<AnimateAction>();

        protected BaseEffect    _activeEffect   = null;

        public BaseEffectData()
        {

        }


        //-- Action

        public void Init(SkillData skill)
        {
            Skill = skill;

            if(Skill == null)
                return;

            Duration = Skill.Duration;
            _isInit = true;

            Generator = GeneratorType.Skill;

            Start();
        }

        /// <summary>
        /// Unlike the skill overload, this sets neither Duration nor the remaining duration, so
        /// both stay at 0.
        /// </summary>
        public void Init(ItemData item)
        {
            Item = item;

            if(Item == null)
                return;

            Generator = GeneratorType.Item;

            _isInit = true;
        }

        public bool IsInit()
        {
            return _isInit;
        }

        public void Start()
        {
            SetMaxDuration();
        }

        /// <summary>
        /// Only skill effects can last. A passive skill always lasts and an action-type skill never
        /// does. Any other skill lasts while Duration is above 0, and type "attack_buff" lasts even
        /// with Duration 0.
        /// </summary>
        public bool IsLasting()
        {
            if(Generator == GeneratorType.Skill)
            {
                if(Skill.Type == "passive")
                    return true;

                if(Skill.IsActionType())
                    return false;

                return  Duration > 0 || Skill.Type == "attack_buff";
            }
            return false;
        }

        /// <summary>
        /// Only an initialised skill effect contributes damage, taken from Skill.GetDamage; items
        /// return 0.
        /// </summary>
        public int GetAttackValue()
        {
            if(_isInit == false)
                return 0;

            if(Generator == GeneratorType.Skill)
            {
                return Skill.GetDamage();
            }

            return 0;
        }

        public int HitChanse()
        {
            if(Generator == GeneratorType.Skill)
            {
                return Skill.HitChance;
            }
            else
            {
                if(Generator == GeneratorType.Item)
                {
                    return 0;
                }
            }
            return 0;
        }

        public int CritChanse()
        {
            if(Generator == GeneratorType.Skill)
            {
                return Skill.CritChanse;
            }
            else
            {
                if(Generator == GeneratorType.Item)
                {
                    return 0;
                }
            }

            return 0;
        }

        /// <summary>
        /// Two effects match when they share a generator and their skill or item Tid is equal. This
        /// is an overload, not an override of object.Equals, so List.Contains and dictionaries do
        /// not use it.
        /// </summary>
        public bool Equals(BaseEffectData other)
        {
            if(Generator == GeneratorType.Undefined || Generator != other.Generator)
                return false;

            if(Generator == GeneratorType.Skill)
            {
                return Skill.Tid == other.Skill.Tid;
            }

            if(Generator == GeneratorType.Item)
            {
                return Item.Tid == other.Item.Tid;
            }
            return false;
        }


        /// <summary>
        /// Defaults: multipliers return 0, most flags return false, and UseEnergy, IsUseStep,
        /// CanBeCritical, OnDamageAction, CanBuff and CanAddEffect return true.
        /// </summary>
        public virtual float GetMultipleAttack(BaseEffectData effect, bool positive) { return 0; }
        public virtual float GetMultipleDefense(BaseEffectData effect, bool positive) { return 0; }

        public virtual float GetMultipleCrit(BaseEffectData effect, bool positive) { return 0; }
        public virtual float GetMultipleCritChance(BaseEffectData effect, bool positive) { return 0; }
        public virtual float GetMultipleHitChance(BaseEffectData effect, bool positive) { return 0; }

        public virtual float GetDividerAttack(BaseEffect effect, bool positive) { return 0; }

        public virtual bool IsContrAttack(BaseEffectData effect, bool positive) { return false; }

        public virtual bool IsStun(bool showEffect) { return _isStun; }

        public virtual bool IsMarkTarget(BaseEffectData effect) { return false; }

        public virtual bool UseEnergy() { return true;}

        public virtual int GetCountAdditiveStroke() { return _countAdditiveStroke; }

        public virtual bool IsUseStep() { return true; }

        public virtual bool IsIgnoreDefense(BaseEffectData ef) {return false;}

        public virtual bool CanBeCritical(BaseEffectData baseEffect, bool positive) { return true; }

        public virtual bool AlwaysCritical(BaseEffectData baseEffect, bool positive) { return false; }

        public virtual bool AlwaysBlock(BaseEffectData baseEffect, bool positive) {return false;}
        public virtual SkillData.DemageType GetBlockedType() { return SkillData.DemageType.None; }

        public virtual bool IsAlwaysHit(BaseEffectData baseEffect, bool possitive) { return false;}
        public virtual bool AlwaysMiss(BaseEffectData baseEffect, bool possitive) { return false;}

        public virtual float CountPayBack(BaseEffectData baseEffect) { return 0f; }


        public virtual void OnDeleteAction() {}
        public virtual void OnActivate()  {}

        public virtual void OnUseAction() {}

        public virtual void OnAddAction() {}

        public virtual bool OnDamageAction() {return true;}

        public virtual void OnSetPassiveAction() {}

        public virtual void ActivateOnStartAttack() {}
        public virtual void ActivateOnFinishAttack() {}

        public virtual bool AttackAlly() { return false; }

        public virtual bool AlwaysAutoAttack() { return false; }

        public virtual bool CanBuff(BaseEffectData effect, bool positive) {return true;}

        public virtual bool IgnoreDefenseBuff(bool positive) { return false; }

        public virtual bool CanAddEffect(CharacterData creator, CharacterData target, bool isAlly, bool self)
        {
            return true;
        }

        public virtual int GetRandomTarget() {return 0;}

        public virtual void OnCompleteActivationEffect(BaseEffectData effect, bool positive) {}

        /// <summary>
        /// Replaces the list rather than clearing it, so a list obtained earlier from GetAnimations
        /// keeps its old entries.
        /// </summary>
        public void CleanAnimation()
        {
            _animations = new System.Collections.Generic.List<AnimateAction>();
        }

        protected void AddAnimation(AnimateAction animate)
        {
            _animations.Add(animate);
        }

        /// <summary>
        /// Returns the live list, so changes the caller makes are seen by this effect.
        /// </summary>
        public System.Collections.Generic.List<AnimateAction> GetAnimations()
        {
            return _animations;
        }

        /// <summary>
        /// When the skill's ShutDown includes Activate, each activation uses one unit of duration;
        /// with Duration 3 the effect finishes on the third activation.
        /// </summary>
        protected void SetActivate()
        {
            if(Skill != null && Skill.ShutDown.Contains(SkillData.ShutDownType.Activate))
            {
                DecrementDuration();
            }
        }

        /// <summary>
        /// Finished when the remaining count is 0 or less or _isFinished is set, but a passive
        /// skill never finishes. Example: Duration 2 and two decrements leave 0, so this returns
        /// true.
        /// </summary>
        public bool IsFinish()
        {
            return (_currDuration <= 0 || _isFinished) && !Skill.IsPassive();
        }

        public void DecrementDuration()
        {
            --_currDuration;
        }

        public void IncrementDuration()
        {
            ++_currDuration;
        }

        public int GetDuration()
        {
            return _currDuration;
        }

        public int SetMaxDuration()
        {
            _currDuration = Duration;
            return _currDuration;
        }

        public bool IsCritStatus()
        {
            return _isCrit;
        }

        public bool IsKillStatus()
        {
            return _isKill;
        }

        public int GetDamageValue()
        {
            return _damageValue;
        }

        public void SetCurrentActiveEffect(BaseEffect activeEffect)
        {
            _activeEffect = activeEffect;
        }
    }    
}
