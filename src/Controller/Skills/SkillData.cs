/*
 * Holds one skill of a character: its definition loaded from data, its current level and its
 * cooldown state, plus the values combat and UI derive from them. Per-level numbers live in
 * LevelValue lists read at Level, so energy cost, stat modifiers and damage all move when Level
 * changes. In combat, CanUse or CanUseInCombat comes first, then UseCharge and Use pay the energy
 * and start the cooldown, and Restore counts it down. ReplaceVars fills placeholder keys in
 * description text with live numbers. The two info columns come from matching LeftInfo and
 * RightInfo dictionaries, joined with color tokens.
 */
using System.Collections.Generic;
using App.Controller.Characters;
using App.View.Combat.Effects;
using App.View.Combat;
using App.Controller.Items;
using UnityEngine;
using App.Data;
using App.Localization;

namespace App.Controller.Skills
{
    public class SkillData
    {
        public int Tmpl = 0;
        public int Id = 0;
        public int Tid = 0;
        public string Title = string.Empty;
        /// <summary>
        /// Owner used for energy checks, damage, heal bonuses and Tid lookups. Most members
        /// dereference it directly, so it must be set before they run.
        /// </summary>
        public CharacterData Character;

        public string Info = string.Empty;
        public string NextLevelInfo = string.Empty;
        /// <summary>
        /// Effect class name that SkillController.GetEffect turns into a type.
        /// </summary>
        public string Class = "None";
        public int Face = 0;
        public string EffectFace = string.Empty;
        public int RequiredLevel = 0;
        /// <summary>
        /// An Anim value at or below 0 makes AttackPositionType return -1.
        /// </summary>
        public int Anim = 0;
        public string EffectAnim = string.Empty;
        /// <summary>
        /// Tid of the skill this one depends on: when that skill is first learned, LearnSkill
        /// raises this one from level 0 to 1.
        /// </summary>
        public int RequiredSkill = 0;
        /// <summary>
        /// Energy cost per level, read through Energy at the current Level.
        /// </summary>
        public LevelValue<int> EnergyList = new LevelValue<int>();

        /// <summary>
        /// Remaining cooldown. Use sets it to CoolDown and Restore lowers it, never below 0; the
        /// skill is usable only at 0 or below.
        /// </summary>
        private int _currCoolDown = 0;
        public int CoolDown = 0;
        /// <summary>
        /// Makes the info columns label the cooldown row as loading instead of cooldown.
        /// </summary>
        public bool StartWithCoolDown = false;
        /// <summary>
        /// When true, stat modifiers are flat amounts floored to int. When false, they are ratios
        /// that scale a damage base or a maximum.
        /// </summary>
        public bool IsStaticMod = false;

        #region StatMod
        /// <summary>
        /// StatMod1 drives damage, heal and charge values; StatMod1 and StatMod2 also feed the
        /// percent placeholders in ReplaceVars.
        /// </summary>
        public LevelValue<float> StatMod1List = new LevelValue<float>();
        public LevelValue<float> StatMod2List = new LevelValue<float>();
        public LevelValue<float> StatMod3List = new LevelValue<float>();
        #endregion

        public int DistanceType = 0;
        public int Duration = 0;
        public List<DemageType> DamageTypes = new List<DemageType>();
        /// <summary>
        /// 0 means not learned, so Open is false; HasNextLevel holds while Level is below MaxLevel.
        /// </summary>
        public int Level = 0;
        public int MaxLevel = 0;
        public int Price = 0;
        /// <summary>
        /// This class checks for the values "passive", "action", "action_heal" and "action_charge".
        /// </summary>
        public string Type = string.Empty;
        public int CombatNum = 0;
        public int Num = 0;
        public TargetType Target = TargetType.Self;
        public List<ShutDownType> ShutDown = new List<ShutDownType>();
        public int TriggerSkill = 0;
        /// <summary>
        /// Both are percentages; the info columns show hit chance only below 80 and crit chance
        /// only above 15.
        /// </summary>
        public int HitChance = 0;
        public int CritChanse = 0;

