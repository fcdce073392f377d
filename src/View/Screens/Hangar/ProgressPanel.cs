/*
 * Horizontal scroll of battle ships, with one ShipBox per card clip. OnInit works out from the
 * display width how many cards fit, at most three, and lays out the four Item clips in equal
 * columns. OnShow builds a scroller over the ship list from BattleShipController, and OnHide
 * destroys it, so the list is rebuilt on each show.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace App.View.Screens.Hangar
{
    public class ProgressPanel : ScreenPanel
    {
        private List<GameObject> _itemList;
        private App.Core.ScrollManager.Scroller _scroller;

        private int _countItems;
        private int _cartWidth = 400;
        private int _delta;

        public ProgressPanel() : base()
        {

        }

        protected override void OnShow()
        {
            var itemList = new List<App.Core.ScrollManager.BaseScrollItem>();
            // This creates _countItems + 1 boxes; with three visible cards that uses all four
            // clips, so the cap of three keeps the index inside _itemList.
            for (int i = 0; i < _countItems + 1; i++)
            {
                var itembox = new ShipBox(this._itemList[i]);
                // The third size argument is the gap between cards: the column width minus the
                // card width.
                itembox.SetSize(_cartWidth, 500, this._delta - _cartWidth);
                itemList.Add(itembox);
            }

            _scroller = new App.Core.ScrollManager.Scroller(itemList, new List<object>());
            _scroller.Init(App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "ScrollMask"), App.Core.ScrollManager.Scroller.Type.Horizontal);
            var data = App.Controller.Locations.BattleShipController.GetShipList().Cast<object>().ToList();
            _scroller.UpdateData(data);
        }

        protected override void OnHide()
        {
            _scroller.Destruct();
            _scroller = null;
        }

        protected override void OnInit()
        {
            _itemList = new List<GameObject>();
            GameObject _items = App.Core.GameObjectManager.GOManager.GetChildByName(_clip, "Items");
            for (int i = 0; i < 4; i++)
            {
                _itemList.Add(App.Core.GameObjectManager.GOManager.GetChildByName(_items, "Item" + i));
            }

            float width = App.Core.DisplayManager.DisplayController.Width;

            // Example: a display 1000 wide fits 2 cards of 400, while 1600 would give 4 and is
            // capped to 3.
            _countItems = Mathf.FloorToInt(width / _cartWidth * 1f);
            if (_countItems > 3)
            {
                _countItems = 3;
            }

            // Column width is the display width split evenly; with 1000 and 2 cards, each column
            // is 500.
            _delta = Mathf.FloorToInt(width / _countItems);

            int pos = (_delta - _cartWidth);
            if (pos < 0)
            {
                pos = 0;
            }

            int j = 0;
            foreach (GameObject item in _itemList)
            {
                App.Core.GameObjectManager.GOManager.SetActive(item, j < _countItems);

                // Each card is centred in its column by half the spare space; with 1000 wide and 2
                // cards, x is 50 and 550.
                item.transform.localPosition = new Vector3(pos / 2 + _delta * j, item.transform.localPosition.y, item.transform.localPosition.z);
                j++;
            }


        }

        protected override void OnDestruct()
        {
            _itemList.Clear();
            _itemList = null;
        }


    }
}
