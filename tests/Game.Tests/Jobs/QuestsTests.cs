using System;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// Job 21: the hub's Quests button lists the quests; a task's Show plays its story step, which the
    /// player passes, and the screen takes input again.
    /// </summary>
    public class QuestsTests
    {
        [Fact]
        public void QuestListShowsATaskWhoseStoryStepIsPassed()
        {
            string output = Account.RunPlayer("until ClaimButton\nwait 30\ntap ClaimButton\nuntil MainInterface\nwait 60\n"
                + "tap QuestsButton\nuntil ShowButton\nwait 30\ndump QuestWindow\ntap ShowButton\nuntil SkipButton\nwait 60\ndump DialogBox\n"
                + "tap SkipButton\nwait 10\ntap SkipButton\nwait 120\ndump ScreenContainer\ntap BackButton\nuntil MainInterface 300\nquit\n", "completeTutorial");

            Assert.DoesNotContain("Error:", output);
            Assert.Contains("Title \"First blood\"", output);
            Assert.Contains("TitleText \"Win the mission Drone swarm\"", output);
            Assert.Contains("ProgressText \"0/1\"", output);
            Assert.Contains("MessageText \"Well done! The drones are scrap.", output);
            string afterDialog = output.Substring(output.LastIndexOf("ScreenContainer(Clone)", StringComparison.Ordinal));
            Assert.DoesNotContain("DialogBox", afterDialog);
            Assert.Contains("until MainInterface: ok", afterDialog);
        }
    }
}
