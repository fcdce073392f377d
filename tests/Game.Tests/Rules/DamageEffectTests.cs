/*
 * Builds a defender whose passive DecDamageCounter holds a -0.5 stat modifier, then compares the
 * attack multiplier its EffectModificator returns for a hit with the Counter damage type and for
 * one with Energy.
 */
using App.Controller.Characters;
using App.Controller.Skills;
using App.View.Combat.Effects;
using Xunit;

namespace Game.Tests.Rules
{
    public class DamageEffectTests
    {
        // A passive DecDamageCounter on the defender changes the damage of counter attacks only.
        [Fact]
        public void DecDamageCounterChangesOnlyTheDamageOfACounterAttack()
        {
            SkillData passive = new SkillData { Type = "passive" };
            // This first stat modifier, -0.5, is the value the counter hit's multiplier is
            // expected to come back as.
            passive.StatMod1List.Add(-0.5f);
            DecDamageCounter effect = new DecDamageCounter();
            effect.Init(passive);
            CharacterData defender = new CharacterData();
            effect.Activate(defender, defender);

            HitEffect counter = new HitEffect();
            counter.Init(new SkillData { Type = "action", DamageTypes = { SkillData.DemageType.Counter } });
            HitEffect plain = new HitEffect();
            plain.Init(new SkillData { Type = "action", DamageTypes = { SkillData.DemageType.Energy } });

            Assert.Equal(-0.5f, defender.EffectModificator.GetMultipleAttack(counter, false));
            Assert.Equal(0f, defender.EffectModificator.GetMultipleAttack(plain, false));
        }
    }
}
