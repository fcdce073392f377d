/*
 * Checks that CombatMod multiplies repeated attack modifiers (1.2 × 1.2 = 1.44) with the passive
 * 1.1 on top. Clean removes only the non-passive modifiers, and CleanPassive leaves 1.0.
 */
using App.Controller.Characters;
using Xunit;

namespace Game.Tests.Rules
{
    public class CombatModTests
    {
        [Fact]
        public void ModifiersCompoundExactlyAndCleanKeepsThePassiveOnes()
        {
            var mod = new CombatMod();
            mod.AddAttack(1.2);
            mod.AddAttack(1.2);
            mod.AddPassiveAttack(1.1);
            mod.AddPassiveVitality(0.3);
            // The expected value uses the same order, 1.1 * (1.2 * 1.2), so the exact double
            // comparison matches.
            Assert.Equal(1.1 * (1.2 * 1.2), mod.Attack());
            Assert.Equal(0.3, mod.PassiveVitality());

            mod.Clean();
            Assert.Equal(1.1, mod.Attack());
            mod.CleanPassive();
            Assert.Equal(1.0, mod.Attack());
        }
    }
}