        /// <summary>
        /// Set when the skill comes from an item. Such a skill costs no energy, and the item's
        /// Value is added to its stat modifier.
        /// </summary>
        public ItemData ItemCreator;

        public int Energy
        {
            get
            {
                return EnergyList.GetValue(Level);
            }
        }

        public float StatMod1
        {
            get
            {
                return StatMod1List.GetValue(Level);
            }
        }

        public float StatMod2
        {
            get
            {
                return StatMod2List.GetValue(Level);
            }
        }

        public float StatMod3
        {
            get
            {
                return StatMod3List.GetValue(Level);
            }
        }

        public bool Open
        {
            get
            {
                return Level > 0;
            }
        }

        public int CurrentCoolDown
        {
            get
            {
                return _currCoolDown;
            }
            set
            {
                _currCoolDown = value;
            }
        }

        /// <summary>
        /// Returns the share of the cooldown still left as an integer percent, using truncating
        /// division. For example, CoolDown 4 with 3 left gives 75. A CoolDown of 0 returns 0, so
        /// there is no division by zero.
        /// </summary>
        public int PercentCoolDown()
        {
            if (CoolDown == 0)
                return 0;
            return (_currCoolDown) * 100 / CoolDown;
        }

        /// <summary>
        /// Starts the cooldown at its full length; energy is paid separately through UseCharge.
        /// </summary>
        public void Use()
        {
            _currCoolDown = CoolDown;
        }

        /// <summary>
        /// Adds to the CanUse rules a check that none of the skill's damage types is blocked by
        /// effects on the character. For example, a skill tagged Fire cannot be used while Fire is
        /// in the blocked list.
        /// </summary>
        public bool CanUseInCombat()
        {
            bool effectCheck = false;
            List<DemageType> blockedTypes = Character.EffectModificator.GetBlockedSkillTypes();
            foreach (DemageType type in blockedTypes)
            {
                if (DamageTypes.Contains(type))
                    effectCheck = true;
            }
            return Open && CanUseCharge() && (CurrentCoolDown <= 0) && !effectCheck;
        }

        public bool CanUse()
        {
            return Open && CanUseCharge() && !(CurrentCoolDown > 0);
        }

        public bool CanUseCharge()
        {
            if (ItemCreator != null)
                return true;
            return Character.CanUseCharge(Energy);
        }

        public void UseCharge()
        {
            if (ItemCreator != null)
                return;
            Character.UseCharge(Energy);
        }

        /// <summary>
        /// Self and ally targets count as positive; GetBgSpriteName uses this to pick the green
        /// background.
        /// </summary>
        public bool IsPossitive()
        {
            return (Target == TargetType.Self || Target == TargetType.OneAlly || Target == TargetType.AllAllies);
        }

        public bool IsMass()
        {
            return (Target == TargetType.AllEnemies || Target == TargetType.AllAllies);
        }

        public bool IsPassive()
        {
            return Type == "passive";
        }

        /// <summary>
        /// Builds a space-separated list of English names in list order; for example, Fire then Ice
        /// gives "Fire Ice".
        /// </summary>
        public string GetDamageTypes()
        {
            string types = string.Empty;
            foreach (DemageType type in DamageTypes)
            {
                if (types != string.Empty) 
                    types += " ";
                if (type == DemageType.Ranged)
                    types += "Ranged";
                if (type == DemageType.Energy)
                    types += "Energy";
                if (type == DemageType.Tech)
                    types += "Tech";
                if (type == DemageType.Explosive)
                    types += "Explosive";
                if (type == DemageType.Buff)
                    types += "Buff";
                if (type == DemageType.Gun)
                    types += "Gun";
                if (type == DemageType.Melee)
                    types += "Melee";
                if (type == DemageType.Fire)
                    types += "Fire";
                if (type == DemageType.Radiatian)
                    types += "Radiatian";
                if (type == DemageType.Laser)
                    types += "Laser";
                if (type == DemageType.Ice)
                    types += "Ice";
                if (type == DemageType.Slashing)
                    types += "Slashing";
                if (type == DemageType.Sonic)
                    types += "Sonic";
                if (type == DemageType.Water)
                    types += "Water";
                if (type == DemageType.Plasma)
                    types += "Plasma";
                if (type == DemageType.Counter)
                    types += "Counter";
                if (type == DemageType.Toxic)
                    types += "Toxic";
            }
            return types;
        }

