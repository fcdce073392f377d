/*
 * Lists combat character animation states, with Attack as the zero default.
 */
namespace App.View.Combat
{
    public enum CharacterAnimation
    {
        Attack,
        Block,
        Dead,
        Finish,
        Normal,
        Hit,
    }
}
