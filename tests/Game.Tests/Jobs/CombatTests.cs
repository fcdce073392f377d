using System;
using System.Linq;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// From a map point to the team selection, a fight played by taps and swipes, the result with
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
        /// Past the tutorial (and after the given actions): the hub's Attack, the first point's mission,
        /// the team after the given commands, the fight after the given commands, the story step after
        /// the win, then the result screen and the given commands.
        /// </summary>
        public static string PlayFirstMission(string team, string afterResult, string inFight = "", params string[] actions)
        {
            return Account.RunPlayer("until ClaimButton\nwait 30\ntap ClaimButton\nuntil MainInterface\nwait 60\n"
                + "tap NextMissionButton\nuntil Galaxy1\nwait 120\ntap System0/Planets/Planet0\nwait 60\ntap SelectMissionPanel/StartButton\n"
                + "until TeamSelection\nwait 120\n" + team + "dump TeamSelection\ntap TeamSelection/StartButton\nuntil CombatContainer\nwait 200\ndump LeftTeamBox\n" + inFight + Fight
                + "until SkipButton 600\nwait 60\ntap SkipButton\nuntil CombatResult 600\nwait 120\ndump CombatResult\n" + afterResult + "quit\n", new[] { "completeTutorial" }.Concat(actions).ToArray());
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

        [Fact]
        public void AWaitingRobotJoinsByADragAndAGrenadePickedForTheFightIsSpentThere()
        {
            // Two grenades bought, the Medic (guid 102) left out of the team.
            string output = PlayFirstMission("swipe PivotContainer/Pivot: 0/Card: 0 0 250\nwait 120\ntap ItemsContainer/Item1\nuntil SelectCombatItem\nwait 60\ntap SelectCombatItem/Items/Item1\nwait 60\n",
                "tap ReplayButton\nuntil TeamSelection 600\nwait 120\ntap ItemsContainer/Item1\nuntil SelectCombatItem\nwait 60\ndump SelectCombatItem\n",
                "tap LeftTeamBox/Character1/CharacterContainer\nwait 20\ntap ItemsButton\nwait 30\ndump ItemsPanel\ntap ItemsPanel/Content/Item1\nwait 30\ntap RightTeamBox/Character1/CharacterContainer\nwait 300\n",
                "buyItem&lot_id=202&count=2", "setCurrentCharacterArray&current_character_array[0]=100&current_character_array[1]=101");

            Assert.DoesNotContain("Error:", output);
            string team = output.Substring(output.IndexOf("\nTeamSelection", StringComparison.Ordinal));
            Assert.Contains("CharNameText \"Medic\"", team.Substring(0, team.IndexOf("\n  CardsContainer", StringComparison.Ordinal)));
            // The picked grenade shows in its slot at once, and the fight's Items panel lists it.
            Assert.Matches("Item1 \\[tap\\]\\s+Pict\\s+ItemFace\\s+itemitem_13002 sprite=itemitem_13002\\s+itempoor sprite=itempoor\\s+CountText \"1/1\"", team);
            Assert.Matches("Character3\\s+CharacterContainer \\[tap\\]", output.Substring(output.IndexOf("\nLeftTeamBox", StringComparison.Ordinal)));
            Assert.Matches("Item1 \\[tap\\]\\s+Pict\\s+ItemFace\\s+itemitem_13002", output.Substring(output.IndexOf("\nItemsPanel", StringComparison.Ordinal)));
            Assert.Contains("[Ads] event mission_complete mission=1 result=victory", output);
            // After the fight the bag is the server's: one grenade left.
            string list = output.Substring(output.LastIndexOf("\nSelectCombatItem", StringComparison.Ordinal));
            Assert.Matches("TitleText \"Plasma grenade\"\\s+DescriptionText \"Hits all enemies.\"\\s+CountText \"1\"", list);
        }
    }
}
