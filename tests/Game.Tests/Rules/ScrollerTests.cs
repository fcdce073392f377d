using System.Collections.Generic;
using System.Linq;
using App.Core.InputManager;
using App.Core.ScrollManager;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    public class ScrollerTests
    {
        // A box of the list that lets the test swipe it as the player would.
        class Box : BaseScrollItem
        {
            public Box(GameObject clip) : base(clip)
            {
            }

            public object Shown { get { return _data; } }

            public void Swipe(float dy)
            {
                _gesture.OnStart(new GestureEvent());
                _gesture.OnMove(new GestureEvent { Offset = new Vector3(0, dy, 0) });
                _gesture.OnFinish(new GestureEvent());
            }
        }

        [Fact]
        public void ASwipeMovesTheBoxesAndTheirDataWithinTheListsBounds()
        {
            // Five rows of 80 in a column, four of them in the window, over ten data.
            List<Box> boxes = Enumerable.Range(0, 5).Select(i =>
            {
                GameObject row = new GameObject("Row" + i);
                row.transform.localPosition = new Vector3(0, -80 * i, 0);
                Box box = new Box(row);
                box.SetSize(900, 80);
                return box;
            }).ToList();
            Scroller scroller = new Scroller(boxes.Cast<BaseScrollItem>().ToList(), new List<object>());
            scroller.Init(new GameObject("ScrollMask"), Scroller.Type.Vertical);
            scroller.SetSize(new Vector2(100, 320));
            scroller.UpdateData(Enumerable.Range(0, 10).Select(i => (object)("d" + i)).ToList());
            Assert.Equal(new object[] { "d0", "d1", "d2", "d3", "d4" }, boxes.Select(e => e.Shown));

            // Up by 100: a whole row and 20 more, so each box shows the next datum 20 above its place.
            boxes[2].Swipe(100);
            Assert.Equal(new object[] { "d1", "d2", "d3", "d4", "d5" }, boxes.Select(e => e.Shown));
            Assert.Equal(new Vector3(0, -140, 0), boxes[2].GetPosition());

            // Far up stops with the last datum at the window's end (800 - 320 = 480 scrolled).
            boxes[0].Swipe(5000);
            Assert.Equal(new object[] { "d6", "d7", "d8", "d9", null }, boxes.Select(e => e.Shown));
            Assert.Equal(new Vector3(0, -160, 0), boxes[2].GetPosition());

            // Far down stops at the start.
            boxes[4].Swipe(-5000);
            Assert.Equal("d0", boxes[0].Shown);
            Assert.Equal(new Vector3(0, 0, 0), boxes[0].GetPosition());
            scroller.Destruct();
        }
    }
}
