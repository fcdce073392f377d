/*
 * A tournament league and its divisions; TournamentController searches every league's DivisionList
 * for a division's Id.
 */
using System.Collections.Generic;

namespace App.Controller.Tournament
{
    public class LeagueData
    {
        public int Number = 0;
        public string Title = string.Empty;
        public List<DivisionData> DivisionList = new List<DivisionData>();
    }
}
