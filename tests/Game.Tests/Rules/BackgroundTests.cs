using System.Collections.Generic;
using App.Core.ButtonsManager;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Data;
using App.View.Screens.Background;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    // The shared frame (the Background view) with the game's buttons, tapped as the Player taps.
    public class BackgroundTests
    {
        private static void Tap(float x, float y)
        {
            PlayerInput.SetMouse(x, y, true);
            PlayerLoop.RunFrame();
            PlayerInput.SetMouse(x, y, false);
            PlayerLoop.RunFrame();
        }

        [Fact]
        public void BackRunsTheScreensActionOnlyWhileThatScreenHoldsTheFrame()
        {
            if (GameObject.Find("FrameCreator") == null)
            {
                FrameCreator.Init();
            }
            if (GameObject.Find("GOManager") == null)
            {
                GOManager.Init();
            }
            Gestures.Init();
            AppData.User.Gold.Value = 1250;
            BackgroundScreen frame = new BackgroundScreen();
            frame.Init(600);
            List<object> backs = new List<object>();

            frame.Show();
            frame.SetTitle("Workshop");
            frame.SetVisibleTopPanel(true, true);
            frame.SetBackAction(backs.Add);
            Assert.Equal("1,250", GameObject.Find("Background(Clone)/TopPanel/Currency/GoldText").GetComponent<tk2dTextMesh>().text);
            // The back button sits at (-390, -290): screen (90, 30).
            Tap(90, 30);
            Assert.Single(backs);

            // The next screen that shows the frame has not set an action: Back goes back instead.
            frame.Hide();
            frame.Show();
            Tap(90, 30);
            Assert.Single(backs);
            frame.Destruct();
        }
    }
}
