using System;
using System.Linq;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// Job 5: from a map point to the team selection, a fight played by taps and swipes, the result with
    /// the server's reward, and back to the hub.
    /// </summary>
    public class CombatTests
    {
        /// <summary>
        /// Each robot in turn is tapped and its first skill dragged onto the enemy side, six rounds.
        /// </summary>
        public static readonly string Fight = string.Concat(Enumerable.Repeat(string.Concat(new[] { 1, 2, 3 }.Select(robot =>
            "tap LeftTeamBox/Character" + robot + "/CharacterContainer\nwait 20\nswipe SelectCharacterPanel/Items/Item0 700 -100\nwait 250\n")), 6));

        /// <summary>
        /// Past the tutorial: the hub's Attack, the first point's mission, the team after the given
        /// commands, the fight, the story step after the win, then the result screen and the given commands.
        /// </summary>
        public static string PlayFirstMission(string team, string afterResult)
        {
            return Account.RunPlayer("until ClaimButton\nwait 30\ntap ClaimButton\nuntil MainInterface\nwait 60\n"
                + "tap NextMissionButton\nuntil Galaxy1\nwait 120\ntap System0/Planets/Planet0\nwait 60\ntap SelectMissionPanel/StartButton\n"
                + "until TeamSelection\nwait 120\n" + team + "dump TeamSelection\ntap TeamSelection/StartButton\nuntil CombatContainer\nwait 200\ndump LeftTeamBox\n" + Fight
                + "until SkipButton 600\nwait 60\ntap SkipButton\nuntil CombatResult 600\nwait 120\ndump CombatResult\n" + afterResult + "quit\n", "completeTutorial");
        }

        [Fact]
        public void TwoRobotsFightTheMissionByTapsAndSwipesAndTheResultGivesTheServersReward()
        {
            string output = PlayFirstMission("swipe Card: 0 0 -250\nwait 120\n", "tap NextButton\nuntil MainInterface 600\n");

            Assert.DoesNotContain("Error:", output);
            string team = output.Substring(output.IndexOf("\nTeamSelection", StringComparison.Ordinal));
            // The Medic was dragged from the team's slots down to the strip of robots left out.
            string strip = team.Substring(team.IndexOf("\n  PivotContainer", StringComparison.Ordinal));
            Assert.Contains("CharNameText \"Medic\"", strip.Substring(0, strip.IndexOf("\n  TeamCurrContainer", StringComparison.Ordinal)));
            Assert.Contains("[Ads] event mission_start mission=1", output);
            string fighters = output.Substring(output.IndexOf("\nLeftTeamBox", StringComparison.Ordinal));
            Assert.Matches("Character2\\s+CharacterContainer \\[tap\\]", fighters);
            Assert.DoesNotMatch("Character3\\s+CharacterContainer", fighters.Substring(0, fighters.IndexOf("\nSelectFighter", StringComparison.Ordinal)));
            Assert.Contains("SelectFighter", output);
            Assert.Contains("[Ads] event mission_complete mission=1 result=victory", output);
            string result = output.Substring(output.IndexOf("\nCombatResult", StringComparison.Ordinal));
            Assert.Contains("TitleText \"Drone swarm\"", result);
            Assert.Contains("PriceText \"50\"", result);
            Assert.Contains("ExpText \"+60\"", result);
            Assert.Contains("Label \"Complete\"", result);
            Assert.Contains("until MainInterface: ok", result);
        }
    }
}
