/*
 * IsStun always returns true and calls AddActivateSkill only when showEffect is set; finishing an
 * attack also calls AddActivateSkill on the target.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
	public class Stunned : BaseEffect
	{
		public Stunned() : base()
		{
		}

		public override bool IsStun(bool showEffect)
		{
			if (showEffect) _charTarget.AddActivateSkill(Skill);
			return true;
		}

        public override void ActivateOnFinishAttack()
		{
			_charTarget.AddActivateSkill(Skill);
		}


        /// <summary>
        /// The stun cannot be added to the caster itself, to allies, or to a target that has an
        /// ImmunityStun effect.
        /// </summary>
        public override bool CanAddEffect(CharacterData creator, CharacterData target, bool isAlly, bool self)
        {
            if (self) return false;
            if (isAlly) return false;
            BaseEffectData eff = target.EffectModificator.GetEffectByClassName("ImmunityStun");
            if (eff == null) return true;
            return false;
        }
    }
}
