using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// From the third session on, the hub shown after a won fight asks to rate the app; "Rate now",
    /// tapped, opens the rate address and ends the prompts.
    /// </summary>
    public class RateTests
    {
        [Fact]
        public void ThirdSessionWonFightAsksToRateAndRateNowOpensTheRateAddressForGood()
        {
            string prefs = Path.GetTempFileName();
            File.WriteAllText(prefs, "{\"session_count\":2}");
            try
            {
                // The story's first step starts mission 1; each robot in turn drags its first skill
                // onto the first enemy until the fight is won.
                string attack = "tap LeftTeamBox/Character1/CharacterContainer\nwait 20\nswipe SelectCharacterPanel/Items/Item0 650 -120\nwait 150\n"
                    + "tap LeftTeamBox/Character2/CharacterContainer\nwait 20\nswipe SelectCharacterPanel/Items/Item0 760 0\nwait 150\n"
                    + "tap LeftTeamBox/Character3/CharacterContainer\nwait 20\nswipe SelectCharacterPanel/Items/Item0 650 120\nwait 300\n";
                string output = LaunchTests.RunPlayer("until MainInterface\nwait 120\ntap SkipButton\nwait 10\ntap SkipButton\nuntil CombatContainer\nwait 200\n"
                    + string.Concat(Enumerable.Repeat(attack, 12))
                    + "until SkipButton\nwait 60\ntap SkipButton\nwait 10\ntap SkipButton\nuntil NextButton\nwait 30\ntap NextButton\nuntil MainInterface\nwait 120\n"
                    + "tap Button2\nwait 90\nback\nuntil MainInterface\nwait 90\ntap AndroidRateUsPopUp/Rate now\nwait 10\nquit\n", prefs);

                Assert.DoesNotContain("Error:", output);
                Assert.Contains("until NextButton: ok", output);
                Assert.Contains("Please rate us in the Google Play", output);
                Assert.Contains("?: Rate now", output);
                Assert.Contains("[Application] OpenURL http://127.0.0.1:18765/rate", output);
                Assert.Contains("\"rate_complete\":1", File.ReadAllText(prefs));
            }
            finally
            {
                File.Delete(prefs);
            }
        }
    }
}
