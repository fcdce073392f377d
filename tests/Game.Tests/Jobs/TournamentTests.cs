using System;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// Job 7: the tournament, open once its research is done: division, league and rating, the
    /// rivals after the refresh, and a fight with one of them through team selection.
    /// </summary>
    public class TournamentTests
    {
        [Fact]
        public void TournamentShowsDivisionAndRivalsAndAttackStartsAPvpFight()
        {
            string output = Account.RunPlayer("until MainInterface\nwait 200\ntap MainMenu/Buttons/Button1\nuntil Tournament\nwait 100\n"
                + "tap TypeButton0\nwait 60\ntap TypeButton1\nwait 60\ndump Tournament\n"
                + "tap Item1/AttackButton\nuntil TeamSelectionWindow\nwait 100\ntap TeamSelection/StartButton\nuntil CombatContainer\nuntil RightTeamBox\nwait 30\ndump RightTeamBox\nquit\n",
                "completeTutorial", "claimDailyLoginReward",
                "startResearch&research_id=1", "instantCompleteResearch&research_id=1",
                "startResearch&research_id=2", "instantCompleteResearch&research_id=2");

            Assert.DoesNotContain("Error:", output);
            Assert.Contains("LeagueText \"Bronze league\"", output);
            Assert.Contains("DivisionText \"Bronze III\"", output);
            Assert.Contains("Rating: ^CFFD200FF50", output);
            Assert.Contains("ItemNameText \"Energy cell\"", output);
            Assert.Contains("NameText \"Nova\"", output);
            Assert.Contains("NameText \"Orion\"", output);
            Assert.Contains("until CombatContainer: ok", output);
            Assert.Contains("[Ads] event mission_start", output);
            string rivals = output.Substring(output.LastIndexOf("RightTeamBox", StringComparison.Ordinal));
            Assert.Contains("Character3", rivals);
        }
    }
}
