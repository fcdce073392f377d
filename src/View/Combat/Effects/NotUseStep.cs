/*
 * Returns false from IsUseStep on every call and overrides nothing else.
 */
using App.Controller.Characters;

namespace App.View.Combat.Effects
{
    public class NotUseStep : BaseEffect
    {
        public override bool IsUseStep()
        {
            return false;
        }
    }
}
