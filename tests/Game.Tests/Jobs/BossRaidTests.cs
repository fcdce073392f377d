using System;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// Job 8: a boss raid joined from a friend's invite: chat, inviting a friend, buying boss items,
    /// hitting the boss at a station until it falls, and claiming the reward.
    /// </summary>
    public class BossRaidTests
    {
        [Fact]
        public void RaidChatsBuysItemsHitsTheBossDownAndClaimsTheVictory()
        {
            string output = Account.RunPlayer("until MainInterface\nwait 200\ntap BossInvite\nuntil BossRequest\nwait 100\n"
                + "tap Item0/OkButton\nwait 100\ntap OkCancelContainer/OkButton\nuntil BossCombat\nwait 200\ndump BossCombat\n"
                + "tap ChatButton\nuntil CombatChat\nwait 100\ntap InputBox\nwait 10\ntype Hold the line\nwait 10\ntap SendButton\nwait 100\ndump ChatPanel\n"
                + "tap DamagePanel/InviteButton\nwait 100\ntap InviteFriends/Items/Item0/InviteButton\ntap OkContainer/OkButton\nwait 100\n"
                + "tap BackButton\nuntil BossCombat\nwait 200\n"
                + "tap ItemsContainer/Item0\nwait 100\ndump BuyItem\ntap UpButton\ntap OkCancelContainer/OkButton\nwait 200\n"
                + "tap ItemsContainer/Item0\nwait 30\ntap BossDreadnought/Items/Item0\nwait 100\ntap BossDreadnought/Items/Item0\nwait 200\ndump BossCombat\n"
                + "tap ClaimRewardBox\nuntil BossComplete\nwait 300\ndump BossComplete\ndump Background/TopPanel\ntap NextButton\nwait 300\ndump RightContainer\nquit\n",
                "completeTutorial", "claimDailyLoginReward");

            Assert.DoesNotContain("Error:", output);
            Assert.Contains("TitleText \"Pirate flagship\"", output);
            Assert.Contains("Time left:", output);
            Assert.Contains("Text \"^C3BFF00FFCommander: ^CFFFFFFFFHold the line\"", output);
            Assert.Contains("ItemNameText \"Orbital strike\"", output);
            // Two strikes bought for 5 crystals each, both spent on the boss.
            Assert.Contains("DonateText \"40\"", output);
            Assert.Contains("InfoText \"Tap boss to eliminate him\"", output);
            Assert.Contains("TitleText \"Victory\"", output);
            Assert.Contains("NameText \"Dreadnought\"", output);
            Assert.Contains("DamageText \"1,000\"", output);
            // The claimed raid and the answered invite leave the hub's notices.
            string hub = output.Substring(output.LastIndexOf("RightContainer", StringComparison.Ordinal));
            Assert.DoesNotContain("BossCombat", hub);
            Assert.DoesNotContain("BossInvite", hub);
            Assert.Contains("Letters", hub);
        }
    }
}
