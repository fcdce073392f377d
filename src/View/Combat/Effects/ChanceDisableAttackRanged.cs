/*
 * Each call rolls once against StatMod1 as a fraction. It returns Ranged as the blocked damage
 * type on success and None otherwise, so repeated calls can give different answers.
 */
using App.Controller.Skills;
using UnityEngine;

namespace App.View.Combat.Effects
{
    public class ChanceDisableAttackRanged : BaseEffect
    {
        public ChanceDisableAttackRanged()
            : base()
        {

        }

        public override SkillData.DemageType GetBlockedType()
        {
            if (Random.value <= Skill.StatMod1)
            {
                return SkillData.DemageType.Ranged;
            }
            else
            {
                return SkillData.DemageType.None;
            }
        }
    }
}
