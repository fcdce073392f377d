using System;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// Job 26: after a won fight past the tutorial, "Double gold" plays the ad (the stand-in completes at
    /// once) and the result shows twice the gold.
    /// </summary>
    public class DoubleGoldTests
    {
        [Fact]
        public void WatchingTheAdDoublesTheGoldShown()
        {
            string output = CombatTests.PlayFirstMission("", "tap DoubleRewardButton\nwait 30\ndump PriceContainer\n");

            Assert.DoesNotContain("Error:", output);
            string result = output.Substring(output.IndexOf("\nCombatResult", StringComparison.Ordinal));
            Assert.Contains("Label \"Double gold\\nwatch video\"", result);
            Assert.Contains("PriceText \"50\"", result);
            string after = result.Substring(result.IndexOf("[Ads] video ad shown and closed", StringComparison.Ordinal));
            Assert.Contains("PriceText \"100\"", after);
        }
    }
}
