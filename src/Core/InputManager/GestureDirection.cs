/*
 * Lists gesture directions: All, the two axes, then the four single directions.
 */
namespace App.Core.InputManager
{
    public enum GestureDirection
    {
        All,
        Horizontal,
        Vertical,
        Left,
        Right,
        Up,
        Down
    }
}
