/*
 * A HitEffect subclass with no members of its own.
 */
namespace App.View.Combat.Effects
{
    public class EnergyVolley : HitEffect
    {
        public EnergyVolley()
            : base()
        {
            
        }
    }
}
