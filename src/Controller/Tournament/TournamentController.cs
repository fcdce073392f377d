using System.Collections.Generic;
using App.Controller.Laboratory;
using App.Data;
using App.Server;

namespace App.Controller.Tournament
{
    public static class TournamentController
    {
        public static List<TournamentUserData> GetRating()
        {
            return AppData.Tournament.Rating;
        }

        public static List<TournamentUserData> GetEnemies()
        {
            return AppData.Tournament.Enemies;
        }

        public static DivisionData GetCurrentDivision()
        {
            return GetDivisionById(AppData.Tournament.CurrentDivision);
        }

        /// <summary>
        /// The next division is taken to have the current Id plus one; null at the top one.
        /// </summary>
        public static DivisionData GetNextDivision()
        {
            return GetDivisionById(AppData.Tournament.CurrentDivision + 1);
        }

        /// <summary>
        /// The reply's league_template_list dispatches ServerTournament.
        /// </summary>
        public static void RefreshUserTournament()
        {
            ServerRequest.RefreshUserTournament();
        }

        /// <summary>
        /// The tournament opens with the research tagged open_tournament.
        /// </summary>
        public static bool IsEnabledInGame()
        {
            return ResearchController.IsOpenTournament();
        }

        private static DivisionData GetDivisionById(int id)
        {
            foreach (LeagueData league in AppData.Tournament.Leagues)
            {
                foreach (DivisionData division in league.DivisionList)
                {
                    if (division.Id == id)
                    {
                        return division;
                    }
                }
            }

            return null;
        }
    }
}
