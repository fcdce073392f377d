/*
 * Holds one character card's state and derives its combat numbers from it. Attack, Defense and
 * Stamina scale the stored base values by Rank. GetMaxHealth, GetDamage and GetDefense then scale
 * them by Level and add the armor and research modifiers. Energy regenerates on read: Unity time
 * elapsed since AddServerTime is turned into energy and into a server-clock estimate that also
 * drives the upgrade and recharge countdowns. SetSkills turns the per-Tid level lists into Skills
 * and EnabledSkills, which the skill queries filter and sort by CombatNum, and armor slots are
 * compared against ArmorBackUp or InstallArmor to tell which pieces changed.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using App.Controller.Currency;
using App.Controller.Items;
using App.Controller.Skills;
using App.Core.DisplayManager;
using App.Core.ImageManager;
using UnityEngine;

#endregion

namespace App.Controller.Characters
{
    public class CharacterData
    {
		public string Uid                                                                      = string.Empty;
		public SecretInt Tid                                                                   = new SecretInt(0);
		public int Id;
        public int SetId;
        public string Name                                                                     = string.Empty;
        public string Description                                                              = string.Empty;
        public string Animation                                                                = string.Empty;
		/// <summary>
		/// Starts at 1; GetMaxHealth, GetDamage and GetDefense multiply by 1 + Level/10, so level 5
		/// gives a factor of 1.5.
		/// </summary>
		public SecretInt Level                                                                 = new SecretInt(1);
        public SecretInt Exp                                                                   = new SecretInt(0);
        public SecretInt Charge                                                                = new SecretInt(0);
        public SecretInt AttackBase                                                            = new SecretInt(0);
        public SecretInt DefenseBase                                                           = new SecretInt(0);
        public SecretInt StaminaBase                                                           = new SecretInt(0);
        /// <summary>
        /// Stored energy; GetEnergy and GetEnergyFloat add time-based regeneration on top of it
        /// without writing it back, while AddEnergy and UseEnergy change it directly.
        /// </summary>
        public SecretInt Energy                                                                = new SecretInt(0);
        /// <summary>
        /// Cap used by AddEnergy, GetEnergy, GetEnergyFloat and IsCharged; GetMaxEnergy returns its
        /// own literal 100 and does not read this field.
        /// </summary>
        public readonly SecretInt MaxEnergy                                                    = new SecretInt(100);
        public int CardFace;
        public float ScaleRatio                                                                = 1;
        public int Weapon1;
        public int Weapon2;
        public int Weapon3;
        public SecretInt SkillPoints                                                           = new SecretInt(0);
        /// <summary>
        /// StartLevelExp and EndLevelExp bound the current level's band for GetExpPercent; when
        /// both are zero the percentage is 0.
        /// </summary>
        public int StartPrevLevelExp;
        public int StartLevelExp;
        public int EndLevelExp;
		
        /// <summary>
        /// Keyed by skill Tid, as GetNextLevelSkill looks entries up by skill.Tid; each list holds
        /// that skill's level variants.
        /// </summary>
        public Dictionary<int, List<SkillData>> AllSkills                                      = new Dictionary<int, List<SkillData>>();
        /// <summary>
        /// Holds one entry per AllSkills key, chosen by SetSkills.
        /// </summary>
        public List<SkillData> Skills                                                          = new List<SkillData>();
        /// <summary>
        /// Rebuilt by UpdateEnabledInCombatSkill from the open entries of Skills.
        /// </summary>
        public List<SkillData> EnabledSkills                                                   = new List<SkillData>();
        /// <summary>
        /// Filled without duplicates by AddActivateSkill and emptied by CleanActivatedSkills.
        /// </summary>
        public List<SkillData> ActivatedSkills                                                 = new List<SkillData>();
        public List<ItemData> Armor                                                            = new List<ItemData>();
        public List<ItemData> InstallArmor                                                     = new List<ItemData>();
        /// <summary>
        /// Snapshot made by BackUpArmor; IsInstallArmor indexes it with the same slot number as
        /// Armor.
        /// </summary>
        public List<ItemData> ArmorBackUp                                                      = new List<ItemData>();
		
        public Dictionary<string, object> OpenSkills                                           = new Dictionary<string, object>();
		
        public SecretInt Health                                                                = new SecretInt(0);
        public CombatMod Modificator                                                           = new CombatMod();
        public bool IsPack;
        public int PackNum;
        public int LastUpdateEnergy;
        public int UpgradeCompleteTime;
        public int RechargeCompleteTime;
        /// <summary>
        /// ServerTime and AddServerTime combine in GetServerTime; AddServerTime alone also marks
        /// the start of the energy regeneration window.
        /// </summary>
        public int ServerTime;
        public int AddServerTime;
        public EffectMod EffectModificator;
        public int SortNum;
		
        /// <summary>
        /// Each step above 1 adds 10% to Attack, Defense and Stamina; UseFuse caps it at 5.
        /// </summary>
        public int Rank;
        public int GetDamageValue;
        public int SetDamageValue;
		
        public GradeTypes Grade;
        public CurrencyData GoldCurrency                                                       = new CurrencyData(1, 0);
        public CurrencyData DonateCurrency                                                     = new CurrencyData(2, 0);
        public CharTeamData CharTeam;
        public CharTeamData EnemyTeam;
        public bool InUser;
        public bool IsAllyNpc;
        /// <summary>
        /// Starts at -1 and grows by AddMoxie on each NextMoxie call, so the first call gives 11.
        /// </summary>
        public int CurrentMoxie                                                                = -1;
        public int AddMoxie                                                                    = 12;
        public int CardCount                                                                   = 0;

#region constructor
        /// <summary>
        /// Override for GetMaxHealth; any value of 0 or below, including this initial -1, makes it
        /// use the stat formula instead.
        /// </summary>
        private int _maxHealth                                                                 = -1;


        public CharacterData()
        {
            // EffectMod is built with this instance, so each character gets its own modifier
            // object.
            EffectModificator = new EffectMod(this);
        }

#endregion constructor

        #region properties

        /// <summary>
        /// The getter scales AttackBase by Rank: rank 3 gives 1 + 2/10 = 1.2, so a base of 17
        /// becomes ceil(20.4) = 21; ranks of 1 or less leave the base unchanged. The setter
        /// discards any assigned value.
        /// </summary>
        public int Attack
        {
            get
            {
                float rankMod                                                                  = 1;

                int rank                                                                       = Rank - 1;

                if (rank > 0)
                {
                    rankMod                                                                    = 1 + (float) rank / 10;
                }

                return Mathf.CeilToInt(AttackBase.Value * rankMod);
            }
            set { }
        }

        /// <summary>
        /// Same Rank scaling as Attack, applied to DefenseBase; the setter also discards assigned
        /// values.
        /// </summary>
        public int Defense
        {
            get
            {
                float rankMod                                                                  = 1;

                int rank                                                                       = Rank - 1;

                if (rank > 0)
                {
                    rankMod                                                                    = 1 + (float) rank / 10;
                }

                return Mathf.CeilToInt(DefenseBase.Value * rankMod);
            }
            set { }
        }

        /// <summary>
        /// Same Rank scaling applied to StaminaBase; GetMaxHealth builds on this value.
        /// </summary>
        public int Stamina
        {
            get
            {
                float rankMod                                                                  = 1;

                int rank                                                                       = Rank - 1;

                if (rank > 0)
                {
                    rankMod                                                                    = 1 + (float) rank / 10;
                }

                return Mathf.CeilToInt(StaminaBase.Value * rankMod);
            }
            set { }
        }

        #endregion properties

        /// <summary>
        /// Both contribute flat Stamina, Damage and Defense bonuses that are added after the Level
        /// scaling in GetMaxHealth, GetDamage and GetDefense.
        /// </summary>
        public StatModData ArmorModificator                                                    = new StatModData();
        public StatModData ResearchModificator                                                 = new StatModData();

        /// <summary>
        /// Resets every entry of Skills: the cooldown becomes 0, or the full CoolDown for skills
        /// flagged StartWithCoolDown.
        /// </summary>
        public void ResetSkillCoolDown()
        {
            Skills.ForEach(delegate(SkillData skill)
            {
                skill.CurrentCoolDown                                                          = 0;

                if (skill.StartWithCoolDown)
                {
                    skill.CurrentCoolDown                                                      = skill.CoolDown;
                }
            });
        }

        /// <summary>
        /// Checks the stored Energy only; the regeneration added by GetEnergy is not included.
        /// </summary>
        public bool CanUseEnergy(int value)
        {
            return (Energy.Value >= value);
        }

        /// <summary>
        /// Deducts ten energy per unit of value, e.g. 3 removes 30; there is no lower clamp.
        /// </summary>
        public void UseEnergy(int value)
        {
            Energy.Value                                                                      -= value * 10;
        }

        /// <summary>
        /// Raises Health and caps it at GetMaxHealth; unlike ChangeHealth it does not clamp at 0
        /// for negative input.
        /// </summary>
        public void AddHealth(int value)
        {
            Health.Value                                                                      += value;

            if (Health.Value > GetMaxHealth())
            {
                Health.Value                                                                   = GetMaxHealth();
            }
        }

        /// <summary>
        /// Caps at MaxEnergy; the regeneration shown by GetEnergy is not folded in first.
        /// </summary>
        public void AddEnergy(int value)
        {
            Energy.Value                                                                      += value;

            if (Energy.Value > MaxEnergy.Value)
            {
                Energy.Value                                                                   = MaxEnergy.Value;
            }
        }
        
        /// <summary>
        /// Estimates the current server clock: ServerTime 1000, AddServerTime 20 and Time.time 65.7
        /// give 1000 + floor(45.7) = 1045.
        /// </summary>
        public int GetServerTime()
        {
            return ServerTime + Mathf.FloorToInt(Time.time - AddServerTime);
        }

        /// <summary>
        /// Whole seconds elapsed on Unity's clock since AddServerTime.
        /// </summary>
        private int GetAddTime()
        {
            return Mathf.FloorToInt(Time.time - AddServerTime);
        }

        /// <summary>
        /// Adds one energy per 96 elapsed seconds, floored: Energy 40 after 500 seconds gives 40 +
        /// floor(5.2) = 45. The result never exceeds MaxEnergy.
        /// </summary>
        public int GetEnergy()
        {
            var value                                                                          = Energy.Value + Mathf.FloorToInt(GetAddTime()*1f/96);

            if (value > MaxEnergy.Value)
            {
                value                                                                          = MaxEnergy.Value;
            }

            return value;
        }

        /// <summary>
        /// Fractional form of GetEnergy; the same example gives about 45.2. IsCharged,
        /// GetCardEnergyF and GetTimeToNextBar use this form.
        /// </summary>
        public float GetEnergyFloat()
        {
            var value                                                                          = Energy.Value + GetAddTime()*1f/96;

            if (value > MaxEnergy.Value)
            {
                value                                                                          = MaxEnergy.Value;
            }

            return value;
        }

        public int GetMaxEnergy()
        {
            return 100;
        }

        /// <summary>
        /// Uses the fractional energy, so the card counts as charged only once regeneration reaches
        /// the cap.
        /// </summary>
        public bool IsCharged()
        {
            return (GetEnergyFloat() >= MaxEnergy.Value);
        }

        /// <summary>
        /// A character at exactly 0 health already counts as dead.
        /// </summary>
        public bool IsDie()
        {
            return (Health.Value <= 0);
        }

        public void SetHealth(int value)
        {
            Health.Value                                                                       = value;
        }

        public GradeTypes GetCardGrade()
        {
            return Grade;
        }

        /// <summary>
        /// Maps energy onto a 0 to 10 bar scale: 45.2 energy gives 4.52.
        /// </summary>
        public float GetCardEnergyF()
        {
            return GetEnergyFloat()/GetMaxEnergy()*10f;
        }

        /// <summary>
        /// Seconds until the fractional energy reaches the next multiple of 10: energy 43.5 leaves
        /// 56.5 missing, 56.5 % 10 = 6.5, and 6.5 × 96 = 624. On an exact multiple, including full
        /// energy, it returns 0.
        /// </summary>
        public float GetTimeToNextBar()
        {
            var energy                                                                         = GetMaxEnergy() - GetEnergyFloat();

            return (energy%10)*96;
        }

        /// <summary>
        /// Seconds left until RechargeCompleteTime on the estimated server clock, floored at 0 once
        /// that time has passed.
        /// </summary>
        public int RechargeTime()
        {
            var time                                                                           = RechargeCompleteTime - GetServerTime();

            if (time < 0)
            {
                time                                                                           = 0;
            }

            return time;
        }

        /// <summary>
        /// Applies a signed change and clamps Health into 0..GetMaxHealth, so -500 on 300 health
        /// leaves 0.
        /// </summary>
        public void ChangeHealth(int value)
        {
            Health.Value                                                                      += value;

            if(Health.Value > GetMaxHealth())
            {
                Health.Value = GetMaxHealth();
            }

            if (Health.Value < 0)
            {
                Health.Value                                                                   = 0;
            }
        }

        /// <summary>
        /// Formula example: Stamina 20 at Level 5 gives 20 × 1.5 × 20 = 600 before the flat Stamina
        /// bonuses of both modifiers are added.
        /// </summary>
        public int GetMaxHealth()
        {
            if(_maxHealth >0)return _maxHealth;
            return Mathf.RoundToInt(Stamina * (1 + (float) Level.Value/10) * 20 + ArmorModificator.Stamina + ResearchModificator.Stamina);
        }

        /// <summary>
        /// A positive value pins GetMaxHealth to it; 0 or a negative value returns it to the
        /// formula.
        /// </summary>
        public void SetMaxHealthValue(int value)
        {
            _maxHealth = value;
        }

        /// <summary>
        /// Scales Attack by Level and the caller's mod, then adds flat and type-specific damage
        /// bonuses: Attack 20, Level 5 and mod 0.2 give 20 × 1.5 × 10 × 1.2 = 360 plus attackMod,
        /// rounded.
        /// </summary>
        public int GetDamage(float mod, List<SkillData.DemageType> damage)
        {
            var attackMod                                                                      = ArmorModificator.Damage + ResearchModificator.Damage + ArmorModificator.GetTypeDamage(damage) + ResearchModificator.GetTypeDamage(damage);
            

            return Mathf.RoundToInt(Attack*(1 + (float) Level.Value/10)*10 * (1 + mod) + attackMod);
        }

        /// <summary>
        /// Computes Defense × (1 + Level/10) × 2 plus both flat Defense bonuses, so Defense 20 at
        /// Level 5 gives 60 before bonuses.
        /// </summary>
        public int GetDefense()
        {

            return Mathf.RoundToInt(Defense * (1 + (float)Level.Value / 10) * 2 + ArmorModificator.Defense + ResearchModificator.Defense);
        }

        /// <summary>
        /// Gives progress through the current level's band: StartLevelExp 100, EndLevelExp 300 and
        /// Exp 150 give (150 − 100) × 100 / 200 = 25. offset previews Exp not yet added, and the
        /// result is clamped to 0..100.
        /// </summary>
        public int GetExpPercent(int offset = 0)
        {
			if (EndLevelExp == 0 && StartLevelExp == 0) 
            {
                return 0;
            }
			
            var exp                                                                            = Exp.Value + offset;
			
            // Exp below the band start counts as 0%.
            if (exp < StartLevelExp) 
            {
                exp                                                                            = StartLevelExp;
            }

            var result                                                                         = (int) ((exp - StartLevelExp) * 100f / (EndLevelExp - StartLevelExp));
			
            if (result < 0)
            {
                result                                                                         = 0;
            }

            if (result > 100)
            {
                result                                                                         = 100;
            }
			
            return result;
        }
		
        /// <summary>
        /// Gives Health as a floored percentage of GetMaxHealth: 150 of 300 with offset −30 gives
        /// 40, clamped to 0..100.
        /// </summary>
        public int PercentHealth(int offset = 0)
        {
            var result                                                                         = (float) (((Health.Value + offset) * 100f) / GetMaxHealth());
			
            if (result > 100f)
            {
                result                                                                         = 100;
            }

            if (result < 0)
            {
                result                                                                         = 0;
            }

            return Mathf.FloorToInt(result);
        }

        public void SetMaxHealth()
        {
            Health.Value = GetMaxHealth();
        }
		
        public void SetMaxCharge()
        {
            Charge.Value                                                                       = GetMaxCharge();
        }

        public void SetCharge(int value)
        {
            Charge.Value                                                                       = value;
        }

        /// <summary>
        /// Adds charge capped at GetMaxCharge; unlike UseCharge, negative input is not clamped at
        /// 0.
        /// </summary>
        public void RestoreCharge(int value)
        {
            Charge.Value                                                                      += value;
            if (Charge.Value > GetMaxCharge())
            {
                Charge.Value                                                                   = GetMaxCharge();
            }
        }

        public bool CanUseCharge(int value)
        {
            return (value <= Charge.Value);
        }

        /// <summary>
        /// Fixed at 100, so Charge already reads as a percentage.
        /// </summary>
        public int GetMaxCharge()
        {
            return 100;
        }
		
        /// <summary>
        /// Because GetMaxCharge is 100, the offset term reduces to offset itself: Charge 40 with
        /// offset −15 gives 25, clamped to 0..100.
        /// </summary>
        public int PercentCharge(int offset = 0)
        {
            var result                                                                         = Charge.Value + ((offset*100f)/GetMaxCharge());
			
            if (result > 100f)
            {
                result                                                                         = 100;
            }

            if (result < 0)
            {
                result                                                                         = 0;
            }

            return Mathf.FloorToInt(result);
        }

        /// <summary>
        /// Clamps at both ends, so a negative value acts as a restore capped at GetMaxCharge.
        /// </summary>
        public void UseCharge(int value)
        {
            Charge.Value                                                                      -= value;

            if (Charge.Value < 0)
            {
                Charge.Value                                                                   = 0;
            }

            if(Charge.Value > GetMaxCharge())
            {
                Charge.Value                                                                 = GetMaxCharge();
            }
        }
		
        /// <summary>
        /// Any SetId above 100 counts as a boss.
        /// </summary>
        public bool IsBoss()
        {
            return (SetId > 100);
        }
		
        /// <summary>
        /// Slots 1 to 3 map to Weapon1..Weapon3; any other number returns 0.
        /// </summary>
        public int GetWeapoon(int value)
        {
            switch (value)
            {
                case 1:
                {
                    return Weapon1;
                }
                case 2:
                {
                    return Weapon2;
                }
                case 3:
                {
                    return Weapon3;
                }
            }

            return 0;
        }

        // get skills
        public List<SkillData> GetCombatSkill()
        {
            // Combat skills are those with CombatNum above 0, taken from Skills whether open or
            // not, and returned in CombatNum order. OrderBy is stable, so equal numbers keep list
            // order.
            var skills                                                                         = new List<SkillData>();
			
            Skills.ForEach(delegate(SkillData skill)
                           {
                               if (skill.CombatNum > 0)
                               {
                                   skills.Add(skill);
                               } });
            skills                                                                             = skills.OrderBy(x => x.CombatNum)
                                    .ToList();
			
            return skills;
        }

        /// <summary>
        /// Works like GetCombatSkill but draws from EnabledSkills and keeps only skills whose
        /// CanUse returns true.
        /// </summary>
        public List<SkillData> GetCanUseSkill()
        {
            var skills                                                                         = new List<SkillData>();
			
            EnabledSkills.ForEach(delegate(SkillData skill)
                           {
                                if (skill.CanUse() && skill.CombatNum > 0)
                                {
                                    skills.Add(skill);
                                } });
            skills                                                                             = skills.OrderBy(x => x.CombatNum)
                                   .ToList();
			
            return skills;
        }

        /// <summary>
        /// Returns open combat skills from EnabledSkills in CombatNum order; when that list comes
        /// from UpdateEnabledInCombatSkill, every entry is already open.
        /// </summary>
        public List<SkillData> GetEnabledSkill()
        {
            var skills                                                                         = new List<SkillData>();
			
            EnabledSkills.ForEach(delegate(SkillData skill)
                           {
                               if (skill.Open && skill.CombatNum > 0)
                               {
                                   skills.Add(skill);
                               } });
            skills                                                                             = skills.OrderBy(x => x.CombatNum)
                                  .ToList();
			
            return skills;
        }

        /// <summary>
        /// Returns open skills whose Type is exactly "passive"; CombatNum is not checked here.
        /// </summary>
        public List<SkillData> GetEnabledPassiveSkill()
        {
            var skills                                                                         = new List<SkillData>();


            EnabledSkills.ForEach(
                delegate(SkillData skill)
                {
                    if (skill.Open && skill.Type == "passive")
                    {
                        skills.Add(skill);
                    } });
            skills                                                                             = skills.OrderBy(x => x.CombatNum)
                                 .ToList();
			
            return skills;
        }

        /// <summary>
        /// Effect skills are the open ones with CombatNum 0; sorting by an equal key keeps their
        /// EnabledSkills order.
        /// </summary>
        public List<SkillData> GetEnabledEffectSkill()
        {
            var skills                                                                         = new List<SkillData>();


            EnabledSkills.ForEach(
                delegate(SkillData skill)
                {
                    if (skill.Open && skill.CombatNum == 0)
                    {
                        skills.Add(skill);
                    } });
            skills                                                                             = skills.OrderBy(x => x.CombatNum)
                                 .ToList();
			
            return skills;
        }

        /// <summary>
        /// Returns effect skills of type buff or debuff whose TriggerSkill equals tid, in
        /// GetEnabledEffectSkill order.
        /// </summary>
        public List<SkillData> GetEnabledBuffOrDebuff(int tid)
        {
            var skills                                                                         = GetEnabledEffectSkill();
            var resul                                                                          = new List<SkillData>();

            foreach (var skill in skills)
            {
                if(skill.Type == "buff" || skill.Type == "debuff")
                {
                    if(skill.TriggerSkill == tid)
                    {
                        resul.Add(skill);
                    }
                }
            }

            return resul;
        }

        /// <summary>
        /// Scans Skills rather than EnabledSkills for open effect skills triggered by the given
        /// skill's Tid; the results keep Skills order and are not sorted.
        /// </summary>
        public List<SkillData> GetEnabledSkillsEffect(SkillData skill)
        {
            var skills                                                                         = new List<SkillData>();
            foreach (var skillE in Skills)
            {
                if(skillE.CombatNum == 0 && skillE.Open)
                {
                    if(skillE.TriggerSkill == skill.Tid)
                    {
                        skills.Add(skillE);
                    }
                }
            }

            return skills;
        }

        /// <summary>
        /// Returns the first open skill in Skills whose Class matches exactly, or null.
        /// </summary>
        public SkillData GetSkilByClassName(string className)
        {
            foreach (var skill in Skills)
            {
                if(skill.Open && skill.Class == className)
                {
                    return skill;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the same scan as GetEnabledSkillsEffect and also requires Type attack_buff.
        /// </summary>
        public List<SkillData> GetAttackBufSkill(SkillData skill)
        {
            var skills                                                                         = new List<SkillData>();
            foreach (var skillE in Skills)
            {
                if (skillE.CombatNum == 0 && skillE.Open)
                {
                    if (skillE.TriggerSkill == skill.Tid && skillE.Type == "attack_buff")
                    {
                        skills.Add(skillE);
                    }
                }
            }

            return skills;
        }

        /// <summary>
        /// Does an exact string match, trailing slash included, against a fixed set of animation
        /// folders; any other path returns false.
        /// </summary>
        public bool IsFlip()
        {
            return (Animation == "Characters/Animations/Boss4/" || Animation == "Characters/Animations/Screamer/" ||
                    Animation == "Characters/Animations/Boss7/" ||
                    Animation == "Characters/Animations/Boss21/" || Animation == "Characters/Animations/Boss31/" ||
                    Animation == "Characters/Animations/Boss32/");
        }

        /// <summary>
        /// m is 1 for an ally and -1 for an enemy; only Tid 130 mirrors its x offset with it. Tid
        /// 108 and 208 use fixed offsets, and every other Tid gets a zero vector. All offsets are
        /// multiplied by DisplayController.FloatMult(1).
        /// </summary>
        public Vector3 GetDettaPosition(bool enemy)
        {
            var m                                                                              = Convert.ToInt32(enemy == true) * (-2) + 1;
            float coef                                                                         = DisplayController.FloatMult(1);

            if (Tid.Value == 108)
            {
                return new Vector3(-15*coef, 80*coef, 0);
            }

            if (Tid.Value == 208)
            {
                return new Vector3(25*coef, 80*coef, 0);
            }

            if (Tid.Value == 130)
            {
                return new Vector3(20*coef*m, 75*coef, 0);
            }

            return new Vector3(0, 0, 0);
        }

        /// <summary>
        /// Returns the first skill in Skills with the given Num, or null.
        /// </summary>
        public SkillData GetSkillByNum(int num)
        {
            foreach (var skill in this.Skills)
            {
                if (skill.Num == num)
                {
                    return(skill);
                }
            }

            return null;
        }
		
		/// <summary>
		/// Looks in the skill's AllSkills level list for the entry one level higher. Returns null
		/// for a null skill, an unknown Tid, or when no such level exists, such as at the top
		/// level.
		/// </summary>
		public SkillData GetNextLevelSkill(SkillData skill)
        {
            if (skill == null)
            {
                return(null);
            }

            if (this.AllSkills.ContainsKey(skill.Tid))
            {
                foreach (var sk in this.AllSkills[skill.Tid])
                {
                    if ((skill.Level + 1) == sk.Level)
                    {
                        return sk;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first entry in Skills with that Tid; after SetSkills this is the single
        /// level chosen for it.
        /// </summary>
        public SkillData GetSkillByTid(int tid)
        {
            foreach (var skill in Skills)
            {
                if (skill.Tid == tid)
                {
                    return skill;
                }
            }

            return null;
        }

        /// <summary>
        /// Maps 2 to 5 to Common, Silver, Gold and Elite; every other value, including 1, becomes
        /// Base.
        /// </summary>
        public void SetGrade(int grade)
        {
            if (grade == 2)
            {
                Grade                          = GradeTypes.Common;
            }
            else if (grade == 3)
            {
                Grade                          = GradeTypes.Silver;
            }
            else if (grade == 4)
            {
                Grade                          = GradeTypes.Gold;
            }
            else if (grade == 5)
            {
                Grade                          = GradeTypes.Elite;
            }
            else
            {
                Grade                          = GradeTypes.Base;
            }
        }

        /// <summary>
        /// Ignores a skill the list already contains, so each one appears once.
        /// </summary>
        public void AddActivateSkill(SkillData skill)
        {
            if (!ActivatedSkills.Contains(skill))
            {
                ActivatedSkills.Add(skill);
            }
        }

        public void CleanActivatedSkills()
        {
            ActivatedSkills.Clear();
        }

        /// <summary>
        /// Advances by AddMoxie, which is 12 by default.
        /// </summary>
        public void NextMoxie()
        {
            CurrentMoxie+=AddMoxie;
        }

        public void SetMoxie(int value)
        {
            CurrentMoxie = value;
        }

        public bool CanUpgrade()
        {
            return (SkillPoints.Value > 0);
        }

        /// <summary>
        /// Seconds left until UpgradeCompleteTime on the estimated server clock, never negative.
        /// </summary>
        public int UpgradeTime()
        {
            var time                          = UpgradeCompleteTime - GetServerTime();

            if (time < 0)
            {
                time                          = 0;
            }

            return time;
        }

        /// <summary>
        /// True while the upgrade countdown is still running; IsInstallArmor switches its
        /// comparison on this.
        /// </summary>
        public bool IsUpgrade()
        {
            return (UpgradeTime() > 0);
        }

        /// <summary>
        /// Returns null when Armor is null or number is at or past its end.
        /// </summary>
        public ItemData GetArmorByNum(int number)
        {
            if ((Armor == null) || (Armor.Count <= number))
            {
                return null;
            }

            return Armor[number];
        }

        /// <summary>
        /// Does nothing for a slot outside the current Armor list; it never grows the list.
        /// </summary>
        public void SetArmorByNum(int number, ItemData item)
        {
            if ((Armor == null) || (Armor.Count <= number))
            {
                return;
            }

            Armor[number]                     = item;
        }

        /// <summary>
        /// Empty slots are stored as null and skipped.
        /// </summary>
        public bool IsDress(int tid)
        {
            foreach (var item in Armor)
            {
                if (item != null && item.Tid == tid)
                {
                    return true;
                }
            }

            return false;
        }	

        /// <summary>
        /// Builds a fresh list so later slot assignments on Armor leave the backup unchanged.
        /// </summary>
        public void BackUpArmor()
        {
            ArmorBackUp                       = new List<ItemData>();

            foreach (var item in Armor)
            {
                ArmorBackUp.Add(item);
            }
        }

        /// <summary>
        /// Copies into a fresh list so later edits to Armor do not alter ArmorBackUp.
        /// </summary>
        public void RestoreArmorFromBackUp()
        {
            Armor                             = new List<ItemData>();

            foreach (var item in ArmorBackUp)
            {
                Armor.Add(item);
            }
        }

        /// <summary>
        /// Only Armor's length is checked, so ArmorBackUp and InstallArmor must also hold at least
        /// number + 1 entries.
        /// </summary>
        public bool IsInstallArmor(int number)
        {
            if ((Armor == null) || (Armor.Count <= number))
            {
                return false;
            }

            // Without a running upgrade, a slot counts as newly installed when it differs from the
            // backup. && binds tighter than ||, so the test is (both set and Tids differ) or (slot
            // set and backup empty).
            if (!IsUpgrade())
            {
                if (Armor[number] != null && ArmorBackUp[number] != null &&
                        Armor[number].Tid != ArmorBackUp[number].Tid ||
                        Armor[number] != null && ArmorBackUp[number] == null)
                {
                    return true;
                }
            }

            // During an upgrade, a slot counts when it matches the InstallArmor entry by Tid.
            if (IsUpgrade())
            {
                if (Armor[number] != null && InstallArmor[number] != null &&
                        Armor[number].Tid == InstallArmor[number].Tid)
                {
                    return(true);
                }
            }

            return(false);
        }

        /// <summary>
        /// A positive DonateCurrency price takes precedence; otherwise GoldCurrency is returned,
        /// even when its price is also 0.
        /// </summary>
        public CurrencyData GetPrice()
        {
            if (DonateCurrency.Price > 0)
            {
                return DonateCurrency;
            }

            return GoldCurrency;
        }

        /// <summary>
        /// Base and Common both map to 1, so this is not the inverse of SetGrade: SetGrade(2) then
        /// gives 1 here.
        /// </summary>
        public int GetGradeNumber()
        {
            if ((Grade == GradeTypes.Base) || (Grade == GradeTypes.Common))
            {
                return 1;
            }

            if (Grade == GradeTypes.Silver)
            {
                return 2;
            }

            if (Grade == GradeTypes.Gold)
            {
                return 3;
            }

            if (Grade == GradeTypes.Elite)
            {
                return 4;
            }

            return 0;
        }

		/// <summary>
		/// For each Tid's level list, keeps the highest-level open skill, or the lowest-level one
		/// when none is open. Open levels 1 and 2 with a closed level 3 yield level 2; all closed
		/// yield level 1. Strict comparisons keep the first of equal levels.
		/// </summary>
		public void SetSkills(Dictionary<int, List<SkillData>> result)
        {
            Skills                            = new List<SkillData>();
            AllSkills                         = result;

            // A null input leaves Skills empty and returns before EnabledSkills is rebuilt, so
            // that list keeps its previous contents.
            if (AllSkills == null)
            {
                return;
            }

            foreach (var skills in AllSkills)
            {
                SkillData last                = null;
                SkillData open                = null;

                foreach (var skill in skills.Value)
                {
                    if (last == null || skill.Level < last.Level)
                    {
                        last = skill;
                    }

                    if (open == null || open.Level < skill.Level)
                    {
                        if (skill.Open)
                        {
                            open              = skill;
                        }
                    }
                }

                if (open != null)
                {
                    Skills.Add(open);
                    continue;
                }

                if (last != null)
                {
                    Skills.Add(last);
                }
            }

            UpdateEnabledInCombatSkill();
        }

        /// <summary>
        /// Assigns a new list rather than clearing the old one, so callers holding the previous
        /// EnabledSkills keep the old list.
        /// </summary>
        public List<SkillData> UpdateEnabledInCombatSkill()
        {
            EnabledSkills                      = new List<SkillData>();
					
            foreach (var skill in this.Skills)
            {
                if (skill.Open)
                {
                    EnabledSkills.Add(skill);
                }
            }

            return EnabledSkills;
        }

        /// <summary>
        /// Requires at least two cards and a Rank below the cap of 5.
        /// </summary>
        public bool CanFuse()
        {
            return this.CardCount > 1 && this.Rank < 5;
        }

        /// <summary>
        /// Does not call CanFuse itself; Rank is capped at 5, but CardCount can drop to 0 or below.
        /// </summary>
        public void UseFuse()
        {
            this.CardCount--;
            this.Rank++;

            if(this.Rank > 5)
            {
                this.Rank = 5;
            }
        }
    }
}
