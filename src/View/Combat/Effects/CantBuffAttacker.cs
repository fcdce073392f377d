/*
 * CanBuff returns false when called with positive true and true otherwise, without reading the
 * effect argument or recording an activation.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class CantBuffAttacker : BaseEffect
    {
        public CantBuffAttacker()
            : base()
        {

        }

        public override bool CanBuff(BaseEffectData effect, bool positive)
        {
            if (positive)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
