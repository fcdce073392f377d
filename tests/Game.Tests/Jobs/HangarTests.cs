/*
 * Both tests go through LaboratoryTests.RunVeteran, so each runs against its own in-process server
 * with the veteran account. The second adds a research record, research_id 5 with finish 1, which
 * the first lacks.
 */
using System;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// The hangar before its research asks for the Hangar research and leads to it in the laboratory;
    /// after it, the hangar opens in the shared frame.
    /// </summary>
    public class HangarTests
    {
        [Fact]
        public void HangarWithoutItsResearchLeadsToTheLaboratory()
        {
            string output = LaboratoryTests.RunVeteran("until MainInterface\nwait 60\ntap HangarContainer\nwait 90\ndump Gui\ntap OkButton\nwait 120\ndump Item4\nquit\n");

            Assert.Contains("InfoText \"You need research\"", output);
            Assert.Contains("TitleText \"Hangar\"", output);
            Assert.Contains("Label \"Research\"", output);
            // Matches the exact dump lines: Item4's children are indented by two spaces directly
            // below it.
            Assert.Contains("Item4 [tap]\n  BgDisabled\n  LinesDisabled\n  IsOver\n  TitleText \"Hangar\"", output);
        }

        [Fact]
        public void HangarOpensInItsFrameAndBackReturnsToTheHub()
        {
            string output = LaboratoryTests.RunVeteran("until MainInterface\nwait 60\ntap HangarContainer\nwait 90\ndump ScreenContainer\ntap BackButton\nwait 90\ndump ScreenContainer\nquit\n",
                "{\"1\": {\"research_id\": 5, \"id\": 1, \"estimated_complete_time\": 1, \"server_time\": 0, \"finish\": 1}}");

            // The last ScreenContainer dump is the one after BackButton; everything before it
            // holds the hangar's dump, and everything from it holds the hub's.
            int back = output.LastIndexOf("ScreenContainer(Clone)", StringComparison.Ordinal);
            string hangar = output.Substring(0, back);
            Assert.Contains("TitleText \"Hangar\"", hangar);
            Assert.Contains("Label \"Back\"", hangar);
            Assert.Contains("Hangar(Clone)", hangar);
            Assert.Contains("ScreenContainer(Clone)\n  MainInterface(Clone)", output.Substring(back));
        }
    }
}
