/*
 * Always reports Ranged as the blocked damage type; it is the unconditional form of
 * ChanceDisableAttackRanged.
 */
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class DisableAttackRanged : BaseEffect
    {
        public DisableAttackRanged()
            : base()
        {

        }

        public override SkillData.DemageType GetBlockedType()
        {
            return SkillData.DemageType.Ranged;
        }
    }
}
