/*
 * Holds one mission's settings and its progress as public fields, and derives state and display
 * answers from them. IsWin, IsComplete, IsStarted and PercentProgress all compare Count with
 * Progress, with IsWin also requiring Open. Difficulty feeds the two label methods, and
 * RequiredOpenType with RequiredOpenValues feed the research checks. None of the methods change
 * state: callers set the fields and then query them.
 */
using System;
using System.Collections.Generic;
using App.Controller.Combat;
using App.Controller.Items;
using App.Controller.Social;
using App.Controller.Tournament;
using App.View.Windows;

namespace App.Controller.Locations
{
    /// <summary>
    /// Миссия
    /// </summary>
    public class MissionData
    {
        #region Перечисления

        public enum MissionType
        {
            Normal,
            Boss,
            HeroikBoss
        }

        #endregion

        #region Переменные

        /// <summary>
        /// Defaults to 15 and is returned unchanged by GetItemChance.
        /// </summary>
        public int Chance = 15;
        public CombatRequestData CombatRequest;
        public int Count;
        public int Difficulty;
        public Dictionary<int, int[]> EnemyList = new Dictionary<int, int[]>();
        public int Energy;
        public int Exp;
        public string Face = string.Empty;
        public int Gold;
        public int Id;
        public bool IsBossCombat;
        public bool IsJoinToBossCombat;
        public bool IsReturnOnStartGame;
        public bool IsReturnToBossCombat;
        public List<ItemData> ListItems = new List<ItemData>();

        public int LocationId;
        public bool Open;
        public int PointId;
        public int Progress;
        public string RequiredType = string.Empty;
        public string ReqDescription = string.Empty;
        public List<FriendData> SelectedFriends = new List<FriendData>();
        public bool IsSupport;
        public TournamentUserData TournamentUser;
        public string Title = string.Empty;
        public string Description = string.Empty;
        public App.Controller.Characters.CharacterData AllyNpc;

        public string RequiredOpenType = string.Empty;

        public Dictionary<int, int> RequiredOpenValues = new Dictionary<int, int>();


        #endregion

        /// <summary>
        /// Была ли выиграна хотя бы раз
        /// </summary>
        public bool IsWin()
        {
            // Both conditions must hold, so a closed mission with Count 5 still returns false.
            return Open && Count > 0;
        }

        public bool IsComplete()
        {
            // With Progress 0 this is true even when Count is 0, since 0 >= 0.
            return Count >= Progress;
        }

        public bool IsStarted()
        {
            return Count >= 1;
        }

        public int GetItemChance()
        {
            return Chance;
        }

        /// <summary>
        /// deltaCount lets a caller preview the percent after adding or removing counts without
        /// changing Count.
        /// </summary>
        public int PercentProgress(int deltaCount = 0)
        {
            // Guards the division below, so a mission with no target reports 0 percent.
            if (Progress == 0)
                return 0;
            var count = Count + deltaCount;
            // A negative delta larger than Count is clamped, so the result never drops below 0.
            if (count < 0)
            {
                count = 0;
            }
            // Integer division truncates. For example, Count 2 and Progress 3 give 200 / 3 = 66,
            // not 67.
            var percent = ((count)*100)/Progress;
            // Overshooting is capped. For example, Count 5 and Progress 3 give 166, which becomes
            // 100.
            if (percent > 100)
            {
                percent = 100;
            }
            return percent;
        }

        /// <summary>
        /// Сложность миссии
        /// </summary>
        public string GetDifficulty()
        {
            // The default "Medium" covers Difficulty 0 and negative values, and every value of 3
            // or above maps to "Hard".
            var type = "Medium";
            if (Difficulty == 1)
            {
                type = "Easy";
            }
            if (Difficulty == 2)
            {
                type = "Medium";
            }
            if (Difficulty >= 3)
            {
                type = "Hard";
            }
            return type;
        }

        public string GetMissionType()
        {
            // Returns the same strings for the same Difficulty values as GetDifficulty.
            var type = "Medium";
            if (Difficulty == 1)
            {
                type = "Easy";
            }
            if (Difficulty == 2)
            {
                type = "Medium";
            }
            if (Difficulty >= 3)
            {
                type = "Hard";
            }
            return type;
        }

        /// <summary>
        /// Является ли миссия турнирной
        /// </summary>
        public bool IsTournament()
        {
            return Id == 1000;
        }

        public string GetFaceLink()
        {
            // Builds a relative path by prefixing the folder, so an empty Face yields only the
            // folder path.
            return "Images/Missions/" + Face;
        }

        public bool IsResearch()
        {
            return RequiredOpenType == "research";
        }

        /// <summary>
        /// Returns the key of the first entry the dictionary enumeration yields, ignoring its
        /// value, or -1 when RequiredOpenValues is empty.
        /// </summary>
        public int ResearchId()
        {
            foreach (var item in RequiredOpenValues)
            {
                return item.Key;
            }
            return -1;
        }
    }
}