        /// <summary>
        /// Replaces the list from a comma-separated string. Tokens are matched exactly by
        /// GetDamageType, with no trimming, and unknown ones are dropped; for example, "fire,ice"
        /// gives Fire and Ice.
        /// </summary>
        public void SetDamageTypes(string types)
        {
            DamageTypes = new List<DemageType>();
            string[] sTypes = types.Split(new char[] { ',' });
            for (int i = 0; i < sTypes.Length; i++)
            {
                DemageType type = GetDamageType(sTypes[i]);
                if (type != DemageType.None)
                    DamageTypes.Add(type);
            }
        }

        /// <summary>
        /// Maps a lowercase name to its enum value; any other string, including other casing,
        /// returns None.
        /// </summary>
        public static DemageType GetDamageType(string type)
        {
            if (type == "ranged")
                return DemageType.Ranged;
            if (type == "energy")
                return DemageType.Energy;
            if (type == "tech")
                return DemageType.Tech;
            if (type == "explosive")
                return DemageType.Explosive;
            if (type == "buff")
                return DemageType.Buff;
            if (type == "debuff")
                return DemageType.Debuff;
            if (type == "gun")
                return DemageType.Gun;
            if (type == "melee")
                return DemageType.Melee;
            if (type == "fire")
                return DemageType.Fire;
            if (type == "radiatian")
                return DemageType.Radiatian;
            if (type == "laser")
                return DemageType.Laser;
            if (type == "ice")
                return DemageType.Ice;
            if (type == "slashing")
                return DemageType.Slashing;
            if (type == "sonic")
                return DemageType.Sonic;
            if (type == "water")
                return DemageType.Water;
            if (type == "plasma")
                return DemageType.Plasma;
            if (type == "counter")
                return DemageType.Counter;
            if (type == "toxic")
                return DemageType.Toxic;
            return DemageType.None;
        }

        /// <summary>
        /// Display label for Target; a value not listed here returns an empty string.
        /// </summary>
        public string GetTarget()
        {
            if (Target == TargetType.Self)
                return "Self";
            if (Target == TargetType.OneAlly)
                return "One Ally";
            if (Target == TargetType.OneEnemy)
                return "One Enemy";
            if (Target == TargetType.AllAllies)
                return "All Allies";
            if (Target == TargetType.AllEnemies)
                return "All Enemies";
            return string.Empty;
        }

        /// <summary>
        /// An unrecognized string leaves Target unchanged, so it keeps its previous value or the
        /// Self default.
        /// </summary>
        public void SetTarget(string value)
        {
            if (value == "self")
                Target = TargetType.Self;
            else if (value == "one_ally")
                Target = TargetType.OneAlly;
            else if (value == "one_enemy")
                Target = TargetType.OneEnemy;
            else if (value == "all_allies")
                Target = TargetType.AllAllies;
            else if (value == "all_enemies")
                Target = TargetType.AllEnemies;
        }

        /// <summary>
        /// Replaces the list from a comma-separated string. Each token is trimmed, unknown tokens
        /// are skipped and repeats are kept; for example, "hit, skill,hit" gives Hit, Skill, Hit.
        /// </summary>
        public void SetShutDown(string value)
        {
            string[] types = value.Split(new char[] { ',' });
            ShutDown = new List<ShutDownType>();
            for (int i = 0; i < types.Length; i++)
            {
                string value_ = types[i].Trim();
                if (value_.Equals("skill"))
                {
                    ShutDown.Add(ShutDownType.Skill);
                }
                if (value_.Equals("start_step"))
                {
                    ShutDown.Add(ShutDownType.StartStep);
                }
                if (value_.Equals("finish_step"))
                {
                    ShutDown.Add(ShutDownType.FinishStep);
                }
                if (value_.Equals("activate"))
                {
                    ShutDown.Add(ShutDownType.Activate);
                }
                if (value_.Equals("hit"))
                {
                    ShutDown.Add(ShutDownType.Hit);
                }
            }
        }

