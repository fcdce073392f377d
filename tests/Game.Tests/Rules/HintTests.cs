/*
 * Drives the hint system one frame of simulated mouse input at a time. A hint added for a picture
 * with a collider is built under Hint(Clone) while the mouse is held, and it is gone after
 * release. After Hint.Remove the hint never shows again. The frame and object managers are created
 * only if no object of theirs exists yet.
 */
using App.Controller.Items;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.Core.HintManager;
using App.Core.InputManager;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    public class HintTests
    {
        private static void Mouse(bool pressed)
        {
            // Each call sets the pointer state and then runs one frame, so the hint system has
            // handled the input before the asserts read the scene.
            PlayerInput.SetMouse(780, 320, pressed);
            PlayerLoop.RunFrame();
        }

        private static string Text(string name)
        {
            GameObject text = GameObject.Find("Hint(Clone)/" + name);
            // Gives null when the child does not exist, which lets the asserts check that a part
            // of the hint was never built.
            return (text == null) ? null : text.GetComponent<tk2dTextMesh>().text;
        }

        [Fact]
        public void AnItemsHintShowsItsTextsWhileTheItemIsPressed()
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
            Hint.Init(170);
            GameObject pict = new GameObject("ItemPict");
            pict.transform.position = new Vector3(300, 0, 0);
            pict.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
            ItemData item = new ItemData { Title = "Shield", Info = "Takes a hit", Count = new SecretInt(12500) };
            Hint.Add(pict, item.GetHintInfo(true));

            Mouse(true);
            Assert.Equal("Shield", Text("TitleText"));
            Assert.Equal("Takes a hit", Text("InfoText"));
            Assert.Equal("Count", Text("LeftMoreInfoText"));
            // The count of 12500 is expected with a thousands separator.
            Assert.Equal("12,500", Text("RightMoreInfoText"));
            // No level and no button were set.
            Assert.Null(Text("LevelText"));
            Assert.Null(GameObject.Find("Hint(Clone)/Button"));

            Mouse(false);
            Assert.Null(Text("TitleText"));
            Hint.Remove(pict);
            Mouse(true);
            Mouse(false);
            Assert.Null(Text("TitleText"));
            Object.Destroy(pict);
            PlayerLoop.RunFrame();
        }
    }
}
