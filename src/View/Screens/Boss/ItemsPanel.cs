/*
 * Builds one ItemBox per child of the container, named from Item0 upward, and gives each box a
 * copy of the click effect. The boxes are filled in order from the shop's boss damage items and
 * refilled whenever the ServerItems event fires. Selection checks and item use are passed on to
 * every box.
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
    public class ItemsPanel
    {
        private GameObject _container;
        private GameObject _effectEmmiter;
        private List<ItemBox> _list = new List<ItemBox>();

        public ItemsPanel(GameObject container, GameObject clickEffect, Action<ItemData, string> action)
        {
            _container = container;
            _effectEmmiter = clickEffect;
            _list = new List<ItemBox>();
            int count = GOManager.GetCountChilds(_container);
            for (int i = 0; i < count; i++)
            {
                // Children must be named Item0 to Item(count - 1). The child count only sets how
                // many of these names are tried.
                ItemBox box = new ItemBox(GOManager.GetChildByName(_container, "Item" + i), action);
                box.AddClickEffect(_effectEmmiter);
                _list.Add(box);
            }

            UpdateInfo();
            AppEvents.AddListener(AppEventType.ServerItems, UpdateInfo);
        }

        private void UpdateInfo()
        {
            List<ShopItemData> list = ShopController.GetBossDamageItems();
            for (int i = 0; i < _list.Count; i++)
            {
                // Boxes beyond the item list get null and hide. Example: 5 boxes and 3 items leave
                // boxes 3 and 4 hidden, and items beyond the box count are not shown.
                if (i < list.Count)
                {
                    _list[i].UpdateInfo(list[i]);
                }
                else
                {
                    _list[i].UpdateInfo(null);
                }
            }
        }

        public void Destruct()
        {
            _container = null;
            GOManager.DestroyAllGhilds(_effectEmmiter);
            _effectEmmiter = null;
            // Removed with the same method as was added, so the event stops calling into this
            // panel.
            AppEvents.RemoveListener(AppEventType.ServerItems, UpdateInfo);
            _list.ForEach(e=> e.Destruct());
            _list.Clear();
            _list = null;
        }

        public void CheckSelect(ItemData data)
        {
            _list.ForEach(e=> e.CheckSelect(data));
        }

        internal void UseItem()
        {
            _list.ForEach(e=>e.UseSelect());
        }
    }
}
