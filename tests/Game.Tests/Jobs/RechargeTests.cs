/*
 * Plays the story's first fight with the Player, goes on to the next mission's team selection and
 * opens the recharge screen there. The test then checks the RechargeTeam and energy shop screens
 * through dumps in a single output. Each later check searches only the text after the previous
 * dump's marker, so the order of the dumps in the script decides which screen state each check
 * sees.
 */
using System;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// After the story's first fight spent energy, the team selection's recharge opens the
    /// RechargeTeam screen; an energy cell (item 10007) fills a robot; the energy shop shows the cells
    /// left; Fight starts the mission.
    /// </summary>
    public class RechargeTests
    {
        [Fact]
        public void AnEnergyCellFillsARobotAndTheTeamGoesToFight()
        {
            // The whole flow is one Player session, so dumps appear in the output in script order,
            // and the Substring cuts below depend on that order.
            string output = LaunchTests.RunPlayer("until MainInterface\nwait 120\ntap SkipButton\nwait 10\ntap SkipButton\nuntil CombatContainer\nwait 200\n"
                + CombatTests.Fight + "until SkipButton 600\nwait 60\ntap SkipButton\nuntil NextButton 600\nwait 30\ntap NextButton\nuntil MainInterface 600\nwait 60\n"
                + "tap NextMissionButton\nuntil Galaxy1\nwait 120\ntap System0/Planets/Planet0\nwait 60\ntap SelectMissionPanel/StartButton\nuntil TeamSelection\nwait 120\n"
                + "tap RechargeButton\nuntil RechargeTeamWindow\nwait 120\ndump RechargeTeamWindow\ntap RechargePivot1/RechargeButton\nwait 60\ndump EnergyLeft\n"
                + "tap AddEnergybutton\nuntil Energy\nwait 120\ndump Background(Clone)/TopPanel\ndump Energy/Content/CountText\nback\nuntil RechargeTeamWindow\nwait 120\ndump RechargeTeamWindow\n"
                + "tap Fight\nuntil CombatContainer 600\nquit\n");

            Assert.DoesNotContain("Error:", output);
            // IndexOf returns -1 when the window was never dumped, and Substring(-1) then throws,
            // so a missing dump fails the test here rather than the text being searched from the
            // start.
            string before = output.Substring(output.IndexOf("\nRechargeTeamWindow", StringComparison.Ordinal));
            Assert.Contains("EnergyLeft \"x 3\"", before);
            Assert.Matches("CharNameText \"Striker\"\\s+TimeToNext \"00:", before);
            // Three cells before the tap and two after: the tapped cell went to Striker, so the
            // second window dump shows Striker with an empty timer while Guardian still counts
            // down.
            string after = before.Substring(before.IndexOf("\nEnergyLeft", StringComparison.Ordinal));
            Assert.Contains("EnergyLeft \"x 2\"", after);
            Assert.Contains("TitleText \"Energy Shop\"", after);
            Assert.Contains("CountText \"x2\"", after);
            string back = after.Substring(after.IndexOf("\nRechargeTeamWindow", StringComparison.Ordinal));
            Assert.Matches("CharNameText \"Striker\"\\s+TimeToNext \"\"", back);
            Assert.Matches("CharNameText \"Guardian\"\\s+TimeToNext \"00:", back);
            Assert.Contains("until CombatContainer: ok", back);
        }
    }
}
