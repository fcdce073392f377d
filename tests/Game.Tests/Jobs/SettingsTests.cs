/*
 * Runs the Player against a PlayerPrefs file that the test creates, to check that a settings
 * choice persists across starts and that a confirmed reset restarts the account. Each test deletes
 * its prefs file in finally, so later runs don't start from its saved settings.
 */
using System.IO;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// Settings' music switch is kept in PlayerPrefs and shown so at the next start; Reset game,
    /// confirmed, starts the account over.
    /// </summary>
    public class SettingsTests
    {
        [Fact]
        public void MusicTurnedOffStaysOffAtTheNextStart()
        {
            string prefs = Account.Prefs();
            try
            {
                // Both runs pass the same prefs path, so the second start reads what the first
                // run's MusicCheck tap saved; the second run only dumps the panel.
                string first = Account.RunOnDevice(prefs, "until ClaimButton\nwait 30\ntap ClaimButton\nuntil MainInterface\nwait 60\ntap Button6\nuntil MusicCheck\nwait 30\ntap MusicCheck\nwait 10\nquit\n", "completeTutorial");
                string second = Account.RunOnDevice(prefs, "until ClaimButton\nwait 30\ntap ClaimButton\nuntil MainInterface\nwait 60\ntap Button6\nuntil MusicCheck\nwait 30\ndump BasePanel\nquit\n", "completeTutorial");

                Assert.DoesNotContain("Error:", first + second);
                // The saved file must hold is_music 0; the dump then shows MusicCheck going
                // straight to its Label with no Flag child, while EffectsCheck still has its Flag.
                Assert.Contains("\"is_music\":0", File.ReadAllText(prefs));
                Assert.Contains("MusicCheck [tap]\n    Label \"Music\"", second);
                Assert.Contains("EffectsCheck [tap]\n    Flag\n", second);
            }
            finally
            {
                File.Delete(prefs);
            }
        }

        [Fact]
        public void ResetGameAfterItsConfirmStartsTheAccountOverAndQuits()
        {
            string prefs = Account.Prefs();
            // Here the server is started once and kept for both Play calls, so the second run sees
            // the account the reset left behind; it is stopped in finally.
            GameServer.Server server = Account.Start("completeTutorial");
            try
            {
                string reset = Account.Play("until ClaimButton\nwait 30\ntap ClaimButton\nuntil MainInterface\nwait 60\ntap Button6\nuntil ResetButton\nwait 30\ndump ResetButton\ntap ResetButton\nwait 60\ndump Messages\ntap OkButton\nwait 200\n", prefs);
                string next = Account.Play("until MainInterface\nwait 120\ndump DialogBox\nquit\n", prefs);

                Assert.DoesNotContain("Error:", reset + next);
                Assert.Contains("Label \"Reset game\"", reset);
                Assert.Contains("Reset game? All progress will be lost", reset);
                // The confirmed reset quits the application, so a second Play call is needed to
                // see the new account's welcome dialog.
                Assert.Contains("[Application] Quit", reset);
                Assert.Contains("MessageText \"Welcome aboard, commander!", next);
            }
            finally
            {
                server.Stop();
                File.Delete(prefs);
            }
        }
    }
}
