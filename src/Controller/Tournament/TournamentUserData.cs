using App.Controller.Characters;

namespace App.Controller.Tournament
{
    /// <summary>
    /// A player in the tournament rating or among the rivals (who also bring their Team).
    /// </summary>
    public class TournamentUserData
    {
        public string Uid = string.Empty;
        public string Name = string.Empty;
        public string Photo = string.Empty;
        public int PvpRating = 0;
        public int WinCount = 0;
        public int Position = 0;
        public CharTeamData Team = new CharTeamData();
    }
}