        /// <summary>
        /// Lowers the remaining cooldown by value, clamped at 0. Passive skills and skills already
        /// off cooldown are left alone. For example, 2 left and Restore(3) gives 0.
        /// </summary>
        public void Restore(int value = 1)
        {
            if (CurrentCoolDown <= 0 || Type == "passive")
                return;
            _currCoolDown -= value;
            if (_currCoolDown <= 0)
                _currCoolDown = 0;

        }

        /// <summary>
        /// Returns the current or next level's StatMod1, plus the item's Value when the skill comes
        /// from an item.
        /// </summary>
        private float GetStatMod(bool nextLevel = false)
        {
            float value = StatMod1;
            if (nextLevel)
            {
                value = StatMod1List.GetValue(Level + 1);
            }
            if (ItemCreator != null)
            {
                value += ItemCreator.Value;
            }
            return value;
        }

        /// <summary>
        /// Flat-modifier skills return the floored modifier, item bonus included. Other skills pass
        /// the raw StatMod1 of the chosen level, without the item bonus, to the character's damage
        /// formula along with this skill's damage types.
        /// </summary>
        public int GetDamage(bool nextLevel = false)
        {
            // This debug setting forces every skill's damage to 0.
            if (Config.DebugMode && Config.SkillsNoDamage)
                return 0;

            float value = GetStatMod(nextLevel);
            if (IsValueMod())
            {
                return Mathf.FloorToInt(value);
            }
            if (nextLevel)
            {
                return Character.GetDamage(StatMod1List.GetValue(Level + 1), DamageTypes);
            }
            return Character.GetDamage(StatMod1, DamageTypes);
        }

        /// <summary>
        /// Flat skills heal the floored modifier. Other skills heal that ratio of maxValue,
        /// truncated; for example, 0.3 of 250 gives 75. The character's armor and research heal
        /// bonuses are then added, floored as one sum.
        /// </summary>
        public int GetHealValue(int maxValue)
        {
            float value = GetStatMod(false);
            int healDmg = 0;
            if (IsValueMod())
            {
                healDmg = Mathf.FloorToInt(value);
            }
            else
            {
                healDmg = (int)(maxValue * value);
            }
            if (Character != null) {
                healDmg += Mathf.FloorToInt(Character.ArmorModificator.Heal + Character.ResearchModificator.Heal);
            }
            return healDmg;
        }

        /// <summary>
        /// Follows the same rule as GetHealValue without the bonuses: a flat amount, or the
        /// truncated share of maxValue.
        /// </summary>
        public int GetChargeValue(int maxValue)
        {
            float value = GetStatMod(false);
            if (IsValueMod())
            {
                return Mathf.FloorToInt(value);
            }
            return (int)(maxValue * value);
        }

        private bool IsValueMod()
        {
            return IsStaticMod;
        }

        /// <summary>
        /// Returns -1 when the skill has no animation, 1 for melee, and 0 otherwise.
        /// </summary>
        public int AttackPositionType()
        {
            if (Anim <= 0)
                return -1;
            if (DamageTypes.Contains(DemageType.Melee))
                return 1;
            return 0;
        }

        public string GetInfo()
        {
            return ReplaceVars(Info);
        }

        public string GetNextLevelInfo()
        {
            return ReplaceVars(NextLevelInfo);
        }

        public bool HasNextLevel()
        {
            return Level < MaxLevel;
        }

