/*
 * Starts the Player as its own process rather than through a helper, because the server must stop
 * partway through. Output is read line by line until the Player echoes until Letters; the server
 * is stopped, and only then is the rest of the script sent. The first part dismisses the back
 * key's question with Cancel; the second accepts a letter with no server and checks the lasting
 * error message and its quit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// The back key's default listener asks before leaving the game; when the server is
    /// gone, the failed sends end in the connection error, which the player cannot close and whose
    /// button reloads (quits) the game.
    /// </summary>
    public class ExitTests
    {
        [Fact]
        public void BackAsksToLeaveAndALostServerEndsInTheReloadMessage()
        {
            GameServer.Server server = Account.Start("completeTutorial", "claimDailyLoginReward");
            bool stopped = false;
            string prefs = Account.Prefs();
            // Without --fresh, the Player keeps PlayerPrefs in the file from Account.Prefs, passed
            // in UNITY_PLAYERPREFS as LaunchTests.RunPlayer does.
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "Player.dll");
            start.Environment["UNITY_PLAYERPREFS"] = prefs;
            start.WorkingDirectory = AppContext.BaseDirectory;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            try
            {
                using (Process player = Process.Start(start))
                {
                    player.StandardInput.Write("until MainInterface\nwait 200\nback\nwait 100\ndump Gui\ntap OkCancelContainer/CancelButton\nwait 100\n"
                        + "tap Letters\nuntil Letters\nwait 100\n");
                    player.StandardInput.Flush();
                    StringBuilder output = new StringBuilder();
                    string line;
                    // Stops at the echo of until Letters, which is not kept in the output; a null
                    // from ReadLine also ends the loop.
                    while ((line = player.StandardOutput.ReadLine()) != null && !line.StartsWith("until Letters", StringComparison.Ordinal))
                    {
                        output.AppendLine(line);
                    }
                    // The server goes away; accepting the letter is the next request.
                    server.Stop();
                    // Marks the server as stopped, so finally does not stop it a second time.
                    stopped = true;
                    player.StandardInput.Write("tap Item0/OkButton\nwait 600\nback\nwait 100\ndump Gui\ntap OkContainer/OkButton\nwait 100\nquit\n");
                    player.StandardInput.Close();
                    output.Append(player.StandardOutput.ReadToEnd());
                    Assert.True(player.WaitForExit(60000), "the Player did not stop");
                    string text = output.ToString();

                    Assert.Contains("InfoText \"Get out of the game?\"", text);
                    Assert.Contains("Error 108: Connection error", text);
                    // The last Gui dump is the one taken after back, so the message still being
                    // there shows that back could not close it.
                    string message = text.Substring(text.LastIndexOf("Gui(Clone)", StringComparison.Ordinal));
                    Assert.Contains("ErrorMessage(Clone)", message);
                    Assert.Contains("InfoText \"Connection error (108)\"", message);
                    Assert.Contains("Label \"Reload\"", message);
                    // Printed by the Application.Quit stub when the message's button runs.
                    Assert.Contains("[Application] Quit", text);
                }
            }
            finally
            {
                File.Delete(prefs);
                if (!stopped)
                {
                    server.Stop();
                }
            }
        }
    }
}
