/*
 * Builds one script that taps ClaimButton and then, for each entry in taps, opens a screen from
 * the hub, dumps ScreenContainer and returns with the back key. The six dumps are then checked in
 * order against expected.
 */
using System;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// The hub's buttons open their screens; the back key returns to the hub.
    /// </summary>
    public class HubTests
    {
        [Fact]
        public void HubButtonsOpenTheirScreens()
        {
            string script = "until ClaimButton\nwait 30\ntap ClaimButton\nuntil MainInterface\nwait 60\n";
            // The special offer takes taps once its picture has come from the server.
            string[] taps = { "tap Button2", "tap Button3", "tap NextMissionButton", "tap Letters", "tap BossInvite", "until SpecialContainer/Pict/Image\ntap SpecialContainer/ColliderMask" };
            foreach (string tap in taps)
            {
                script += tap + "\nwait 90\ndump ScreenContainer\nback\nuntil MainInterface\nwait 60\n";
            }
            string output = Account.RunPlayer(script + "quit\n", "completeTutorial");

            Assert.DoesNotContain("Error:", output);
            Assert.DoesNotContain("timeout", output);
            // Splitting on the dump's header gives one piece before the first dump and one per
            // dump, so six taps give seven pieces.
            string[] screens = output.Split("ScreenContainer(Clone)\n");
            Assert.Equal(taps.Length + 1, screens.Length);
            string[] expected = { "MyCollection(Clone)", "CardShopTypes(Clone)", "SpaceScreen(Clone)", "Letters(Clone)", "BossRequest(Clone)", "SpecialProposition(Clone)" };
            for (int i = 0; i < expected.Length; i++)
            {
                // Each piece is cut where the back key's until MainInterface succeeded, so only
                // the opened screen is checked; if the hub never came back, IndexOf gives -1 and
                // Substring throws.
                string screen = screens[i + 1].Substring(0, screens[i + 1].IndexOf("until MainInterface: ok", StringComparison.Ordinal));
                Assert.StartsWith("  Background(Clone)", screen);
                Assert.Contains("\n  " + expected[i] + "\n", screen);
                Assert.DoesNotContain("MainInterface", screen);
            }
        }
    }
}
