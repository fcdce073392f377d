using System;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// The tournament, open once its research is done: division, league and rating, the
    /// rivals at the first open, the rating list, and a fight won against one of them through team
    /// selection, whose result gives the rating.
    /// </summary>
    public class TournamentTests
    {
        [Fact]
        public void TournamentShowsDivisionAndRivalsAndAttackStartsAPvpFight()
        {
            string output = Account.RunPlayer("until MainInterface\nwait 200\ntap MainMenu/Buttons/Button1\nuntil Tournament\nwait 100\ndump Tournament\n"
                + "tap TypeButton0\nwait 60\ndump RatingPanel\ntap TypeButton1\nwait 60\n"
                + "tap Item1/AttackButton\nuntil TeamSelectionWindow\nwait 100\ntap TeamSelection/StartButton\nuntil CombatContainer\nuntil RightTeamBox\nwait 30\ndump RightTeamBox\n"
                + CombatTests.Fight + CombatTests.Fight + "until CombatResult 600\nwait 120\ndump InfoPanel\nquit\n",
                "completeTutorial", "claimDailyLoginReward",
                "startResearch&research_id=1", "instantCompleteResearch&research_id=1",
                "startResearch&research_id=2", "instantCompleteResearch&research_id=2");

            Assert.DoesNotContain("Error:", output);
            Assert.Contains("LeagueText \"Bronze league\"", output);
            Assert.Contains("DivisionText \"Bronze III\"", output);
            Assert.Contains("Rating: ^CFFD200FF50", output);
            Assert.Contains("ItemNameText \"Energy cell\"", output);
            // The first open lists the rivals; the Rating tab numbers places from 1 and shows the player's in gold.
            string first = output.Substring(0, output.IndexOf("\nRatingPanel", StringComparison.Ordinal));
            Assert.Contains("NameText \"Nova\"", first);
            Assert.Contains("NameText \"Orion\"", first);
            Assert.Matches("Label \"3\"\\s+NameText \"Commander\" color=FFD200FF\\s", output);
            Assert.Contains("until CombatContainer: ok", output);
            Assert.Contains("[Ads] event mission_start", output);
            string rivals = output.Substring(output.LastIndexOf("RightTeamBox", StringComparison.Ordinal));
            Assert.Contains("Character3", rivals);
            Assert.Contains("[Ads] event mission_complete mission=1000 result=victory", output);
            string result = output.Substring(output.LastIndexOf("\nInfoPanel", StringComparison.Ordinal));
            Assert.Contains("TitleText \"Tournament\"", result);
            Assert.Contains("ValueText \"10\"", result);
        }
    }
}
