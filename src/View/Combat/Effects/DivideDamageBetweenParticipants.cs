/*
 * Returns 0.5 as an attack divider when the incoming damage, taken as a health percentage of its
 * target, exceeds StatMod1; otherwise it returns 0.
 */
using App.Controller.Characters;
using App.Controller.Skills;

namespace App.View.Combat.Effects
{
    public class DivideDamageBetweenParticipants : BaseEffect
    {
        public DivideDamageBetweenParticipants()
            : base()
        {

        }

        public override float GetDividerAttack(BaseEffect effect, bool positive)
        {
            var attacker = effect.GetCreatorCharacter();
            var target = effect.GetTargetCharacter();
            // Taking the absolute value lets a negative health change count too. For example, a
            // PercentHealth of 40 against a StatMod1 of 25 records the skill on the attacker and
            // returns 0.5.
            var damage = UnityEngine.Mathf.Abs(effect.GetDamageValue());
            int ph = target.PercentHealth(damage);

            if (ph > Skill.StatMod1)
            {
                attacker.AddActivateSkill(Skill);
                return 0.5f;
            }
            return 0f;
        }
    }
}
