/*
 * One required-item slot of the ship upgrade panel. UpdateView shows the item's picture and an
 * owned/required count, coloured by whether enough are owned, or hides the slot when the item is
 * null. A tap on the slot shows the item's hint. IsEnable reads the owned count cached by the last
 * UpdateView, so it is meaningful only after that call. Destruct unregisters the tap gesture.
 */
using App.Controller.Items;
using App.Core.GameObjectManager;
using App.View.Screens.Inventory;
using System;
using UnityEngine;
using App.Core.HintManager;
using App.Core.InputManager;
using App.Localization;

namespace App.View.Screens.Hangar
{
    public class UpgradeItem
    {
        private GameObject _container;
        private GameObject _pict;
        private ItemData _item;
        private TKText _countText;
        private TapGesture _tapGesture;
        private Int32 _countItems;

        public UpgradeItem(GameObject container)
        {
            _container = container;
            _pict = GOManager.GetChildByName(_container, "Pict");
            _countText = new TKText(GOManager.GetChildByName(_container, "CountText"));
            _tapGesture = new TapGesture();
            _tapGesture.Target = _container;
            _tapGesture.OnFinish = OnTapListener;
            Gestures.Add(_tapGesture);
        }

        public void UpdateView(ItemData item)
        {
            _item = item;
            if (_item == null)
            {
                GOManager.SetActive(_container, false);
                return;
            }
            GOManager.SetActive(_container, true);

            // The old picture is removed first so that repeated updates do not stack sprites.
            GOManager.DestroyAllGhilds(_pict);

            var face = ItemFace.GetSprite(_item, 0.5f);
            GOManager.SetParent(_pict, face);

            _countItems = ItemController.CountItems(_item.Tid);
            var color = Css.NO_LEVEL;
            if (IsEnable())
                color = Css.YES_LEVEL;
            _countText.SetColor(color);
            // Reads owned over required: 3 owned of 5 gives "3/5" in the NO_LEVEL colour because 3
            // < 5.
            _countText.SetText(_countItems + "/" + _item.Count.Value);
        }

        public Boolean IsEnable()
        {
            if (_item == null) return false;
            // Equal counts pass: 5 owned of 5 required is enough.
            return _countItems >= _item.Count.Value;
        }

        private void OnTapListener(GestureEvent obj)
        {
            if (_item == null) return;
            Hint.Show(_container, _item.GetHintInfo());
        }

        public void Destruct()
        {
            _container = null;
            _item = null;
            GOManager.DestroyAllGhilds(_pict);
            _pict = null;
            _countText.Destruct();
            _countText = null;
            Gestures.Remove(_tapGesture);
            _tapGesture.Destruct();
            _tapGesture = null;
        }
    }
}