        /// <summary>
        /// Splits the text on '|' and treats each piece as a possible key, optionally followed by
        /// ':' and an integer. Recognized keys are replaced by numbers, and the pieces are joined
        /// back without separators, so the '|' marks vanish. For example, "Deals |DMG| damage"
        /// becomes "Deals 120 damage" when GetDamage gives 120. Unknown pieces stay as written,
        /// colon included.
        /// </summary>
        private string ReplaceVars(string inputStr)
        {
            string rStr = inputStr;

            var strParts = rStr.Split('|');
            for (int i = 0; i < strParts.Length; i++)
            {
                var part = strParts[i];
                string key = string.Empty;
                int value = 0;
                var partParts = part.Split(':');
                if (partParts.Length > 1)
                {
                    key = partParts[0];
                    // A number that does not parse leaves value at 0.
                    int.TryParse(partParts[1], out value);
                }
                else
                    if (partParts.Length > 0)
                        key = partParts[0];

                // Current damage
                if (key == "DMG")
                {
                    var strValue = GetDamage(false).ToString();
                    strParts[i] = strValue;
                }
                else

                    // Next level damage 
                    if (key == "DMG_DLT")
                    {
                        string strValue = string.Empty;
                        if (HasNextLevel())
                        {
                            int value1 = GetDamage();
                            int value2 = GetDamage(true);
                            // Shows the gain from the next level; for example, 120 now and 150
                            // next gives "30". At MaxLevel the piece is empty.
                            strValue = (value2 - value1).ToString();
                        }
                        strParts[i] = strValue;
                    }
                    else

                        // Current DOT damage
                        if (key == "DOT_DMG")
                        {
                            string strValue = string.Empty;
                            // For this key and the PRC keys, the number after ':' is the Tid of
                            // another skill of the same character. If no such skill exists, the
                            // piece becomes empty.
                            SkillData skill = Character.GetSkillByTid(value);
                            if (skill != null)
                            {
                                int skillValue = skill.GetDamage();
                                strValue = skillValue.ToString();
                            }
                            strParts[i] = strValue;
                        }
                        else

                            // Current stat modifier 1
                            if (key == "PRC" || key == "PRC_1")
                            {
                                string strValue = string.Empty;
                                SkillData skill = Character.GetSkillByTid(value);
                                if (skill != null)
                                {
                                    // Ratios are shown as percents; for example, 0.25 becomes 25.
                                    float skillValue = skill.StatMod1 * 100;
                                    strValue = skillValue.ToString();
                                }
                                strParts[i] = strValue;
                            }
                            else

                                // Current stat modifier 2
                                if (key == "PRC_2")
                                {
                                    string strValue = string.Empty;
                                    SkillData skill = Character.GetSkillByTid(value);
                                    if (skill != null)
                                    {
                                        float skillValue = skill.StatMod2 * 100;
                                        strValue = skillValue.ToString();
                                    }
                                    strParts[i] = strValue;
                                }
                                else

                                    // Current stat modifier 
                                    if (key == "SELF_PRC")
                                    {
                                        // The SELF_ keys read this skill's own lists and drop the
                                        // sign, so -0.2 shows as 20.
                                        string strValue = Mathf.Abs(StatMod1List.GetValue(Level) * 100).ToString();
                                        strParts[i] = strValue;
                                    }
                                    else

                                        // Current next stat modifier
                                        if (key == "NEXT_PRC")
                                        {
                                            // The NEXT_ keys read whatever GetNextValue returns
                                            // for the current level, also without the sign.
                                            string strValue = Mathf.Abs(StatMod1List.GetNextValue(Level) * 100).ToString();
                                            strParts[i] = strValue;
                                        }
                                        else

                                            // Current stat modifier2 
                                            if (key == "SELF_PRC_2")
                                            {
                                                string strValue = Mathf.Abs(StatMod2List.GetValue(Level) * 100).ToString();
                                                strParts[i] = strValue;
                                            }
                                            else

                                                // Current next stat modifier2
                                                if (key == "NEXT_PRC_2")
                                                {
                                                    string strValue = Mathf.Abs(StatMod2List.GetNextValue(Level) * 100).ToString();
                                                    strParts[i] = strValue;
                                                }
            }
            string result = string.Join(string.Empty, strParts);
            return result;
        }

