/*
 * Lists weapon positions; Top is zero, so it is the default value.
 */
namespace App.View.Combat
{
    public enum CharacterWeapoonType
    {
        Top,
        Left,
        Right,
    }
}
