/*
 * None and Unset are aliases of Base, so all three equal zero.
 */
namespace App.Controller.Characters
{
    public enum GradeTypes
    {
        Base,
        Common,
        Silver,
        Gold,
        Elite,
        None = Base,
        Unset = Base
    }
}
