/*
 * Checks the Alpha fade on a sprite with a text child, stepped frame by frame through the engine's
 * loop. FadeIn brings the sprite and the text below it to the 0.8 target while keeping the
 * sprite's RGB. It then calls OnFadeIn once. FadeOut then brings them to zero and calls OnFadeOut.
 */
using App.Core.Effects;
using App.Core.FrameManager;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    public class AlphaTests
    {
        [Fact]
        public void FadesEverySpriteAndTextBelowOverFramesThenCallsItsHandler()
        {
            // Init runs only when no FrameCreator object exists yet, so tests in the same process
            // share one.
            if (GameObject.Find("FrameCreator") == null)
            {
                FrameCreator.Init();
            }
            GameObject clip = new GameObject("Clip");
            tk2dSprite sprite = clip.AddComponent<tk2dSprite>();
            sprite.color = new Color(0.2f, 0.4f, 0.6f, 1);
            GameObject child = new GameObject("Text");
            child.transform.parent = clip.transform;
            tk2dTextMesh text = child.AddComponent<tk2dTextMesh>();

            Alpha alpha = new Alpha(clip);
            int fadedIn = 0;
            alpha.OnFadeIn = () => fadedIn++;
            alpha.FadeIn(0.8, 4, true, 10);
            // After one frame the text's alpha is 0 and the handler has not run, so the fade
            // starts from transparent and does not finish at once. Thirty more frames are enough
            // to reach 0.8.
            PlayerLoop.RunFrame();
            Assert.Equal(0f, text.color.a);
            Assert.Equal(0, fadedIn);
            RunFrames(30);
            Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.8f), sprite.color);
            Assert.Equal(0.8f, text.color.a);
            Assert.Equal(1, fadedIn);

            // A handler set after the call still runs, as MessageAnimator relies on.
            alpha.FadeOut();
            int fadedOut = 0;
            alpha.OnFadeOut = () => fadedOut++;
            RunFrames(30);
            Assert.Equal(0f, sprite.color.a);
            Assert.Equal(0f, alpha.GetCurrAlpha());
            Assert.Equal(1, fadedOut);
        }

        /// <summary>
        /// Steps the engine's loop count times; the fade moves only as frames run.
        /// </summary>
        private static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
                PlayerLoop.RunFrame();
        }
    }
}
