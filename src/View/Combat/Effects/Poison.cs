/*
 * Behaves exactly as BaseDot, adding no members.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class Poison : BaseDot
    {
        public Poison()
            : base()
        {

        }
    }
}
