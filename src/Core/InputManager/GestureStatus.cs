/*
 * Lists gesture lifecycle states, with Possible as the zero default.
 */
namespace App.Core.InputManager
{
    public enum GestureStatus
    {
        Possible,
        Start,
        Cancel,
        Finish,
        Activate,
        Move
    }
}
