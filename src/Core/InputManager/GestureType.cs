/*
 * Tap is value zero, so an unassigned GestureType reads as Tap, not Undefined.
 */
namespace App.Core.InputManager
{
    public enum GestureType
    {
        Tap,
        DoubleTap,
        LongPress,
        Pinch,
        Swipe,
        Rotation,
        Undefined
    }
}
