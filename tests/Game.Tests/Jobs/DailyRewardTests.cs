using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// After the tutorial, the start shows the daily login reward, each day's cell with its reward;
    /// Claim adds it and goes to the hub.
    /// </summary>
    public class DailyRewardTests
    {
        [Fact]
        public void ClaimAddsTheDaysGoldAndOpensTheHub()
        {
            string output = Account.RunPlayer("until ClaimButton\nwait 30\ndump DailyReward\ntap ClaimButton\nuntil MainInterface\nwait 60\ntap Button3\nwait 90\ndump TopPanel\nquit\n", "completeTutorial");

            Assert.DoesNotContain("Error:", output);
            Assert.Contains("until MainInterface: ok", output);
            Assert.Contains("ClaimButton [tap]", output);
            Assert.Contains("TitleText \"Today\"", output);
            Assert.Matches("itemdonate[\\s\\S]*TitleText \"Day 5\"\\s+InfoText \"10\"", output);
            Assert.Contains("InfoText \"400\"", output);
            // The first day's 100 gold on the account's 1,000.
            Assert.Contains("GoldText \"1,100\"", output);
        }
    }
}
