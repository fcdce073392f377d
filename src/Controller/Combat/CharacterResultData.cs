/*
 * Holds one character's damage, experience and level-up flag after a fight.
 */
namespace App.Controller.Combat
{
    public class CharacterResultData
    {
        public int Id;
        public int Damage;
        public int Exp;
        public bool IsNewLevel;
        
        public CharacterResultData()
        {}
    }
}
