using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    /// <summary>
    /// Changes incoming damage by StatMod1, but only for skills that deal Counter damage.
    /// </summary>
    public class DecDamageCounter : BaseEffect
    {
        public DecDamageCounter() : base()
        {
            
        }

        public override float GetMultipleAttack(App.Controller.Characters.BaseEffectData effect, bool positive)
        {
            if(!positive && effect.Skill.DamageTypes.Contains(SkillData.DemageType.Counter))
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
