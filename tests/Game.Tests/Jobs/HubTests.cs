using System;
using System.Net.Http;
using UnityEngine;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// Job 2: the hub's buttons open their screens; the back key returns to the hub.
    /// </summary>
    public class HubTests
    {
        /// <summary>
        /// Runs the Player against a game server whose account for this device has finished the
        /// tutorial (as at the end of the story), so the game starts on the hub with no story dialog.
        /// </summary>
        public static string RunAfterTutorial(string script, string prefs = null)
        {
            GameServer.Server server = new GameServer.Server();
            server.Start(GameServer.Server.DefaultPort);
            try
            {
                using (HttpClient http = new HttpClient())
                {
                    string form = "method=completeTutorial&udid=" + SystemInfo.deviceUniqueIdentifier;
                    http.PostAsync("http://127.0.0.1:" + GameServer.Server.DefaultPort + "/", new StringContent(form)).Result.EnsureSuccessStatusCode();
                }
                return LaunchTests.RunPlayer(script, prefs);
            }
            finally
            {
                server.Stop();
            }
        }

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
            string output = RunAfterTutorial(script + "quit\n");

            Assert.DoesNotContain("Error:", output);
            Assert.DoesNotContain("timeout", output);
            string[] screens = output.Split("ScreenContainer(Clone)\n");
            Assert.Equal(taps.Length + 1, screens.Length);
            string[] expected = { "MyCollection(Clone)", "CardShopTypes(Clone)", "SpaceScreen(Clone)", "Letters(Clone)", "BossRequest(Clone)", "SpecialProposition(Clone)" };
            for (int i = 0; i < expected.Length; i++)
            {
                string screen = screens[i + 1].Substring(0, screens[i + 1].IndexOf("until MainInterface: ok", StringComparison.Ordinal));
                Assert.StartsWith("  Background(Clone)", screen);
                Assert.Contains("\n  " + expected[i] + "\n", screen);
                Assert.DoesNotContain("MainInterface", screen);
            }
        }
    }
}
