/*
 * Shows a scrollable list of friends who are in the game so the player can invite them to a
 * combat. InitChilds positions six fixed row objects one row height apart. SetContent clears
 * CombatController's pending invites, then InitScroll wraps the rows in InviteBox views driven by
 * a vertical Scroller fed with SocialController.GetUserInGame. Invitations collect in
 * CombatController while the list is open, and UnSetContent destroys the scroller and sends them
 * with SendInviteFriend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using App.Core;
using App.Localization;
using App.Core.ScrollManager;
using App.Core.GameObjectManager;
using App.Controller.Social;
using App.Core.ImageManager;
using App.Core.DisplayManager;
using App.Controller.Combat;

namespace App.View.Messages
{
    public class InviteFriends: BaseMessage
    {
        private GameObject _items;
        private List<GameObject> _itemList;
        private Scroller _scroller;
        /// <summary>
        /// Number of row objects, Item0 through Item5, in the prefab; the scroller shows its data
        /// through this many views.
        /// </summary>
        private int _maxCountItems = 6;
        private int _itemHeight = 80;

        public InviteFriends()
            : base("Gui/Messages/MessageContent/InviteFriends", "InviteFriends")
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("messages", "InviteFriends");
        }

        protected override void InitChilds()
        {
            base.InitChilds();


            // Row height scaled for the display. Row i is placed at y = -i times the height, so
            // Item3 sits at -240 if Mult(80) returns 80.
            _itemHeight = DisplayController.Mult(80);
            _itemList = new List<GameObject>();
            _items = GOManager.GetChildByName(_clip, "Items");
            for (int i = 0; i < _maxCountItems; i++)
            {
                GameObject item = GOManager.GetChildByName(_items, "Item" + i);
                GOManager.SetY(item, (-i)*_itemHeight);
                _itemList.Add(item);
            }
        }

        protected override void DestructChilds()
        {
            base.DestructChilds();

            _itemList.Clear();
            _itemList = null;
            _items = null;
        }

        protected override void SetContent()
        {
            base.SetContent();

            // Clears invites left from an earlier opening, so only this session's picks are sent
            // on close.
            CombatController.CleanInviteFriend();

            SetTitle(Lang.Transl("Invite friends"));
            SetOkButtons(Lang.Transl("Close"), ClickOk);

            UpdateView();
            InitScroll();
        }

        private void ClickOk(object obj)
        {
            HideMessage();
        }

        private void UpdateView()
        {
        }

        protected override void UnSetContent()
        {
            base.UnSetContent();
            DestructScroll();

            // Sends the invites gathered by the rows as part of teardown.
            CombatController.SendInviteFriend();
        }
        
        //scroll

        private void InitScroll()
        {
            List<BaseScrollItem> viewList = new List<BaseScrollItem>();
            for (int i = 0; i < _maxCountItems; i++)
            {
                InviteBox sv = new InviteBox(_itemList[i]);
                sv.SetSize(900, _itemHeight);
                viewList.Add(sv);
            }

            // Starts with empty data; the friend list is supplied below through UpdateData.
            _scroller = new Scroller(viewList, new List<object>());
            _scroller.Init(GOManager.GetChildByName(_items, "ScrollMask"), Scroller.Type.Vertical);
            _scroller.SetItemsScrolled(null);
            // The visible height is five rows, one less than the number of views.
            _scroller.SetSize(new Vector2(100, (_maxCountItems - 1) * _itemHeight));

            List<FriendData> usersInGame = SocialController.GetUserInGame();
            List<object> data = usersInGame.Cast<object>().ToList();
            _scroller.UpdateData(data);
        }

        private void DestructScroll()
        {
            _scroller.Destruct();
            _scroller = null;
        }
    }
}