        /// <summary>
        /// Builds labels for the left column. They use the same keys as RightInfo's values and are
        /// added under the same conditions, so both columns get the same rows in the same order.
        /// </summary>
        private Dictionary<string, string> LeftInfo()
        {
            Dictionary<string, string> leftPart = new Dictionary<string, string>();

            // Target
            leftPart.Add("target", Lang.Transl("Target"));

            // Damage
            if (Type == "action" && GetDamage(false) > 0)
                leftPart.Add("damage", Lang.Transl("Damage"));

            // Chance/crit
            if (Type == "action")
            {
                string value = string.Empty;
                // Chance appears only when HitChance is below 80 and Crit only when CritChanse is
                // above 15; for example, 70 and 20 give "Chance/Crit".
                if (HitChance < 80)
                    value += Lang.Transl("Chance");
                if (CritChanse > 15)
                    value = value + ((value == string.Empty) ? string.Empty : "/") + Lang.Transl("Crit");
                if (value != string.Empty)
                    leftPart.Add("chance-crit", value);
            }

            if (Type == "action_heal")
            {
                leftPart.Add("health", Lang.Transl("Health"));
            }

            // Cooldown/loading
            if (CoolDown > 1)
            {
                // Cooldowns and durations of 1 or less produce no row; StartWithCoolDown picks the
                // loading label instead of cooldown.
                if (StartWithCoolDown)
                {
                    leftPart.Add("loading", Lang.Transl("Loading"));
                }
                else
                {
                    leftPart.Add("cooldown", Lang.Transl("Cooldown"));
                }
            }

            // Duration
            if (Duration > 1)
                leftPart.Add("duration", Lang.Transl("Duration"));

            // Charge
            if (Energy > 0)
                leftPart.Add("charge", Lang.Transl("Charge"));
            return leftPart;
        }

        private Dictionary<string, string> RightInfo()
        {
            Dictionary<string, string> rightPart = new Dictionary<string, string>();

            // Target
            rightPart.Add("target", GetTarget());

            // Damage
            if (Type == "action" && GetDamage(false) > 0)
                rightPart.Add("damage", GetDamage(false).ToString());

            // Chance/crit
            if (Type == "action")
            {
                string value = string.Empty;
                // For example, HitChance 70 and CritChanse 20 give "70%/20%".
                if (HitChance < 80)
                    value += HitChance + "%";
                if (CritChanse > 15)
                    value = value + ((value == string.Empty) ? string.Empty : "/") + CritChanse + "%";
                if (value != string.Empty)
                    rightPart.Add("chance-crit", value);
            }

            // Stat value for action_heal
            if (Type == "action_heal")
            {
                rightPart.Add("health", GetStatInfo());
            }

            // Cooldown/loading
            if (CoolDown > 1)
            {
                if (StartWithCoolDown)
                {
                    rightPart.Add("loading", CoolDown.ToString());
                }
                else
                {
                    rightPart.Add("cooldown", CoolDown.ToString());
                }
            }

            // Duration
            if (Duration > 1)
                rightPart.Add("duration", Duration.ToString());

            // Charge
            if (Energy > 0)
                rightPart.Add("charge", Energy.ToString());

            return rightPart;
        }


        /// <summary>
        /// Flat modifiers show as an integer and ratios as a floored percent; for example, 0.255
        /// gives "25%".
        /// </summary>
        private string GetStatInfo()
        {
            float value = GetStatMod();
            string valueStr = string.Empty;
            if (IsValueMod())
            {
                valueStr = Mathf.FloorToInt(value).ToString();
            }
            else
            {
                valueStr = Mathf.FloorToInt(value * 100) + "%";
            }
            return valueStr;
        }

