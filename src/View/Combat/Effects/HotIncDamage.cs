/*
 * Same behavior as HotIncAttack: heals over time and, on the positive side, returns StatMod2 as an
 * attack value and records the skill on the creator.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class HotIncDamage : BaseHotEffect
    {
        public HotIncDamage()
            : base()
        {

        }


        public override float GetMultipleAttack(BaseEffectData effect, bool positive)
        {
            if (positive)
            {
                _charCreator.AddActivateSkill(Skill);
               return Skill.StatMod2;
            }
            else
            {
               return 0f;
            }
         
        }
    }
}
