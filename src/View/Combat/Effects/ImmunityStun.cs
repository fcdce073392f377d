/*
 * Adds no members beyond its constructor, so it behaves as BaseEffect.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class ImmunityStun : BaseEffect
    {
        public ImmunityStun()
            : base()
        {

        }
    }
}
