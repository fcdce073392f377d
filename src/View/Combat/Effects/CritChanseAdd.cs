/*
 * Overrides the hit-chance hook. On the positive side it records the skill on the creator and
 * returns StatMod1 of the incoming effect's skill, not of its own Skill.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class CritChanseAdd : BaseEffect
    {
        public CritChanseAdd()
            : base()
        {
            
        }
        public override float GetMultipleHitChance(BaseEffectData effect, bool positive)
        {
            if (positive)
            {
                _charCreator.AddActivateSkill(Skill);
                return effect.Skill.StatMod1;
            }
            else
            {
                return 0f;
            }
           
        }
    }
}
