using System.Collections.Generic;
using UnityEngine;

namespace App.Controller.Tournament
{
    /// <summary>
    /// The player's tournament (user_pvp_arena_info), the rating, the rivals and the leagues.
    /// ServerTime was the server's clock at AddServerTime, the local Time.time then.
    /// </summary>
    public class TournamentData
    {
        public int Position = 0;
        public int PvpRating = 0;
        public int CurrentDivision = 0;
        public int CountWinWeek = 0;
        public int CountBestWinWeek = 0;
        public int CountAllWin = 0;
        public int CountAllGame = 0;
        public int EndWeekTime = 0;
        public int ServerTime = 0;
        public int AddServerTime = 0;

        public List<TournamentUserData> Rating = new List<TournamentUserData>();
        public List<TournamentUserData> Enemies = new List<TournamentUserData>();
        public List<LeagueData> Leagues = new List<LeagueData>();

        /// <summary>
        /// Seconds to the end of the tournament week; 0 once it is over.
        /// </summary>
        public int GetTimeLeft()
        {
            return Mathf.Max(0, EndWeekTime - ServerTime - Mathf.FloorToInt(Time.time - AddServerTime));
        }
    }
}
