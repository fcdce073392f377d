using System;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// The hub's Attack button opens the tactical map; a point of an open location fills the
    /// frame's mission panel, a point of a location behind a research asks for that research.
    /// </summary>
    public class MapTests
    {
        [Fact]
        public void MapPointShowsItsMissionOrTheResearchItNeeds()
        {
            string output = Account.RunPlayer("until ClaimButton\nwait 30\ntap ClaimButton\nuntil MainInterface\nwait 60\n"
                + "tap NextMissionButton\nuntil Galaxy1\nwait 120\ndump Background(Clone)\ndump Galaxy1\n"
                + "tap System0/Planets/Planet0\nwait 60\ndump SelectMissionPanel\n"
                + "tap System1/Planets/Planet0\nwait 90\ndump Messages\nquit\n", "completeTutorial");

            Assert.DoesNotContain("Error:", output);
            Assert.Contains("TitleText \"Tactical map\"", output);
            Assert.Contains("LabelUL(Clone) \"Mining outpost\"", output);
            Assert.Contains("LabelUL(Clone) \"Nebula gate\"", output);
            string panel = output.Substring(output.IndexOf("\nSelectMissionPanel", StringComparison.Ordinal));
            Assert.Contains("TitleText \"Drone swarm\"", panel);
            Assert.Contains("InfoText \"Easy\\nEnergy: 1\\nGold: 50\"", panel);
            Assert.Contains("StartButton [tap]", panel);
            Assert.Contains("TitleText \"Sensors\"", output);
            Assert.Contains("InfoText \"You need research\"", output);
            Assert.Contains("Label \"Research\"", output);
        }

        /// <summary>
        /// The map opened a second time through the hub holds the map twice in the history: Back
        /// from its team selection returns to the map, and Back from there to the hub.
        /// </summary>
        [Fact]
        public void BackReturnsThroughTheMapOpenedTwiceToTheHub()
        {
            string output = Account.RunPlayer("until ClaimButton\nwait 30\ntap ClaimButton\nuntil MainInterface\nwait 60\n"
                + "tap NextMissionButton\nuntil Galaxy1\nwait 120\ntap HomeButton\nuntil MainInterface\nwait 60\n"
                + "tap NextMissionButton\nuntil Galaxy1\nwait 120\ntap System0/Planets/Planet0\nwait 60\ntap SelectMissionPanel/StartButton\nuntil TeamSelection\nwait 60\n"
                + "tap BackButton\nwait 150\ndump TitleText\ntap BackButton\nwait 150\ndump ScreenContainer\nquit\n", "completeTutorial");

            Assert.DoesNotContain("Error:", output);
            Assert.Contains("TitleText \"Tactical map\"", output.Substring(output.LastIndexOf("until TeamSelection", StringComparison.Ordinal)));
            string last = output.Substring(output.LastIndexOf("ScreenContainer(Clone)", StringComparison.Ordinal));
            Assert.Contains("MainInterface(Clone)", last);
            Assert.DoesNotContain("Galaxy1", last);
        }
    }
}
