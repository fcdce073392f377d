/*
 * Checks Utils conversions: hex text to bytes, seconds to frame counts, and a boxed long to int.
 */
using Xunit;

namespace Game.Tests.Rules
{
    public class UtilsTests
    {
        [Fact]
        public void ConvertsHexFramesAndParsedJsonNumbers()
        {
            Assert.Equal(new byte[] { 10, 255 }, Utils.StringToByteArray("0aff"));
            Assert.Equal(30, Utils.TimeToFfps(0.5f));
            Assert.Equal(1, Utils.TimeToFfps(0.033f));
            Assert.Equal(7, Utils.ToInt(7L));
            // Only a boxed long converts; a boxed int throws.
            Assert.Throws<System.InvalidCastException>(() => Utils.ToInt(7));
        }
    }
}
