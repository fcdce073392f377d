using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    /// <summary>
    /// Applies only when this effect's own skill lists the Counter damage type. The incoming skill
    /// is not checked.
    /// </summary>
    public class DecDamageCounter : BaseEffect
    {
        public DecDamageCounter() : base()
        {
            
        }

        public override float GetMultipleAttack(App.Controller.Characters.BaseEffectData effect, bool positive)
        {
            if(!positive && Skill.DamageTypes.Contains(SkillData.DemageType.Counter))
            {

                _charTarget.AddActivateSkill(Skill);
               return Skill.StatMod1;
            }
            else
            {
               return 0f;
            }
        }
    }
}
