using System;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// After a won fight past the tutorial, "Double gold" plays the ad (the stand-in completes at
    /// once), the result shows twice the gold and the server adds the reward again to the account.
    /// </summary>
    public class DoubleGoldTests
    {
        [Fact]
        public void WatchingTheAdDoublesTheGoldShown()
        {
            string output = CombatTests.PlayFirstMission("", "dump TopPanel\ntap DoubleRewardButton\nwait 30\ndump PriceContainer\nwait 300\ndump TopPanel\n");

            Assert.DoesNotContain("Error:", output);
            string result = output.Substring(output.IndexOf("\nCombatResult", StringComparison.Ordinal));
            Assert.Contains("Label \"Double gold\\nwatch video\"", result);
            Assert.Contains("PriceText \"50\"", result);
            string after = result.Substring(result.IndexOf("[Ads] video ad shown and closed", StringComparison.Ordinal));
            Assert.Contains("PriceText \"100\"", after);
            // The server adds the reward again: the top bar's gold grows by the 50 won.
            Assert.Contains("GoldText \"1,150\"", result.Substring(0, result.IndexOf("[Ads] video", StringComparison.Ordinal)));
            Assert.Contains("GoldText \"1,200\"", after);
        }
    }
}
