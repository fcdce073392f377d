/*
 * Upgrade tab of the ship screen: shows the current ship, the next-grade ship and up to seven
 * items the current ship needs, plus an upgrade button and a ready/not-enough message. OnInit
 * binds labels and containers once. OnShow creates the seven item slots, the button and a
 * ServerUser listener; OnHide releases them and clears the cached ship. UpdateView redraws only
 * when the current ship's Id differs from the cached one, then lays out the item row and button
 * through AlignItems. The button forwards to BattleShipController.UpgradeShip.
 */
using System;
using System.Collections.Generic;
using App.Controller.Locations;
using App.Core.ButtonsManager;
using App.Core.EventManager;
using App.Core.GameObjectManager;
using App.Data;
using App.Localization;
using UnityEngine;

namespace App.View.Screens.Hangar
{
    public class UpgradePanel : ScreenPanel
    {
        /// <summary>
        /// Fixed slot count; the layout must contain children named Item0 to Item6.
        /// </summary>
        private const Int32 MAX_COUNT_ITEMS = 7;
        private BattleShipData _ship;
        private BattleShipData _nextShip;
        private TKText _currentShipTitle;
        private TKText _nextShipTitle;
        private TKText _currentShipDescription;
        private TKText _nextShipDescription;
        private GameObject _currentShipPict;
        private GameObject _nextShipPict;
        private GameObject _itemContainer;
        private GameObject _itemBox;
        private GameObject _upgradeButtonContainer;
        private GameObject _middlePanel;

        private List<UpgradeItem> _items;
        private SimpleButton _upgradeButton;
        private TKText _infoText;

        public override void UpdateView()
        {
            if (!CanUpdateView()) return;

            var ship = BattleShipController.GetCurrentShip();
            // Repeated ServerUser events for the same ship are skipped; because OnHide sets _ship
            // to null, the next showing always redraws.
            if (_ship != null && ship != null && _ship.Id == ship.Id) return;

            _ship = ship;
            // The cached ship is replaced before the null check, so a null current ship clears it
            // and the next non-null ship redraws.
            _nextShip = BattleShipController.GetNextGradeShip();
            
            if (_ship == null) return;
            
            _currentShipTitle.SetText(_ship.Title);
            _currentShipDescription.SetText(_ship.Description);
            GOManager.DestroyAllGhilds(_currentShipPict);
            GOManager.LoadFromResources(_ship.FaceActive, _currentShipPict);

            // Button enablement comes from the controller, separately from the per-item check that
            // picks the info message below.
            _upgradeButton.SetEnable(BattleShipController.CanUpgrade(_ship));

            Boolean canUpgrade = true;
            Int32 count = 0;
            // Only the first seven required items are shown and checked; a ship needing nine items
            // shows and checks items 0 to 6.
            for (Int32 i = 0; i < Mathf.Min(MAX_COUNT_ITEMS, _ship.Items.Count); i++)
            {
                _items[i].UpdateView(_ship.Items[i]);
                if (!_items[i].IsEnable()) canUpgrade = false;
                count++;
            }

            // The remaining slots are hidden: a ship with 4 required items hides slots 4, 5 and 6.
            for (Int32 i = count; i < MAX_COUNT_ITEMS; i++)
            {
                _items[i].UpdateView(null);
            }

            // With no required items the flag stays true and the panel reports ready for upgrade.
            if (canUpgrade)
            {
                _infoText.SetText(Lang.Transl("Ready for upgrade"));
                _infoText.SetColor(Css.YES_LEVEL);
            }
            else
            {
                _infoText.SetText(Lang.Transl("Not enough items"));
                _infoText.SetColor(Css.NO_LEVEL);
            }

            if (_nextShip != null)
            {
                _nextShipTitle.SetActive(true);
                _nextShipDescription.SetActive(true);

                _nextShipTitle.SetText(_nextShip.Title);
                _nextShipDescription.SetText(_nextShip.Description);
                GOManager.DestroyAllGhilds(_nextShipPict);
                GOManager.LoadFromResources(_nextShip.FacePassive, _nextShipPict);
            }
            else
            {
                _nextShipTitle.SetActive(false);
                _nextShipDescription.SetActive(false);
            }

            AlignItems();
        }

