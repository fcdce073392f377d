/*
 * Serves skill operations that reach beyond one SkillData: learning a level, building short stat
 * text, picking a background sprite name, and creating a combat effect object by reflection.
 * LearnSkill first reports the new level to the server and a trigger. It then updates the local
 * character only when a point can be spent, and announces the change with an AppEvents dispatch.
 * GetEffect turns the skill's Class into a type name in App.View.Combat.Effects, builds that type
 * through its parameterless constructor and calls Init with the skill. The general lookups search
 * skill data stored under character 0 and build a SkillData for the given character from the
 * match.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using App.Controller.Characters;
using App.Data;
using App.Server;
using App.View.Combat.Effects;
using App.Core.EventManager;
using UnityEngine;
using App.Controller.Quests;
using App.Localization;
using App.Core.DisplayManager;

namespace App.Controller.Skills
{
    public static class SkillController
    {
        public static void LearnSkill(CharacterData character, SkillData skill)
        {
            // Null or maxed skills are ignored, so the server is never asked for a level above
            // MaxLevel.
            if (skill == null || skill.Level >= skill.MaxLevel)
                return;
            // The server request and the trigger go out before the local checks below, so they are
            // sent even when no skill point is spent locally.
            ServerRequest.LearnCharacterSkill(character.Id, skill.Tid, skill.Level + 1);
            TriggerController.Add("learn_skill", skill.Tid.ToString(), 1);
            // Local state changes only while a level remains and a point is available; one point
            // buys exactly one level.
            if (skill.HasNextLevel() && character.SkillPoints.Value > 0)
            {
                character.SkillPoints.Value--;
                // Level 0 means not yet learned. The first learning sets it to 1 and opens each of
                // the character's skills whose RequiredSkill is this Tid and which is still at 0.
                // For example, learning Tid 12 sets level 1 on any locked skill with RequiredSkill
                // 12.
                if (skill.Level > 0)
                    skill.Level++;
                else
                {
                    skill.Level = 1;
                    foreach (var _skill in character.Skills)
                        if (_skill.RequiredSkill == skill.Tid && _skill.Level == 0)
                            _skill.Level = 1;
                }

                // Listeners are told only after both the levels and the points have changed
                // locally.
                AppEvents.Dispatch(AppEventType.ServerCharacters);
            }
        }


        /// <summary>
        /// Builds one line per positive value (damage, energy, cooldown, duration), joined by
        /// newlines, with translated labels unless showText is false. For example, 120, 3, 0 and 2
        /// give "Attack: 120\nEnergy: 3\nDuration: 2". A null skill gives an empty string.
        /// </summary>
        public static string GetSkillInfo(SkillData skill, bool showText = true)
        {
            if (skill == null)
                return string.Empty;
            string info = string.Empty;
            int value;

            // This is the current level's damage; GetDamage returns 0 in debug no-damage mode,
            // which hides the line.
            value = skill.GetDamage(false);

            if (value > 0)
            {
                // A newline is added only once a line is already present, so the text has no
                // leading or trailing separator.
                info = info + ((info == string.Empty) ? string.Empty : "\n") + (showText ? Lang.Transl("Attack:") + " " : string.Empty) + value;
            }

            value = skill.Energy;

            if (value > 0)
            {
                info = info + ((info == string.Empty) ? string.Empty : "\n") + (showText ? Lang.Transl("Energy:") + " " : string.Empty) + value;
            }

            value = skill.CoolDown;

            if (value > 0)
            {
                info = info + ((info == string.Empty) ? string.Empty : "\n") + (showText ? Lang.Transl("Cooldown:") + " " : string.Empty) + value;
            }

            value = skill.Duration;

            if (value > 0)
            {
                info = info + ((info == string.Empty) ? string.Empty : "\n") + (showText ? Lang.Transl("Duration:") + " " : string.Empty) + value;
            }

            return info;
        }

        public static string GetBgSpriteName(SkillData skill)
        {
            string bgSpriteName = "black_stripe";

            // The passive type is checked before the target: passive gives blue_star, a self or
            // ally target gives green_stripe, and any other skill gives red_star.
            if ((skill.Type == "passive"))
            {
                bgSpriteName = "blue_star";
            }
            else if (skill.IsPossitive())
            {
                bgSpriteName = "green_stripe";
            }
            else
            {
                bgSpriteName = "red_star";
            }


            return bgSpriteName;
        }

        public static BaseEffect GetEffect(SkillData skill)
        {
            if (skill == null)
                return null;
            BaseEffect effect = null;
            // With throwOnError false and ignoreCase true, Type.GetType returns null instead of
            // throwing. A name without an assembly qualifier is looked up in the calling assembly
            // and the core library.
            Type type = Type.GetType(GetClassName(skill.Class), false, true);
            if (type != null)
            {
                // Only a public parameterless constructor is used; a type without one, or one not
                // derived from BaseEffect, leaves effect null.
                ConstructorInfo ctor = type.GetConstructor(new Type[] { });
                if (ctor != null)
                {
                    object instance = ctor.Invoke(new object[] { });
                    effect = instance as BaseEffect;
                }
            }
            else
            {
                Debug.Log("no type " + skill.Class + " " + skill.Character.Name + " (" + skill.Title);
            }
            if (effect != null)
            {
                // Init binds the new effect to this skill. It is skipped when no effect was built,
                // so callers must handle a null result.
                effect.Init(skill);
            }
            return effect;
        }

        /// <summary>
        /// Several skill classes share one effect class: three healing names map to HealEffect and
        /// three energy names to EnergyEffect, and any other name is used as given. For example,
        /// "TeamHeal" gives "App.View.Combat.Effects.HealEffect".
        /// </summary>
        private static string GetClassName(string name)
        {
            string className = name;
            if (name == "Resurection" || name == "SimpleHeal" || name == "TeamHeal")
                className = "HealEffect";

            if (name == "EnergySelf" || name == "EnergyAlly" || name == "EnergyAll")
                className = "EnergyEffect";

            return "App.View.Combat.Effects." + className;
        }

        /// <summary>
        /// Looks the skill up among the character's own skills by class name; a null character or
        /// no match gives null.
        /// </summary>
        public static BaseEffect GetEffectBySkill(CharacterData character, string name)
        {
            if (character == null)
                return null;
            SkillData skill = character.GetSkilByClassName(name);
            if (skill == null)
                return null;

            return GetEffect(skill);
        }

        /// <summary>
        /// Works like GetEffectBySkill, but for the shared skill set that GetGeneralSkill searches.
        /// </summary>
        public static BaseEffect GetGeneralEffect(CharacterData character, string name)
        {
            SkillData skill = GetGeneralSkill(character, name);
            if (skill == null)
                return null;
            return GetEffect(skill);
        }

        /// <summary>
        /// Scans the skill data stored for character id 0: a dictionary of groups, each mapping to
        /// dictionaries of skill fields. The entry whose "tclass" equals className becomes a
        /// SkillData bound to the given character.
        /// </summary>
        public static SkillData GetGeneralSkill(CharacterData character, string className)
        {
            Dictionary<string, object> skillsList = AppData.GetSkillsByCharacter(0);
            SkillData skill = null;
            foreach (var _class in skillsList)
            {
                var skills = (_class.Value as Dictionary<string, object>);
                foreach (var _skill in skills)
                {
                    var sourceSkill = (_skill.Value as Dictionary<string, object>);
                    // The loops never break, so when several entries match, the last one visited
                    // wins. Each entry needs a "tclass" key, because the dictionary indexer throws
                    // when a key is missing.
                    if (sourceSkill != null && AppData.ToString(sourceSkill["tclass"]) == className)
                    {
                        skill = AppData.ObjectToSkillData(character, sourceSkill, false);
                    }
                }
            }
            return skill;
        }

        /// <summary>
        /// Runs the same scan as GetGeneralSkill but matches the "title" field; here too the last
        /// match wins.
        /// </summary>
        public static SkillData GetGeneralSkillByName(CharacterData character, string name)
        {
            Dictionary<string, object> skillsList = AppData.GetSkillsByCharacter(0);
            SkillData skill = null;
            foreach (var _class in skillsList)
            {
                var skills = (_class.Value as Dictionary<string, object>);
                foreach (var _skill in skills)
                {
                    var sourceSkill = (_skill.Value as Dictionary<string, object>);
                    if (sourceSkill != null && AppData.ToString(sourceSkill["title"]) == name)
                    {
                        skill = AppData.ObjectToSkillData(character, sourceSkill, false);
                    }
                }
            }
            return skill;
        }
    }
}