        /// <summary>
        /// Returns nothing for a missing key, so that row vanishes. Otherwise it returns the color
        /// token, a newline when str already has text, the value, and a reset to white. str must be
        /// the text built so far, since only whether it is empty decides the newline.
        /// </summary>
        private string GetAddInfo(string str, Dictionary<string, string> info, string type, string color = "^CFFFFFFFF")
        {
            if (!info.ContainsKey(type))
                return string.Empty;
            return color + ((str == string.Empty) ? string.Empty : "\n") + info[type] + "^CFFFFFFFF";
        }

        /// <summary>
        /// Markup tokens placed in front of each row of the info columns.
        /// </summary>
        private static readonly string TK_WHITE = "^CFFFFFFFF";
        private static readonly string TK_GREEN = "^C3BFF00FF";
        private static readonly string TK_YELLOW = "^CFFFF0FFF";

        /// <summary>
        /// isShort leaves out the charge and duration rows. GetInfoRightPart must get the same flag
        /// so the two columns stay aligned.
        /// </summary>
        public string GetInfoLeftPart(bool isShort = false)
        {
            Dictionary<string, string> leftPart = LeftInfo();
            string line = string.Empty;
            line = line + GetAddInfo(line, leftPart, "target", TK_WHITE);
            line = line + GetAddInfo(line, leftPart, "damage", TK_WHITE);
            line = line + GetAddInfo(line, leftPart, "chance-crit", TK_WHITE);
            line = line + GetAddInfo(line, leftPart, "health", TK_WHITE);

            if (!isShort)
            {
                line = line + GetAddInfo(line, leftPart, "charge", TK_WHITE);
                line = line + GetAddInfo(line, leftPart, "duration", TK_WHITE);
            }
            line = line + GetAddInfo(line, leftPart, "cooldown", TK_WHITE);
            line = line + GetAddInfo(line, leftPart, "loading", TK_WHITE);
            line = line + GetAddInfo(line, leftPart, "type", TK_WHITE);
            return line;
        }

        /// <summary>
        /// Builds the value column in green, with the same row order as GetInfoLeftPart.
        /// </summary>
        public string GetInfoRightPart(bool isShort = false)
        {
            Dictionary<string, string> rightPart = RightInfo();
            string line = string.Empty;
            line = line + GetAddInfo(line, rightPart, "target", TK_GREEN);
            line = line + GetAddInfo(line, rightPart, "damage", TK_GREEN);
            line = line + GetAddInfo(line, rightPart, "chance-crit", TK_GREEN);
            line = line + GetAddInfo(line, rightPart, "health", TK_GREEN);

            if (!isShort)
            {
                line = line + GetAddInfo(line, rightPart, "charge", TK_GREEN);
                line = line + GetAddInfo(line, rightPart, "duration", TK_GREEN);
            }

            line = line + GetAddInfo(line, rightPart, "cooldown", TK_GREEN);
            line = line + GetAddInfo(line, rightPart, "loading", TK_GREEN);
            line = line + GetAddInfo(line, rightPart, "type", TK_YELLOW);
            return line;
        }

        /// <summary>
        /// Only these three types count as actions; "passive" and any other type do not.
        /// </summary>
        public bool IsActionType()
        {
            return Type == "action" || Type == "action_heal" || Type == "action_charge";
        }

        public bool IsItemCreate()
        {
            return ItemCreator != null;
        }

        /// <summary>
        /// Every value after None follows declaration order, so inserting or reordering members
        /// changes the numbers they stand for.
        /// </summary>
        public enum DemageType
        {
            None = 0,
            Ranged,
            Energy,
            Tech,
            Explosive,
            Buff,
            Gun,
            Debuff,
            Melee,
            Fire,
            Radiatian,
            Laser,
            Ice,
            Slashing,
            Sonic,
            Water,
            Plasma,
            Toxic,
            Counter
        }

        public enum TargetType
        {
            Self = 0,
            OneEnemy,
            OneAlly,
            AllEnemies,
            AllAllies,
            /// <summary>
            /// An alias with the same value as Self, not a separate target.
            /// </summary>
            Possitive = Self
        }

        public enum ShutDownType
        {
            None = 0,
            StartStep,
            FinishStep,
            Activate,
            Skill,
            Hit
        }
    }
}
