using App.Controller.Characters;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.View.Animation;
using App.View.Combat;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    // The combat's 2D animations: Symbol2D's label tasks, run by FrameCreator each frame of the
    // engine's loop, on the shipped effects animation (Gui/CombatPanel/Effects/info).
    public class AnimationTests
    {
        public AnimationTests()
        {
            if (GameObject.Find("FrameCreator") == null)
            {
                FrameCreator.Init();
            }
            if (GameObject.Find("GOManager") == null)
            {
                GOManager.Init();
            }
            Animation2D.Init();
        }

        [Fact]
        public void AnEffectPlaysItsLabelToEndThenParksBlankAndHides()
        {
            GameObject container = new GameObject("EffectBox");
            ShowEffect effect = new ShowEffect(container);
            GameObject block = GOManager.GetChildByName(GOManager.GetChildByName(container, "effects"), "block");
            GameObject crit = GOManager.GetChildByName(GOManager.GetChildByName(container, "effects"), "crit");
            Assert.False(block.activeSelf);

            effect.Block();
            // A second effect is dropped while the first plays.
            effect.Crit();
            Assert.True(container.activeSelf);
            bool blockShown = false;
            for (int i = 0; i < 20 && !effect.IsAnimate(); i++)
            {
                PlayerLoop.RunFrame();
                blockShown |= block.activeSelf;
                Assert.False(crit.activeSelf);
            }

            Assert.True(blockShown);
            Assert.True(effect.IsAnimate());
            Assert.False(container.activeSelf);
            // Parked on "clean": nothing shows when the box is shown again.
            Assert.False(block.activeSelf);
            effect.Destrust();
        }

        [Fact]
        public void AFightersHitActionRunsOnceAtItsAttacksDamageFrame()
        {
            CharacterData robot = new CharacterData { Animation = "Characters/Animations/Robot/" };
            CharacterBox box = new CharacterBox(new GameObject("Fighter"), robot, false);
            int hits = 0;

            box.AnimationAttackWithHit(0, () => hits++);
            Assert.False(box.IsAnimate());
            for (int i = 0; i < 20 && !box.IsAnimate(); i++)
            {
                PlayerLoop.RunFrame();
            }
            Assert.True(box.IsAnimate());
            Assert.Equal(1, hits);

            // The action went with that attack: a plain attack through the same frame calls none.
            box.AnimationAttack(0);
            box.AnimationFinish();
            for (int i = 0; i < 20 && !box.IsAnimate(); i++)
            {
                PlayerLoop.RunFrame();
            }
            Assert.True(box.IsAnimate());
            Assert.Equal(1, hits);
            box.Destruct();
        }
    }
}
