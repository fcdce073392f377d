/*
 * One slot of the boss-fight item panel, bound to a shop item. It shows the item picture and the
 * number the user owns, a lock when none are owned, and a green tint while selected. A tap with
 * none owned opens the purchase message and reports no item through the action callback. Otherwise
 * the tap reports the item with a type name taken from the slot's object name. UpdateInfo supplies
 * the data a tap reports, and AddClickEffect must have run before UseSelect plays anything.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using App.Controller.Combat;
using App.Controller.Items;
using App.Controller.Locations;
using App.Controller.Shop;
using App.Controller.User;
using App.Core.Effects;
using App.Core.EventManager;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Localization;
using App.View.Messages;
using UnityEngine;

namespace App.View.Screens.Boss
{
    public class ItemBox
    {
        private GameObject _container;
        private GameObject _pict;
        private GameObject _lock;
        private ShopItemData _data;
        private TapGesture _tapGesture;
        private TKText _countText;
        private int _countInUser;
        private Overlay _overlayBg;
        private Overlay _overlayCounter;
        /// <summary>
        /// Receives the tapped item and its type name, or null and an empty string when the tap
        /// opened the purchase message.
        /// </summary>
        private Action<ItemData, string> _action;

        private Zennerel_emitter _lightingEffect;

        private GameObject _clickEffect;
        /// <summary>
        /// Set by SetSelect. UseSelect plays the click effect only while it is true.
        /// </summary>
        private bool _isSelected;

        public ItemBox(GameObject container, Action<ItemData, string> action)
        {
            _container = container;
            _action = action;
            _pict = GOManager.GetChildByName(_container,"Pict");
            _lock = GOManager.GetChildByName(_container, "Lock");

            GameObject emmitersContainer = GOManager.GetChildByName(_container, "EmmitersContainer");
            if (emmitersContainer != null)
            {
                // The Lighting emitter is looked up only when the slot has an EmmitersContainer
                // child.
                _lightingEffect = GOManager.GetChildByName(emmitersContainer, "Lighting").GetComponent<Zennerel_emitter>();
            }

            _tapGesture = new TapGesture();
            _tapGesture.Target = _container;
            _tapGesture.OnFinish = OnTapEvent;
            // The gesture is registered in the shared Gestures list, and Destruct removes it
            // again.
            Gestures.Add(_tapGesture);

            GameObject countPict = GOManager.GetChildByName(_container, "CountText");
            _countText = new TKText(countPict);
            _overlayBg = new Overlay(GOManager.GetChildByName(_container,"Bg"));
            _overlayCounter = new Overlay(GOManager.GetChildByName(countPict,"CounterBg"));
            // Starts untinted.
            SetSelect(false);
        }

        public void UpdateInfo( ShopItemData data)
        {
            _data = data;
            // Set before the null check, so a hidden slot still carries "0".
            _countText.SetText("0");

            if (_data == null)
            {
                GOManager.SetActive(_container, false);
                return;
            }
            GOManager.SetActive(_container, true);
            GOManager.DestroyAllGhilds(_pict);
            // The old picture children are removed before the new sprite is attached, so only one
            // item face sits under Pict.
            GOManager.SetParent(_pict,ItemFace.GetSprite(_data.Item,0.5f));
            _countInUser = 0;
            // The owned count comes from the user's items by template id. An item missing there
            // counts as zero.
            ItemData item = ItemController.GetItemByTid(_data.Item.Tid);
            if (item != null)
            {
                _countInUser = item.Count.Value;
            }

            _countText.SetText(_countInUser.ToString());
            GOManager.SetActive(_lock, _countInUser <= 0);

            // A slot with nothing owned cannot stay selected.
            if (_countInUser <= 0)
            {
                SetSelect(false);
            }
        }

        private void OnTapEvent(GestureEvent obj)
        {
            if (_countInUser <= 0)
            {
                // With none owned, the tap offers a purchase and then reports no item.
                ShowMessage.BuyItem(_data);
                if (_action != null)
                {
                    _action(null,string.Empty);
                }
            }
            else
            {
                if (_action != null)
                {
                    // The type name depends only on which slot was tapped, not on the item.
                    _action(_data.Item, GetItemType());
                }
            }
        }

        public void AddClickEffect(GameObject effect)
        {
            if (_clickEffect == null)
            {
                // The effect is created only once per slot, and later calls keep the first copy.
                _clickEffect = GOManager.Instantiate(effect);
                _clickEffect.SetActive(true);
                GOManager.SetParent(_container, _clickEffect);
                // Keeps the x and y it has after parenting and sets z to 555.
                _clickEffect.transform.position = new Vector3(_clickEffect.transform.position.x, _clickEffect.transform.position.y, 555);
            }
        }

        private string GetItemType()
        {
            // Slot names Item0 to Item4 map to fixed type names, and any other name falls back to
            // "Lighting".
            switch (_container.name)
            {
                case "Item0":
                    return        "Lighting";
                case "Item1":
                    return       "Flame";
                case "Item2":
                    return       "Toxic";
                case "Item3":
                    return     "Energy";
                case "Item4":
                    return     "Sphere";
                default:
                    return "Lighting";
            }
        }

        public void CheckSelect(ItemData itemData)
        {
            if (itemData == null || _data == null)
            {
                SetSelect(false);
                return;
            }
            // Compared by template id, so any ItemData of the same item selects this slot.
            SetSelect(itemData.Tid == _data.Item.Tid);
        }

        private void SetSelect(bool value)
        {
            _isSelected = value;
            // Green when selected and plain white otherwise. The background and the counter
            // backing always get the same color.
            Color32 color32 = value ? new Color32(0,255,65,255) : new Color32(255, 255, 255, 255);
            _overlayBg.SetColor(color32);
            _overlayCounter.SetColor(color32);
        }

        public void Destruct()
        {
            _container = null;
            _data = null;
            GOManager.DestroyAllGhilds(_pict);
            _pict = null;
            _lock = null;
            // The effect's children are destroyed first, then the effect itself.
            GOManager.DestroyAllGhilds(_clickEffect);
            GOManager.Destroy(_clickEffect);
            _clickEffect = null;
            Gestures.Remove(_tapGesture);
            _tapGesture.Destruct();
            _tapGesture = null;

            _countText.Destruct();
            _countText = null;

            _overlayBg.Destruct();
            _overlayBg = null;

            _overlayCounter.Destruct();
            _overlayCounter = null;

            _action = null;
        }

        internal void UseSelect()
        {
            // Plays the click effect only on the selected box; it relies on AddClickEffect having
            // run and on the effect carrying a Zennerel_emitter.
            if (_isSelected)
            {
                Zennerel_emitter emitter = _clickEffect.GetComponent<Zennerel_emitter>();
                emitter.PlayEmitter();
            }
        }
    }
}
