/*
 * Replaces BaseHitChanceEffect's rule without calling it. StatMod1 is returned, and the skill
 * recorded on the creator, only when positive is false and the incoming skill deals Ranged damage.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class DecHitChanceDamageRanged : BaseHitChanceEffect
    {
        public DecHitChanceDamageRanged()
            : base()
        {
            
        }

        public override float GetMultipleHitChance(BaseEffectData effect, bool positive)
        {
            if (positive || !effect.Skill.DamageTypes.Contains(SkillData.DemageType.Ranged))
                return 0;
            
            _charCreator.AddActivateSkill(Skill);
            
            return Skill.StatMod1;
        }
    }
}
