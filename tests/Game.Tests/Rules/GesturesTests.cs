/*
 * Drives gestures with one simulated mouse state per frame. A CheckBox toggles only when both the
 * press and the release land on its collider. A SelectLine takes over a swipe that a tap gesture
 * started, and reports each move and the release point. A Buttons entry whose object was destroyed
 * gets no tap. The back key goes to the newest escape listener, falling back to the default.
 */
using System.Collections.Generic;
using App.Core.ButtonsManager;
using App.Core.FrameManager;
using App.Core.InputManager;
using App.View;
using App.View.Combat;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    // The game's gestures, run by FrameCreator each frame of the engine's loop, with the mouse
    // set as the Player sets it. The screen's centre (480, 320) is the world's origin.
    public class GesturesTests
    {
        /// <summary>
        /// Every test starts from a released button, so a press left over from an earlier test
        /// can't begin a gesture.
        /// </summary>
        public GesturesTests()
        {
            if (GameObject.Find("FrameCreator") == null)
            {
                FrameCreator.Init();
            }
            Gestures.Init();
            Mouse(0, 0, false);
        }

        /// <summary>
        /// Makes a 100 × 100 collider centred on world (x, 0), which is screen (480 + x, 320).
        /// </summary>
        private static GameObject Tappable(string name, float x)
        {
            GameObject go = new GameObject(name);
            go.transform.position = new Vector3(x, 0, 0);
            go.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
            return go;
        }

        /// <summary>
        /// Each call is one frame, so a press and its release are seen on separate frames.
        /// </summary>
        private static void Mouse(float x, float y, bool pressed)
        {
            PlayerInput.SetMouse(x, y, pressed);
            PlayerLoop.RunFrame();
        }

        [Fact]
        public void ACheckBoxTapMustStartAndEndOnTheBox()
        {
            GameObject box = Tappable("SoundBox", 0);
            GameObject flag = new GameObject("Flag");
            flag.transform.parent = box.transform;
            List<bool> checks = new List<bool>();
            CheckBox checkBox = new CheckBox(box, "Sound", false);
            checkBox.AddCheckEvent(checks.Add);

            // A tap at the centre checks the box, and the Flag child shows.
            Mouse(480, 320, true);
            Mouse(480, 320, false);
            Assert.True(flag.activeSelf);

            // Pressed on the box, released off it: cancelled.
            Mouse(490, 330, true);
            Mouse(800, 330, false);
            // Pressed off the box, released on it: never started.
            Mouse(800, 330, true);
            Mouse(480, 320, false);
            Assert.True(checkBox.IsCheck());

            // Screen (450, 300) is world (-30, -20), still on the box, so this tap unchecks it.
            // The listener saw only the two complete taps.
            Mouse(450, 300, true);
            Mouse(450, 300, false);
            Assert.False(flag.activeSelf);
            Assert.Equal(new[] { true, false }, checks);
            checkBox.Destruct();
        }

        [Fact]
        public void ASwipeFromTheFighterDrawsTheAimLineAndEndsWhereReleased()
        {
            GameObject fighter = Tappable("Fighter", -200);
            GameObject line = new GameObject("SelectLine");
            GameObject content = new GameObject("Content");
            content.transform.parent = line.transform;
            List<Vector3> moves = new List<Vector3>();
            List<Vector3> ends = new List<Vector3>();
            SelectLine selectLine = new SelectLine(line);
            selectLine.SetListener(moves.Add, ends.Add);
            // As a skill button does: pressing it shows the line, whose swipe takes that press.
            TapGesture skill = new TapGesture { Target = fighter, OnStart = e => selectLine.Show(fighter.transform.position, fighter) };
            Gestures.Add(skill);

            // The centre misses the fighter, whose box spans world -250 to -150, so the line never
            // shows and no move is reported.
            Mouse(480, 320, true);
            Mouse(600, 320, true);
            Mouse(600, 320, false);
            Assert.Empty(moves);

            // Screen 280 is world -200, on the fighter, so the tap gesture starts and its OnStart
            // shows the line.
            Mouse(280, 320, true);
            Mouse(280, 320, true);
            Mouse(380, 320, true);
            Assert.True(line.activeSelf);
            // Moves come back in world units at z -10: (380, 320) is (-100, 0). From the fighter
            // at (-200, 0) to (100, 100) is 300 across and 100 up.
            Mouse(580, 420, true);
            Assert.Equal(new[] { new Vector3(-100, 0, -10), new Vector3(100, 100, -10) }, moves);
            // The line points from the fighter at the finger: 18.4 degrees up, 316.2 - 50 long.
            Assert.Equal(18.43f, line.transform.localEulerAngles.z, 0.01f);
            Assert.Equal(266.2f, content.transform.localPosition.x, 0.1f);

            // The release reports its point once and hides the line.
            Mouse(580, 420, false);
            Assert.Equal(new[] { new Vector3(100, 100, -10) }, ends);
            Assert.False(line.activeSelf);
            Gestures.Remove(skill);
            selectLine.Destruct();
        }

        [Fact]
        public void AButtonWhoseObjectWasDestroyedTakesNoTouch()
        {
            // As a card dropped with its list box while its fuse button stays listed.
            GameObject fuse = Tappable("LevelUpPanel", -200);
            GameObject close = Tappable("CloseButton", 200);
            List<string> taps = new List<string>();
            Buttons.Add(fuse, data => taps.Add("fuse"));
            Buttons.Add(close, data => taps.Add("close"));
            // Object.Destroy takes effect at the end of the frame, so a frame runs before the tap.
            Object.Destroy(fuse);
            PlayerLoop.RunFrame();

            // Screen 680 is world 200, which is the close button.
            Mouse(680, 320, true);
            Mouse(680, 320, false);
            Assert.Equal(new[] { "close" }, taps);
            Buttons.Remove(close);
        }

        [Fact]
        public void TheBackKeyCallsTheNewestEscapeListenerElseTheDefault()
        {
            List<string> calls = new List<string>();
            System.Action screen = () => calls.Add("screen");
            System.Action message = () => calls.Add("message");
            Buttons.Init();
            Buttons.AddDefaultEscapeListener(() => calls.Add("exit"));
            Buttons.AddEscapeListener(screen);
            Buttons.AddEscapeListener(message);

            // Each key press is read on the next frame. Removing the listener that just ran passes
            // the key to the one added before it.
            PlayerInput.PressKey(KeyCode.Escape);
            PlayerLoop.RunFrame();
            Buttons.RemoveEscapeListener(message);
            PlayerInput.PressKey(KeyCode.Escape);
            PlayerLoop.RunFrame();
            Buttons.RemoveEscapeListener(screen);
            PlayerInput.PressKey(KeyCode.Escape);
            // With both listeners removed the default runs. The extra frame shows it ran only once
            // for that single press.
            PlayerLoop.RunFrame();
            PlayerLoop.RunFrame();
            Assert.Equal(new[] { "message", "screen", "exit" }, calls);
        }
    }
}