        /// <summary>
        /// Places the upgrade button 30 units right of the item row's right edge, then centres the
        /// middle box horizontally: a box 301 wide gets x = -ceil(150.5) = -151.
        /// </summary>
        private void AlignItems()
        {
            var buttonMargin = 30;
            var i = _itemBox.transform.localPosition;
            var size = GOManager.GetSize(_itemBox);
            var maxPos = GOManager.GetMaxPositionPoint(_itemBox);

            var bp = _upgradeButtonContainer.transform.position;
            _upgradeButtonContainer.transform.position = new Vector3(maxPos.x + buttonMargin, bp.y, bp.z);

            var min = GOManager.GetMinPositionPoint(_middlePanel);
            var max = GOManager.GetMaxPositionPoint(_middlePanel);
            var width = max.x - min.x;
            var x = -Mathf.Ceil(width / 2);
            GOManager.SetX(_middlePanel, x);
        }

        /// <summary>
        /// Slots are bound to Item0 to Item6 under the item box and must exist before any
        /// UpdateView call reaches _items.
        /// </summary>
        protected override void OnShow()
        {
            _items = new List<UpgradeItem>();
            for (Int32 i = 0; i < MAX_COUNT_ITEMS; i++)
            {
                _items.Add(new UpgradeItem(GOManager.GetChildByName(_itemBox, "Item" + i)));
            }

            _upgradeButton = Buttons.Add(_upgradeButtonContainer, UpgradeListener);
            _upgradeButton.SetLabel(Lang.Transl("Upgrade"));

            // Refreshes the panel whenever the ServerUser event fires; the listener is removed
            // again in OnHide.
            AppEvents.AddListener(AppEventType.ServerUser, UpdateView);

            base.OnShow();
        }

        protected override void OnHide()
        {
            base.OnHide();

            // Clearing the cached ship forces a full redraw on the next showing.
            _ship = null;

            _items.ForEach(e =>
            {
                e.Destruct();
            });
            _items.Clear();
            _items = null;

            AppEvents.RemoveListener(AppEventType.ServerUser, UpdateView);

            Buttons.Remove(_upgradeButtonContainer);

            GOManager.DestroyAllGhilds(_currentShipPict);
            GOManager.DestroyAllGhilds(_nextShipPict);
        }

        private void UpgradeListener(System.Object obj)
        {
            BattleShipController.UpgradeShip();
        }

        protected override void OnInit()
        {
            base.OnInit();
            GameObject clip = GOManager.GetChildByName(_clip, "NextShipTitle");
            _nextShipTitle = new TKText(GOManager.GetChildByName(clip, "Label"));
            clip = GOManager.GetChildByName(_clip, "CurrentShipTitle");
            _currentShipTitle = new TKText(GOManager.GetChildByName(clip, "Label"));
            clip = GOManager.GetChildByName(_clip, "CurrentShip");
            _currentShipDescription = new TKText(GOManager.GetChildByName(clip, "CurrentShipDescription"));
            _currentShipPict = GOManager.GetChildByName(clip, "CurrentShipPict");
            clip = GOManager.GetChildByName(_clip, "NextShip");
            _nextShipDescription = new TKText(GOManager.GetChildByName(clip, "NextShipDescription"));
            _nextShipPict = GOManager.GetChildByName(clip, "NextShipPict");
            _itemContainer = GOManager.GetChildByName(_clip, "ItemsContainer");
            _infoText = new TKText(GOManager.GetChildByName(_itemContainer, "InfoText"));
            _middlePanel = GOManager.GetChildByName(_itemContainer, "MiddleBox");
            _upgradeButtonContainer = GOManager.GetChildByName(_middlePanel, "UpgradeButton");
            _itemBox = GOManager.GetChildByName(_middlePanel, "Items");
        }

        /// <summary>
        /// Releases the text wrappers created in OnInit; the item slots and the button were already
        /// released in OnHide.
        /// </summary>
        protected override void OnDestruct()
        {
            base.OnDestruct();
            _currentShipTitle.Destruct();
            _currentShipTitle = null;
            _nextShipTitle.Destruct();
            _nextShipTitle = null;
            _currentShipDescription.Destruct();
            _currentShipDescription = null;
            _nextShipDescription.Destruct();
            _nextShipDescription = null;
            _infoText.Destruct();
            _infoText = null;
            _currentShipPict = null;
            _nextShipPict = null;
            _itemContainer = null;
            _itemBox = null;
            _upgradeButtonContainer = null;
            _middlePanel = null;
        }
    }
}
