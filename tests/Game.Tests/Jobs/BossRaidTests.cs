/*
 * Drives the Player through boss raids with Account.RunPlayer, Account.Start, Account.Play and
 * Account.Post. Each run gets completeTutorial, claimDailyLoginReward and four won finishNPCCombat
 * missions, so Planet4's raid point is open. Assertions read the dumps the scripts print, and an
 * "Error:" anywhere, which is what Debug.LogError prints, fails a test. The last test keeps one
 * server across two Player runs and changes the raid between them.
 */
using System;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// A boss raid started from its map point (open once the missions before it are won):
    /// chat, inviting a friend, buying boss items, hitting the boss at a station until it falls,
    /// and claiming the reward; after a restart, the running raid and a finished raid's result.
    /// </summary>
    public class BossRaidTests
    {
        [Fact]
        public void RaidFromTheMapChatsBuysItemsHitsTheBossDownAndClaimsTheVictory()
        {
            // Start the raid from Planet4 and confirm it, chat, invite the first friend, and buy
            // with UpButton pressed once (two strikes, going by the crystal count below). Then hit
            // the boss twice and claim the reward.
            string output = Account.RunPlayer("until MainInterface\nwait 200\ntap NextMissionButton\nuntil Galaxy1\nwait 120\n"
                + "tap System0/Planets/Planet4\nwait 60\ndump SelectMissionPanel\ntap SelectMissionPanel/StartButton\nwait 100\ntap OkCancelContainer/OkButton\nuntil BossCombat\nwait 200\ndump BossCombat\n"
                + "tap ChatButton\nuntil CombatChat\nwait 100\ntap InputBox\nwait 10\ntype Hold the line\nwait 10\ntap SendButton\nwait 100\ndump ChatPanel\n"
                + "tap DamagePanel/InviteButton\nwait 100\ntap InviteFriends/Items/Item0/InviteButton\ntap OkContainer/OkButton\nwait 100\n"
                + "tap BackButton\nuntil BossCombat\nwait 200\n"
                + "tap ItemsContainer/Item0\nwait 100\ndump BuyItem\ntap UpButton\ntap OkCancelContainer/OkButton\nwait 200\n"
                + "tap ItemsContainer/Item0\nwait 30\ntap BossDreadnought/Items/Item0\nwait 100\ntap BossDreadnought/Items/Item0\nwait 200\ndump BossCombat\n"
                + "tap ClaimRewardBox\nuntil BossComplete\nwait 300\ndump BossComplete\ndump Background/TopPanel\ntap NextButton\nwait 300\ndump RightContainer\nquit\n",
                "completeTutorial", "claimDailyLoginReward",
                "finishNPCCombat&mission_id=1&victory=1", "finishNPCCombat&mission_id=2&victory=1", "finishNPCCombat&mission_id=3&victory=1", "finishNPCCombat&mission_id=4&victory=1");

            Assert.DoesNotContain("Error:", output);
            Assert.Contains("TitleText \"Dreadnought\"", output);
            // The dump writes a text's line breaks as a backslash and n, which the doubled
            // backslash in this C# literal matches.
            Assert.Contains("InfoText \"Hard\\nEnergy: 3\\nGold: 500\"", output);
            Assert.Contains("TitleText \"Pirate flagship\"", output);
            Assert.Contains("Time left:", output);
            Assert.Contains("Text \"^C3BFF00FFCommander: ^CFFFFFFFFHold the line\"", output);
            Assert.Contains("ItemNameText \"Orbital strike\"", output);
            Assert.Contains("InfoText \"Tap boss to eliminate him\"", output);
            Assert.Contains("TitleText \"Victory\"", output);
            Assert.Contains("NameText \"Dreadnought\"", output);
            Assert.Contains("DamageText \"1,000\"", output);
            // Two strikes bought for 5 crystals each.
            Assert.Contains("DonateText \"40\"", output);
            // The claimed raid leaves no notice on the hub.
            string hub = output.Substring(output.LastIndexOf("RightContainer", StringComparison.Ordinal));
            // RightContainer/BossCombat is the button the next test taps for an unclaimed raid;
            // here it must be gone.
            Assert.DoesNotContain("BossCombat", hub);
        }

        /// <summary>
        /// A raid won and left without claiming: the hub's raid button opens its result.
        /// </summary>
        [Fact]
        public void TheHubsRaidButtonOpensTheResultOfARaidLeftUnclaimed()
        {
            // Same raid as above, but after the hits BackButton is pressed twice to reach the hub
            // without tapping ClaimRewardBox, which leaves the victory unclaimed.
            string output = Account.RunPlayer("until MainInterface\nwait 200\ntap NextMissionButton\nuntil Galaxy1\nwait 120\n"
                + "tap System0/Planets/Planet4\nwait 60\ntap SelectMissionPanel/StartButton\nwait 100\ntap OkCancelContainer/OkButton\nuntil BossCombat\nwait 200\n"
                + "tap ItemsContainer/Item0\nwait 100\ntap UpButton\ntap OkCancelContainer/OkButton\nwait 200\n"
                + "tap ItemsContainer/Item0\nwait 30\ntap BossDreadnought/Items/Item0\nwait 100\ntap BossDreadnought/Items/Item0\nwait 200\n"
                + "tap BackButton\nwait 200\ntap BackButton\nwait 200\ntap RightContainer/BossCombat\nwait 300\ndump ScreenContainer\nquit\n",
                "completeTutorial", "claimDailyLoginReward",
                "finishNPCCombat&mission_id=1&victory=1", "finishNPCCombat&mission_id=2&victory=1", "finishNPCCombat&mission_id=3&victory=1", "finishNPCCombat&mission_id=4&victory=1");

            Assert.DoesNotContain("Error:", output);
            // Cut at the only ScreenContainer dump in this script, so it shows what
            // RightContainer/BossCombat opened.
            string screen = output.Substring(output.LastIndexOf("ScreenContainer(Clone)", StringComparison.Ordinal));
            Assert.Contains("BossComplete(Clone)", screen);
            Assert.Contains("TitleText \"Victory\"", screen);
        }

        [Fact]
        public void AfterARestartTheMapReturnsToTheRunningRaidAndAFinishedRaidOpensItsResult()
        {
            // On top of the other tests' strings, startBossCombat&mission_id=5 is passed. The
            // first run must then reach BossCombat from StartButton without the OkCancel
            // confirmation that the other tests tap.
            GameServer.Server server = Account.Start("completeTutorial", "claimDailyLoginReward", "finishNPCCombat&mission_id=1&victory=1",
                "finishNPCCombat&mission_id=2&victory=1", "finishNPCCombat&mission_id=3&victory=1", "finishNPCCombat&mission_id=4&victory=1", "startBossCombat&mission_id=5");
            try
            {
                string running = Account.Play("until MainInterface\nwait 200\ntap NextMissionButton\nuntil Galaxy1\nwait 120\n"
                    + "tap System0/Planets/Planet4\nwait 60\ntap SelectMissionPanel/StartButton\nuntil BossCombat 300\nquit\n");
                Assert.Contains("until BossCombat: ok", running);

                // The boss falls while the game is closed.
                Account.Post("addStrike&damage_array[0]=1000");
                // No taps here: this run must open on BossComplete by itself, because the Post
                // changed the raid on the same server between the two runs.
                string finished = Account.Play("until BossComplete\nwait 200\ndump BossComplete\ndump TopPanel\nquit\n");

                Assert.DoesNotContain("Error:", running + finished);
                Assert.Contains("until BossComplete: ok", finished);
                Assert.Contains("TitleText \"Victory\"", finished);
                Assert.Contains("DamageText \"1,000\"", finished);
            }
            finally
            {
                // Stopped in finally, so a failed assertion still shuts the server down before the
                // next test.
                server.Stop();
            }
        }
    }
}
