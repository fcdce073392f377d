/*
 * A damage-over-time effect that returns StatMod2 as an attack value when positive is false. Each
 * such query logs that value and records the skill on the target.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class DotIncDamageEnemy : BaseDot
    {
        public DotIncDamageEnemy()
            : base()
        {
           
        }

        public override float GetMultipleAttack(BaseEffectData effect, bool positive)
        {
            if (!positive)
            {
                UnityEngine.Debug.Log("GetMultipleAttack: " + Skill.StatMod2);
                _charTarget.AddActivateSkill(Skill);
                return Skill.StatMod2;
            }
            else
            {
                return 0f;
            }
        }
    }
}
