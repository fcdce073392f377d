/*
 * Negative-side counterpart of CritChanseAdd: records the skill on the target and returns the
 * incoming effect's StatMod1 as a hit-chance value; positive calls return 0.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class CritChanseReduce : BaseEffect
    {
        public CritChanseReduce()
            : base()
        {

        }
        public override float GetMultipleHitChance(BaseEffectData effect, bool positive)
        {
            if (!positive)
            {
                _charTarget.AddActivateSkill(Skill);
                return effect.Skill.StatMod1;
            }
            else
            {
                return 0f;
            }

        }
    }
}
