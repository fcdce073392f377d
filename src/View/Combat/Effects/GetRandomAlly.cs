/*
 * Extends Nothing and changes only GetRandomTarget, which always returns 1.
 */
namespace App.View.Combat.Effects
{
    public class GetRandomAlly : Nothing
    {
        public GetRandomAlly()
            : base()
        {

        }


        public override int GetRandomTarget()
        {

            return 1;
        }
    }
}
