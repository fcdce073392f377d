/*
 * Checks that a BaseHeal, set up from a SkillData and then activated and landed on one character,
 * yields exactly one Effect-type animation for each listed target type, with and without an item
 * as the skill's creator.
 */
using System.Linq;
using App.Controller.Characters;
using App.Controller.Items;
using App.Controller.Skills;
using App.View.Combat.Effects;
using Xunit;

namespace Game.Tests.Rules
{
    public class HealEffectTests
    {
        // BaseHeal queues its effect animation either when activated or when it lands, by target
        // type, so every heal shows it exactly once.
        [Theory]
        [InlineData(SkillData.TargetType.Self, false)]
        [InlineData(SkillData.TargetType.OneAlly, false)]
        [InlineData(SkillData.TargetType.OneAlly, true)]
        [InlineData(SkillData.TargetType.OneEnemy, false)]
        [InlineData(SkillData.TargetType.AllAllies, false)]
        public void AHealShowsItsEffectOnce(SkillData.TargetType target, bool fromItem)
        {
            SkillData skill = new SkillData { Target = target, EffectAnim = "Heal", ItemCreator = fromItem ? new ItemData() : null };
            BaseHeal heal = new BaseHeal();
            heal.Init(skill);
            CharacterData robot = new CharacterData();

            // Activate runs before OnDamageAction, as in a real heal, so the count catches the
            // effect whichever step queues it. The same character is both caster and target.
            heal.Activate(robot, robot);
            heal.OnDamageAction();

            Assert.Equal(1, heal.GetAnimations().Count(e => e.Type == AnimateType.Effect));
        }
    }
}
