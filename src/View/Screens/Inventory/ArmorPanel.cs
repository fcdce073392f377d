/*
 * Row of five armour slots in the inventory. OnInit finds the children Item0 to Item4, OnShow
 * wraps each in a DressItem with its slot index, and OnHide destroys those wrappers. UpdateView
 * passes the character and combat-result flag to every slot, so it needs a prior OnShow.
 */
using App.Controller.Characters;
using App.Controller.Laboratory;
using App.Core.GameObjectManager;
using System;
using System.Collections.Generic;
using UnityEngine;
using App.Core.HintManager;
using App.Core.InputManager;

namespace App.View.Screens.Inventory
{
    public class ArmorPanel : ScreenPanel
    {
        private CharacterData _character;
        private List<GameObject> _itemList;
        private List<DressItem> _dressItemList;

        public ArmorPanel() : base() { }

        public void UpdateView(CharacterData character, Boolean inCombatResult)
        {
            if (!CanUpdateView()) return;
            _character = character;
            _dressItemList.ForEach(e =>
            {
                e.UpdateInfo(character, inCombatResult);
            });
        }

        protected override void OnShow()
        {
            _dressItemList = new List<DressItem>();
            for (Int32 i = 0; i < _itemList.Count; i++)
            {
                // The index i becomes the slot number that DressItem compares against the research
                // limit.
                _dressItemList.Add(new DressItem(_itemList[i], i));
            }
        }

        protected override void OnHide()
        {
            _character = null;
            _dressItemList.ForEach(e =>
             {
                 e.Destruct();
             });
            _dressItemList.Clear();
            _dressItemList = null;

            base.OnHide();
        }

        protected override void OnInit()
        {
            _itemList = new List<GameObject>();
            // The slot count is fixed at five, matching the children Item0 to Item4.
            for (Int32 i = 0; i < 5; i++)
            {
                _itemList.Add(GOManager.GetChildByName(_clip, "Item" + i));
            }
        }

        protected override void OnDestruct()
        {
            _itemList.Clear();
            _itemList = null;
        }
    }
}
