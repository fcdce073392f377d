using System;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// On an account past the tutorial: the server's content with the tutorial finished, its
    /// quest done, no daily reward waiting, missions 1 and 2 won (which opens the laboratory) and three quantum chips.
    /// </summary>
    public class LaboratoryTests
    {
        /// <summary>
        /// Runs the Player against an in-process game server that serves that account, with the
        /// researches (user_research) given, if any.
        /// </summary>
        public static string RunVeteran(string script, string research = null)
        {
            JsonObject content = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServerData", "content.json"))).AsObject();
            JsonObject user = content["player"]["user"].AsObject();
            user["finish_tutorial"] = 1;
            user["is_daily_login_reward_available"] = 0;
            user["user_points"] = JsonNode.Parse("{\"1\": {\"1\": 3, \"2\": 1, \"3\": 0}}");
            content["player"]["quests"] = new JsonArray(2, 3);
            content["player"]["items"]["14002"] = 3;
            if (research != null)
            {
                content["player"]["user_research"] = JsonNode.Parse(research);
            }
            GameServer.Server server = new GameServer.Server();
            server.Start(GameServer.Server.DefaultPort, content.ToJsonString());
            try
            {
                string output = Account.Play(script);
                Assert.Contains("Game server already running", output);
                Assert.DoesNotContain("Error:", output);
                return output;
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void ResearchStartsForGoldAndCrystalsFinishItNow()
        {
            string output = RunVeteran("until MainInterface\nwait 60\ntap LaboratoryContainer/BottomButton\nwait 90\ndump Laboratory\n"
                + "tap Item1\nwait 60\ndump Gui\ntap OkButton\nwait 100\ndump Item1\ntap Item1\nwait 60\ndump Gui\ntap OkButton\nwait 200\ndump ScreenContainer\nquit\n");

            Assert.Contains("TitleText \"Workshop\"", output);
            Assert.Contains("DescriptionText \"Workshop.\\nTotal time: 00:01:00\"", output);
            Assert.Contains("Label \"Learn\"", output);
            Assert.Contains("LevelText \"00:00:5", output);
            Assert.Contains("Label \"Finish now\"", output);
            string end = output.Substring(output.LastIndexOf("ScreenContainer(Clone)", StringComparison.Ordinal));
            Assert.Contains("TitleText \"Research Complete\"", end);
            Assert.Contains("GoldText \"900\"", end);
            Assert.Contains("DonateText \"49\"", end);
            Assert.Contains("Title \"Workshop\"", end);
        }
    
        /// <summary>
        /// The start finishes the research on the server: its mission is open, and the hub reveals it
        /// when it is shown again.
        /// </summary>
        [Fact]
        public void ResearchEndedWhileTheGameWasClosedOpensItsMissionAndIsRevealed()
        {
            string output = RunVeteran("until MainInterface\nwait 60\ntap NextMissionButton\nuntil Galaxy1\nwait 120\ntap System1/Planets/Planet0\nwait 60\ndump SelectMissionPanel\n"
                + "tap HomeButton\nuntil NewResearchWindow\nwait 200\ndump ScreenContainer\nquit\n",
                "{\"1\": {\"research_id\": 3, \"id\": 1, \"estimated_complete_time\": 1, \"server_time\": 0, \"finish\": 0}}");

            Assert.Contains("TitleText \"Research Complete\"", output);
            Assert.Contains("Title \"Sensors\"", output);
            Assert.Contains("TitleText \"Gate guards\"", output);
        }

        [Fact]
        public void LaboratoryUpgradesWithAChipThenAsksForStaff()
        {
            string output = RunVeteran("until MainInterface\nwait 60\ntap LaboratoryContainer/BottomButton\nwait 90\ntap TypeButton1\nwait 60\ndump UpgradePanel\n"
                + "tap UpgradeButton\nwait 120\ndump UpgradePanel\ntap UpgradePanel/ItemsBox/Items/Item0\nwait 90\ndump AddStaff\ntap InviteButton\nwait 30\ndump AddStaff\n"
                + "tap AddStaff/Items/Item1/InviteButton\nwait 30\ndump UpgradePanel\ntap OkButton\nwait 60\ntap UpgradeButton\nwait 120\ndump UpgradePanel\nquit\n");

            Assert.Contains("TitleText \"Laboratory II\"", output);
            Assert.Contains("TitleText \"Quantum chip\"", output);
            Assert.Contains("InfoText \"3/1\"", output);
            Assert.Contains("TitleText \"Laboratory III\"", output);
            Assert.Contains("Label \"Need staff: 0/1\"", output);
            Assert.Contains("HireText \"Hire\"", output);
            Assert.Contains("NameText \"Nova\"", output);
            // The free worker is hired at once: the panel counts it and upgrades.
            Assert.Contains("Label \"Need staff: 1/1\"", output);
            Assert.Contains("TitleText \"Engineer\"", output);
            Assert.Contains("TitleText \"Laboratory has maximum level\"", output);
        }
    }
}
