using System.Collections.Generic;
using App.Controller.Items;

namespace App.Controller.Tournament
{
    /// <summary>
    /// A division of a league, for pvp ratings from StartPvpRating to EndPvpRating. GrantedAward[i]
    /// is given after GrantedAwardNeedCounts[i] wins.
    /// </summary>
    public class DivisionData
    {
        public int Id = 0;
        public int Number = 0;
        public string Title = string.Empty;
        public LeagueData League = null;
        public int StartPvpRating = 0;
        public int EndPvpRating = 0;
        public AwardData ChampionAward = new AwardData();
        public List<AwardData> GrantedAward = new List<AwardData>();
        public List<int> GrantedAwardNeedCounts = new List<int>();
    }
}
