using System;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// A player past the tutorial starting the game on a new device is asked, once loaded, to
    /// download the first level's packs; Load downloads them and the dialog closes.
    /// </summary>
    public class ContentTests
    {
        [Fact]
        public void NewDeviceOfAPlayerPastTheTutorialDownloadsTheLevelPacks()
        {
            GameServer.Server server = Account.Start("completeTutorial", "claimDailyLoginReward");
            try
            {
                string output = LaunchTests.RunPlayer("until MainInterface\nuntil LoadContent\nwait 30\ndump Messages\ntap OkButton\nwait 120\ndump Messages\nquit\n");

                Assert.Contains("until LoadContent: ok", output);
                Assert.DoesNotContain("Error:", output);
                Assert.DoesNotContain("TurnAssetLoader error", output);
                string[] dumps = output.Split("until LoadContent: ok")[1].Split("hideMessage action");
                Assert.Contains("TitleText \"You need to load additional content\"", dumps[0]);
                Assert.Contains("OkButton [tap]\n              Label \"Load\"", dumps[0]);
                Assert.DoesNotContain("LoadContent", dumps[1]);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
