/*
 * The first test uses Account.RunPlayer with only completeTutorial. The second plays a new
 * account's tutorial in one Player run and the hub's quests in a second run, both sharing one
 * PlayerPrefs file and one server. Quest panels and balances are read from the dumps.
 */
using System;
using System.IO;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// The hub's Quests button lists the quests; a task's Show plays its story step, which the
    /// player passes, and the screen takes input again. A new player ends the tutorial by playing it;
    /// each quest icon shows its quest with its reward, and a claim pays it.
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
            // From the last ScreenContainer dump, taken after the dialog was skipped, to the end,
            // so it also holds the result of the final until MainInterface.
            string afterDialog = output.Substring(output.LastIndexOf("ScreenContainer(Clone)", StringComparison.Ordinal));
            Assert.DoesNotContain("DialogBox", afterDialog);
            Assert.Contains("until MainInterface: ok", afterDialog);
        }

        [Fact]
        public void TheTutorialPlayedThroughEndsAndEachQuestIconShowsItsQuestAndReward()
        {
            GameServer.Server server = Account.Start();
            // An empty temporary file, passed to both runs as prefs, so the second run starts with
            // the PlayerPrefs the tutorial run left.
            string prefs = Path.GetTempFileName();
            try
            {
                // CombatTests.Fight's commands are placed in the script between entering combat
                // and waiting for the next SkipButton.
                string tutorial = LaunchTests.RunPlayer("until SkipButton\nwait 60\ntap SkipButton\nwait 10\ntap SkipButton\nuntil CombatContainer\nwait 200\n" + CombatTests.Fight
                    + "until SkipButton 600\nwait 60\ntap SkipButton\nwait 10\ntap SkipButton\nuntil CombatResult 600\nwait 120\ntap NextButton\nuntil MainInterface 600\nquit\n", prefs);
                string output = LaunchTests.RunPlayer("until ClaimButton\nwait 30\ntap ClaimButton\nuntil MainInterface\nwait 60\nback\nwait 60\ndump Gui\ntap CancelButton\nwait 60\n"
                    + "tap QuestsButton\nuntil QuestWindow\nwait 60\ndump QuestPanel\ntap QuestIcon1\nwait 60\ndump QuestPanel\ntap QuestIcon0\nwait 60\ntap AwardButton\nwait 200\ndump TopPanel\n"
                    + "tap BackButton\nuntil MainInterface\nwait 60\ntap QuestsButton\nuntil QuestWindow\nwait 60\ndump QuestPanel\ntap QuestIcon1\nwait 60\ndump QuestPanel\nquit\n", prefs);

                Assert.DoesNotContain("Error:", tutorial + output);
                Assert.Contains("until MainInterface: ok", tutorial);
                Assert.Contains("until ClaimButton: ok", output);
                Assert.Contains("InfoText \"Get out of the game?\"", output);
                // Split on the dump's header: panels[1] to panels[4] are the four QuestPanel dumps
                // in script order. Each piece runs to the next dump, so panels[2] also holds the
                // TopPanel dump taken after the claim.
                string[] panels = output.Split("\nQuestPanel");
                // [\s\S]* lets the pattern span lines, which . would not.
                Assert.Matches("Title \"First blood\"[\\s\\S]*itemgold[\\s\\S]*CountText \"100\"", panels[1]);
                Assert.Contains("Title \"Spare parts\"", panels[2]);
                Assert.Contains("ProgressText \"1/3\"", panels[2]);
                // The day's 100 gold and the mission's 50 on the account's 1,000, then the quest's 100.
                Assert.Contains("GoldText \"1,250\"", panels[2]);
                Assert.Contains("ProgressText \"1/3\"", panels[3]);
                // After the claim, QuestIcon1 shows Skilled crew instead of Spare parts.
                Assert.Matches("Title \"Skilled crew\"[\\s\\S]*itemdonate[\\s\\S]*CountText \"5\"", panels[4]);
            }
            finally
            {
                // Stopped, and the prefs file removed, even when an assertion fails.
                server.Stop();
                File.Delete(prefs);
            }
        }
    }
}
