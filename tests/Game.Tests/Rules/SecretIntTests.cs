/*
 * Checks that SecretInt gives back what was stored through compound arithmetic and at int.MinValue
 * and int.MaxValue, and that a new SecretInt reads 0.
 */
using Xunit;

namespace Game.Tests.Rules
{
    public class SecretIntTests
    {
        [Fact]
        public void KeepsItsValueThroughArithmeticAndAtTheIntLimits()
        {
            var secret = new SecretInt(10);
            secret.Value += 5;
            secret.Value *= 3;
            Assert.Equal(45, secret.Value);

            secret.Value = int.MaxValue;
            Assert.Equal(int.MaxValue, secret.Value);
            secret.Value = int.MinValue;
            Assert.Equal(int.MinValue, secret.Value);
            Assert.Equal(0, new SecretInt().Value);
        }
    }
}
