using System.IO;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// Job 22: Settings' music switch is kept in PlayerPrefs and shown so at the next start.
    /// </summary>
    public class SettingsTests
    {
        [Fact]
        public void MusicTurnedOffStaysOffAtTheNextStart()
        {
            string prefs = Account.Prefs();
            try
            {
                string first = Account.RunOnDevice(prefs, "until ClaimButton\nwait 30\ntap ClaimButton\nuntil MainInterface\nwait 60\ntap Button6\nuntil MusicCheck\nwait 30\ntap MusicCheck\nwait 10\nquit\n", "completeTutorial");
                string second = Account.RunOnDevice(prefs, "until ClaimButton\nwait 30\ntap ClaimButton\nuntil MainInterface\nwait 60\ntap Button6\nuntil MusicCheck\nwait 30\ndump BasePanel\nquit\n", "completeTutorial");

                Assert.DoesNotContain("Error:", first + second);
                Assert.Contains("\"is_music\":0", File.ReadAllText(prefs));
                Assert.Contains("MusicCheck [tap]\n    Label \"Music\"", second);
                Assert.Contains("EffectsCheck [tap]\n    Flag\n", second);
            }
            finally
            {
                File.Delete(prefs);
            }
        }
    }
}
