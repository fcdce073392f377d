using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// Job 19: the hangar before its research asks for the Hangar research and leads to it in the laboratory.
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
            Assert.Contains("Item4 [tap]\n  BgDisabled\n  LinesDisabled\n  IsOver\n  TitleText \"Hangar\"", output);
        }
    }
}
