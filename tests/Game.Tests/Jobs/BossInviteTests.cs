using System;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// Job 9: the hub's invite notice lists a friend's raid; Cancel rejects it on the server, so the
    /// notice is gone on the way back.
    /// </summary>
    public class BossInviteTests
    {
        [Fact]
        public void InviteListShowsTheRaidAndCancelRejectsIt()
        {
            string output = Account.RunPlayer("until MainInterface\nwait 200\ndump RightContainer\ntap BossInvite\nuntil BossRequest\nwait 100\ndump BossRequest\n"
                + "tap Item0/CancelButton\nwait 100\ntap BackButton\nuntil MainInterface\nwait 100\ndump RightContainer\nquit\n",
                "completeTutorial", "claimDailyLoginReward");

            Assert.DoesNotContain("Error:", output);
            Assert.Contains("BossInvite [tap]", output);
            Assert.Contains("TitleText \"Nova\"", output);
            Assert.Contains("TitleText \"Dreadnought\"", output);
            string hub = output.Substring(output.LastIndexOf("RightContainer", StringComparison.Ordinal));
            Assert.DoesNotContain("BossInvite", hub);
        }
    }
}
