/*
 * Holds a team of at most three characters in fixed slots, with null marking an empty slot.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Controller.Characters
{
    public class CharTeamData
    {
        private List<CharacterData> _charList = new List<CharacterData>();

        private int _numMaxChar = 3;

        /// <summary>
        /// Slots are pre-filled with null so indices stay fixed; AddCharacter fills the first empty
        /// slot, and a fourth add is ignored.
        /// </summary>
        public CharTeamData()
        {
            _charList = new List<CharacterData>();
            for(int i = 0; i < _numMaxChar; i++)
            {
                _charList.Add(null);
            }
        }

        /// <summary>
        /// Every present character's energy, scaled by 0.1, must be at least energy; e.g. GetEnergy
        /// 45 gives 4.5, which passes for 4 and fails for 5. An empty team returns true.
        /// </summary>
        public bool HasRequiredEnergy(int energy)
        {
            foreach(CharacterData data in this._charList)
            {
                if(data != null)
                {
                    if(data.GetEnergy() * 0.1f < energy)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public void AddCharacter(CharacterData character)
        {
            for(int i = 0; i < _numMaxChar; i++)
            {
                if(_charList[i] == null)
                {
                    _charList[i] = character;
                    return;
                }
            }
        }

        public List<CharacterData> GetCharList()
        {
            return _charList;
        }

        /// <summary>
        /// A negative index is not guarded and throws ArgumentOutOfRangeException.
        /// </summary>
        public CharacterData GetCharacterByNum(int i)
        {
            if(i < _charList.Count)
                return _charList[i];
            return null;
        }
    }
}
