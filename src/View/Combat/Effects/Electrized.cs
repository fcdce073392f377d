/*
 * A damage-over-time effect that refuses criticals on the positive side, recording the skill on
 * the creator. Its OnActivate override only calls the base version and adds nothing.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class Electrized : BaseDot
    {
        public Electrized()
            : base()
        {

        }

        public  override void OnActivate()
        {
            base.OnActivate();
        }



        public override bool CanBeCritical(BaseEffectData effect, bool positive)
        {
            if(positive)
            {
                _charCreator.AddActivateSkill(Skill);
                return  false;
            }
            else
            {
                return true;
            }
        }
    }
}
