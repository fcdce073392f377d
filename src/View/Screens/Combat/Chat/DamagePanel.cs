/*
 * Panel that lists boss-combat participants in a vertical scroll of seven DamageBox rows, with an
 * invite-friends button. OnInit gathers the Item0 to Item6 clips, measures the visible scroll
 * height from two pointer objects and scales the row height to the display. Each OnShow wires the
 * button and builds a new scroller filled with the current participants from CombatController.
 * OnHide unwires the button and destroys that scroller, so the list is refreshed only when the
 * panel is shown again.
 */
using System.Linq;
using UnityEngine;

namespace App.View.Screens.Combat.Chat
{
    public class DamagePanel : ScreenPanel
    {
        private GameObject _inviteButton;

        private GameObject _items;
        private System.Collections.Generic.List<GameObject> _itemList;

        /// <summary>
        /// Number of clips, named Item0 to Item6, that must exist under Items; the same number of
        /// DamageBox rows is created in InitScroll.
        /// </summary>
        private int _maxCountItems = 7;
        /// <summary>
        /// Unscaled row height, converted by DisplayController.Mult into _itemHeight.
        /// </summary>
        private int _itemHeightBase = 80;
        private int _itemHeight;

        private int _heightSctoll;

        private App.Core.ScrollManager.Scroller _scroller;

        public DamagePanel() : base()
        {

        }

        public override void UpdateView()
        {
            if (!this.CanUpdateView())
            {
                return;
            }
        }

        protected override void OnShow()
        {
            // The button is registered on every show and removed in OnHide, so these two calls
            // must stay paired.
            var btn = App.Core.ButtonsManager.Buttons.Add(this._inviteButton, ClickInvite);
            btn.SetLabel(App.Localization.Lang.Transl("Invite"));

            base.OnShow();

            InitScroll();
        }

        private void ClickInvite(object obj)
        {
            App.View.Messages.ShowMessage.InviteFriends();
        }

        protected override void OnHide()
        {
            base.OnHide();
            App.Core.ButtonsManager.Buttons.Remove(this._inviteButton);

            DestructScroll();
        }

        protected override void OnInit()
        {
            base.OnInit();

            _inviteButton = App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "InviteButton");

            _itemList = new System.Collections.Generic.List<GameObject>();
            _items = App.Core.GameObjectManager.GOManager.GetChildByName(_clip, "Items");
            for (var i = 0; i < _maxCountItems; i++)
            {
                _itemList.Add(App.Core.GameObjectManager.GOManager.GetChildByName(_items, "Item" + i));
            }

            var top = App.Core.GameObjectManager.GOManager.GetChildByName(_items, "PointerTop");
            var bottom = App.Core.GameObjectManager.GOManager.GetChildByName(_items, "PointerBottom");

            // Viewport height is the rounded-up vertical distance between the PointerTop and
            // PointerBottom markers in world space; for example, markers at 3.2 and -1.1 give 5.
            _heightSctoll = Mathf.CeilToInt(Mathf.Abs(bottom.transform.position.y - top.transform.position.y));

            _itemHeight = App.Core.DisplayManager.DisplayController.Mult(_itemHeightBase);
        }

        protected override void OnDestruct()
        {
            base.OnDestruct();

            _inviteButton = null;
            _itemList.Clear();
            _itemList = null;
            _items = null;
        }

        private void InitScroll()
        {
            var itemList = new System.Collections.Generic.List<App.Core.ScrollManager.BaseScrollItem>();

            for (var i = 0; i < _maxCountItems; i++)
            {
                var itembox = new DamageBox(this._itemList[i]);
                // Row width is fixed at 900 whatever the display; only the height is scaled.
                itembox.SetSize(900, this._itemHeight);
                itemList.Add(itembox);
            }

            _scroller = new App.Core.ScrollManager.Scroller(itemList, new System.Collections.Generic.List<object>());
            _scroller.Init(_items, App.Core.ScrollManager.Scroller.Type.Vertical);
            _scroller.SetItemsScrolled(null);
            // Only the height comes from the pointer markers; the width passed here is fixed at
            // 100.
            _scroller.SetSize(new Vector2(100, _heightSctoll));

            // Participants are boxed as objects because the scroller's data list is untyped; each
            // DamageBox casts its item back.
            var data = App.Controller.Combat.CombatController.GetBossCombatUsers().Cast<object>().ToList();

            _scroller.UpdateData(data);
        }

        private void DestructScroll()
        {
            _scroller.Destruct();
            _scroller = null;
        }

    }
}
