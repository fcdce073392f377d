using System;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// The hub's special offer, once its picture is in, opens the offer; the store refuses the
    /// purchase and the currency stays as it was.
    /// </summary>
    public class SpecialOfferTests
    {
        [Fact]
        public void SpecialOfferPurchaseIsRefusedByTheStore()
        {
            string output = LaboratoryTests.RunVeteran("until MainInterface\nwait 60\ntap SpecialContainer/ColliderMask\nwait 90\ntap BuyButton\nwait 120\ndump ScreenContainer\nquit\n");

            Assert.Contains("[Store] purchase starter_pack: not paid", output);
            Assert.Contains("[Dialog] Product purchase failed", output);
            string screen = output.Substring(output.LastIndexOf("ScreenContainer(Clone)", StringComparison.Ordinal));
            Assert.Contains("TitleText \"Special offer\"", screen);
            Assert.Contains("PriceText \"$0.99\"", screen);
            Assert.Contains("GoldText \"1,000\"", screen);
            Assert.Contains("DonateText \"50\"", screen);
        }
    }
}
