/*
 * Runs one scripted session through Account.RunPlayer, with the completeTutorial and
 * claimDailyLoginReward strings passed after the script, and checks each step in the dumps the
 * script asks for. It ends by checking that the hub no longer offers the invite. An "Error:"
 * anywhere in the output fails the test; that prefix is what Debug.LogError prints.
 */
using System;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// The hub's invite notice lists a friend's raid; OK and the confirmation join it, and
    /// the answered invite leaves the hub.
    /// </summary>
    public class BossInviteTests
    {
        [Fact]
        public void InviteListShowsTheRaidAndOkJoinsIt()
        {
            string output = Account.RunPlayer("until MainInterface\nwait 200\ndump RightContainer\ntap BossInvite\nuntil BossRequest\nwait 100\ndump BossRequest\n"
                + "tap Item0/OkButton\nwait 100\ndump Messages\ntap OkCancelContainer/OkButton\nuntil BossCombat\nwait 200\ndump BossCombat\n"
                + "tap HomeButton\nuntil MainInterface\nwait 100\ndump RightContainer\nquit\n",
                "completeTutorial", "claimDailyLoginReward");

            Assert.DoesNotContain("Error:", output);
            Assert.Contains("BossInvite [tap]", output);
            Assert.Contains("TitleText \"Nova\"", output);
            Assert.Contains("TitleText \"Dreadnought\"", output);
            Assert.Contains("InfoText \"Are you ready to fight with boss?\"", output);
            Assert.Contains("until BossCombat: ok", output);
            Assert.Contains("TitleText \"Pirate flagship\"", output);
            Assert.Contains("Time left:", output);
            // Cut at the last RightContainer dump, the one taken after HomeButton; if none was
            // printed, LastIndexOf gives -1 and Substring throws, failing the test.
            string hub = output.Substring(output.LastIndexOf("RightContainer", StringComparison.Ordinal));
            Assert.DoesNotContain("BossInvite", hub);
        }
    }
}
