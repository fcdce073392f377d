/*
 * Returns StatMod1 as an attack value only on the positive side, and only for an incoming skill
 * whose Class is exactly "EnergyVolley"; it then records the skill on the creator.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class EnergyVolleyFocus : BaseEffect
    {
        public EnergyVolleyFocus()
            : base()
        {

        }

        public override float GetMultipleAttack(BaseEffectData effect, bool positive)
        {
            if(positive && effect.Skill.Class == "EnergyVolley")
            {
                _charCreator.AddActivateSkill(Skill);
                return Skill.StatMod1;
            }
            return 0;
        }
    }
}
