/*
 * Shows one award item icon inside an AwardBox and opens its hint on tap. UpdateInfo first hides
 * the slot and unregisters its gesture, then rebuilds the icon and registers the gesture again
 * only for a non-null item. As a result, empty slots stay hidden and take no taps. Destruct clears
 * the icon and releases the gesture.
 */
using App.Controller.Combat;
using App.Core.DisplayManager;
using App.Core.EventManager;
using App.Core.GameObjectManager;
using App.Core.HintManager;
using App.Core.InputManager;
using App.Localization;
using System.Collections.Generic;
using App.View;
using App.Core.ImageManager;
using App.View.Messages;
using Hint = App.Core.HintManager.Hint;
using App.Core;
using UnityEngine;
using App.Controller.Items;

namespace App.View.Screens.Boss {
    public class AwardItem {
        private GameObject _container;
        private GameObject _pict;
        private ItemData _item;

        private TapGesture _tapGesture;

        public AwardItem(GameObject container) {
        
            _container = container;
            _pict = GOManager.GetChildByName(_container, "Pict");

            _tapGesture = new TapGesture();
            _tapGesture.Target = _container;
            _tapGesture.OnFinish = OnClick;
        }

        public void UpdateInfo(ItemData item)
        {
            _item = item;
            // Removing before any add means a slot refilled many times only re-adds its gesture
            // after taking it out.
            Gestures.Remove(_tapGesture);
            GOManager.SetActive(_container, false);
            if(_item == null) return;
            GameObject itemFace = ItemController.GetFace(_item, 1);
            // Item faces are shrunk to 40 percent in width and height to fit the award slot.
            itemFace.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
            GOManager.DestroyAllGhilds(_pict);
            GOManager.SetParent(_pict, itemFace);
            GOManager.SetActive(_container, true);
            Gestures.Add(_tapGesture);
        }

        public void Destruct()
        {
            GOManager.DestroyAllGhilds(_pict);
            _pict = null;
            _item = null;
            _container = null;
            if(_tapGesture != null)
            {
                Gestures.Remove(_tapGesture);
                _tapGesture.Destruct();
                _tapGesture = null;
            }
        }

        private void OnClick(object obj)
        {
            // Checked again in case a tap arrives for an emptied slot.
            if(_item == null) return;
            Hint.Show(_container, _item.GetHintInfo());

        }
    }
}
