using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// A server letter and, after the Facebook sign-in in Settings, the stand-in's two Facebook requests
    /// as letters; accepting a sent energy or answering an ask with energy deletes the request.
    /// </summary>
    public class LettersTests
    {
        [Fact]
        public void FacebookRequestJoinsTheLettersAndIsDeletedWhenAccepted()
        {
            string output = LaboratoryTests.RunVeteran("until MainInterface\nwait 60\ntap Button6\nwait 90\ntap SocialPanel/ConnectButton\nwait 200\n"
                + "tap BackButton\nwait 90\ndump RightContainer\ntap Letters\nwait 90\ndump Letters\ntap Letters/Content/Items/Item1/OkButton\nwait 90\n"
                + "tap Letters/Content/Items/Item2/OkButton\nwait 90\ndump Letters\nquit\n");

            Assert.Contains("[Facebook] signed in as Sam Pilot", output);
            Assert.Contains("Letters [tap]\n    Label \"3\"", output);
            Assert.Contains("NameText \"Nova\"", output);
            Assert.Contains("InfoText \"A gift for you: an energy cell.\"", output);
            Assert.Contains("NameText \"Alex Rivers\"", output);
            Assert.Contains("sprite=itemitem_10007", output);
            Assert.Contains("[Facebook] request 500001_100001 deleted", output);
            Assert.Contains("NameText \"Kim Stone\"", output);
            Assert.Contains("[Facebook] app request Send YOUR_ENERGY_OBJECT_ID to 100003", output);
            Assert.Contains("[Facebook] request 500002_100001 deleted", output);
            Assert.Contains("CheckBox", output);
        }
    }
}
