/*
 * RunPlayer is the shared way to run the built Player: it writes the whole script to standard
 * input, closes it and collects what the Player prints; other test classes call it too. The tests
 * here check a fresh start on the hub, the Kongregate web build's sign-in, and a second start that
 * resumes a fight the server kept.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// The Player starts the game server stand-in and the game; AppLoader's startup ends on the hub.
    /// </summary>
    public class LaunchTests
    {
        /// <summary>
        /// Runs the built Player (beside the tests) as its own process with a fresh PlayerPrefs file and the
        /// command script on standard input; returns what it printed. With a prefs file, the game keeps its
        /// PlayerPrefs there instead; with resources, the build of that folder (UNITY_RESOURCES).
        /// </summary>
        public static string RunPlayer(string script, string prefs = null, string resources = null)
        {
            // With no prefs file the Player gets --fresh. With a file it gets no flag, and the
            // file's path goes in UNITY_PLAYERPREFS, so a later run can pick up the same
            // PlayerPrefs.
            ProcessStartInfo start = new ProcessStartInfo("dotnet", prefs == null ? "Player.dll --fresh" : "Player.dll");
            if (prefs != null)
            {
                start.Environment["UNITY_PLAYERPREFS"] = prefs;
            }
            if (resources != null)
            {
                start.Environment["UNITY_RESOURCES"] = resources;
            }
            start.WorkingDirectory = AppContext.BaseDirectory;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (Process player = Process.Start(start))
            {
                player.StandardInput.Write(script);
                // Closing standard input lets the Player see the end of its input after the last
                // command.
                player.StandardInput.Close();
                // Both streams are read asynchronously before the wait, so a full pipe buffer on
                // either cannot block the Player while the test waits for it to exit.
                System.Threading.Tasks.Task<string> error = player.StandardError.ReadToEndAsync();
                System.Threading.Tasks.Task<string> output = player.StandardOutput.ReadToEndAsync();
                // A Player still running after 60 seconds fails the test.
                Assert.True(player.WaitForExit(60000), "the Player did not stop");
                // Anything on standard error, such as the runtime's trace for an unhandled
                // exception, fails the test.
                Assert.Equal("", error.Result);
                return output.Result;
            }
        }

        [Fact]
        public void FreshStartShowsHubWithItsButtonsAndTheFirstStoryDialog()
        {
            string output = RunPlayer("until MainInterface\nwait 120\ndump\nquit\n");

            Assert.Contains("until MainInterface: ok", output);
            Assert.DoesNotContain("Error:", output);
            Assert.Contains("is finish tutorial:False", output);
            // Labels are searched for from the first MainInterface dump onward, so texts earlier
            // in the output cannot satisfy them.
            string dump = output.Substring(output.IndexOf("MainInterface(Clone)", StringComparison.Ordinal));
            foreach (string label in new[] { "Label \"Team\"", "Label \"Shop\"", "Label \"Settings\"", "Label \"Quests\"", "Label \"Attack\"" })
            {
                Assert.Contains(label, dump);
            }
            Assert.Contains("PersNameText \"Admiral Vega\"", output);
            Assert.Contains("MessageText \"Welcome aboard, commander!", output);
            Assert.Contains("SkipButton [tap]", output);
        }

        [Fact]
        public void KongregateWebBuildSignsInAsThePagesPlayerReadsItsFriendsAndLoadsToTheHub()
        {
            // WebKong names the resources build to load through UNITY_RESOURCES, with fresh
            // PlayerPrefs.
            string output = RunPlayer("until MainInterface\nquit\n", resources: "WebKong");

            Assert.Contains("[Kongregate] signed in as Pilot", output);
            Assert.Contains("Parsing auth data: 2001|Pilot|token2001", output);
            Assert.Contains("Recieve info: {\"success\":true,\"user_id\":2001,\"username\":\"Pilot\"", output);
            Assert.Contains("\"friend_ids\":[2002,2003]", output);
            Assert.Contains("Kong parsed data successfully", output);
            Assert.Contains("until MainInterface: ok", output);
            Assert.DoesNotContain("Error:", output);
        }

        [Fact]
        public void SecondStartWithAFightLeftUnfinishedOnTheServerGoesStraightIntoIt()
        {
            // The server runs in this process across both Player runs. Both runs use fresh
            // PlayerPrefs, so only the server can tell the second run about the fight.
            GameServer.Server server = new GameServer.Server();
            server.Start(GameServer.Server.DefaultPort);
            try
            {
                // The first story dialog's step starts mission 1; the game quits in the middle of the fight.
                string first = RunPlayer("until MainInterface\nwait 120\ntap SkipButton\nwait 10\ntap SkipButton\nuntil CombatContainer\nwait 300\nquit\n");
                Assert.Contains("[Ads] event mission_start mission=1", first);
                Assert.Contains("until CombatContainer: ok", first);

                string second = RunPlayer("until CombatContainer\nwait 60\ndump\nquit\n");

                Assert.Contains("Game server already running", second);
                Assert.Contains("until CombatContainer: ok", second);
                Assert.DoesNotContain("Error:", second);
                // No mission_start event and no hub or dialog: the second run enters the
                // unfinished fight directly instead of starting it again.
                Assert.DoesNotContain("mission_start", second);
                Assert.DoesNotContain("MainInterface", second);
                Assert.DoesNotContain("DialogBox", second);
                Assert.Contains("RightTeamBox", second);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
