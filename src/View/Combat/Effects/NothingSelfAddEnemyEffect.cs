/*
 * When a skill is self-applied, its linked buff and debuff skills are applied to living enemies.
 * The code collects living members of the creator's enemy team, then takes each enabled effect
 * skill whose TriggerSkill equals this skill's Tid and activates a new effect for each target,
 * with the creator as the source.
 */
using System;
using System.Collections.Generic;
using App.Controller.Characters;
using App.Controller.Skills;
using UnityEngine;

namespace App.View.Combat.Effects
{
	public class NothingSelfAddEnemyEffect : Nothing
    {

        public override bool OnDamageAction()
        {
            // Runs only when creator and target are the same character; any other target returns
            // false and nothing is applied.
            if (_charCreator != _charTarget) return false;
            var aliveTargets = new List<CharacterData>();
            var team = _charCreator.EnemyTeam;
            if (team != null)
            {
                foreach (var character in team.GetCharList())
                {
                    if (character != null && !character.IsDie()) aliveTargets.Add(character);
                }
            }

            // If the enemy team is null or no enemy is alive, the method returns false before any
            // skill is examined.
            if (aliveTargets.Count <= 0) return false;

            var skills = _charCreator.GetEnabledEffectSkill();
            foreach (var skill in skills)
            {
                if (skill.Type != "buff" && skill.Type != "debuff") continue;
                if (skill.TriggerSkill != Skill.Tid) continue;
                if (skill.Target == SkillData.TargetType.AllEnemies)
                {
                    // AllEnemies skills get a separate GetEffect instance for each living enemy;
                    // if GetEffect returns null, only that target is skipped.
                    foreach (var target in aliveTargets)
                    {
                        var eff = SkillController.GetEffect(skill);
                        if (eff != null)
                        {
                            eff.Activate(_charCreator, target);
                            target.AddActivateSkill(eff.Skill);
                        }
                    }
                }

                if (skill.Target == SkillData.TargetType.OneEnemy)
                {
                    // Picks one living enemy at random: with 3 alive and Random.value at 0.5,
                    // floor(1.5) gives index 1.
                    var targetData = aliveTargets[Mathf.FloorToInt(aliveTargets.Count*UnityEngine.Random.value)];
                    var eff = SkillController.GetEffect(skill);
                    if (eff != null)
                    {
                        eff.Activate(_charCreator, targetData);
                        targetData.AddActivateSkill(eff.Skill);
                    }
                }
            }

            return true;
        }
    }
}
