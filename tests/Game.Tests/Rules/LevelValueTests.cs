/*
 * Checks LevelValue's lookup by level. Levels count from one, and an empty list gives the default.
 * Level 0 and the level after the last are held to the first and last values.
 */
using App.Controller.Skills;
using Xunit;

namespace Game.Tests.Rules
{
    public class LevelValueTests
    {
        [Fact]
        public void ValuesGoByLevelFromOneAndStayInRange()
        {
            var values = new LevelValue<float>();
            Assert.Equal(0f, values.GetValue(1));
            values.Add(0.1f);
            values.Add(0.2f);
            values.Add(0.3f);

            Assert.Equal(0.1f, values.GetValue(1));
            Assert.Equal(0.3f, values.GetValue(3));
            Assert.Equal(0.1f, values.GetValue(0));
            Assert.Equal(0.2f, values.GetNextValue(1));
            Assert.Equal(0.3f, values.GetNextValue(3));
        }
    }
}
