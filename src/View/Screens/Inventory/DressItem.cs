/*
 * One armour slot in the armour row. UpdateInfo decides from the research limit whether the slot
 * is open and shows a lock when it is not. Otherwise it shows the picture of the character's
 * armour in this slot. A tap on a locked slot asks for the needed research, a tap on an open
 * filled slot shows the item hint, and a tap on an empty open slot does nothing.
 */
using App.Controller.Characters;
using App.Controller.Items;
using App.Controller.Laboratory;
using App.Core.GameObjectManager;
using App.Core.HintManager;
using App.Core.InputManager;
using App.View.Messages;
using System;
using UnityEngine;

namespace App.View.Screens.Inventory
{
    public class DressItem
    {
        private GameObject _container;
        private GameObject _pict;
        private ItemData _data;
        private CharacterData _character;
        private Int32 _number;
        private TapGesture _tapGesture;
        private GameObject _lock;
        private Boolean _isOpen;
        private Boolean _inCombatResult;

        public DressItem(GameObject container, Int32 number)
        {
            _container = container;
            _number = number;
            _pict = GOManager.GetChildByName(_container, "Pict");
            _lock = GOManager.GetChildByName(_container, "Lock");
            _tapGesture = new TapGesture();
            _tapGesture.Target = _container;
            _tapGesture.OnFinish = ShowInfo;
            Gestures.Add(_tapGesture);
        }

        public void UpdateInfo(CharacterData character, Boolean inCombatResult)
        {
            _character = character;
            _inCombatResult = inCombatResult;
            GOManager.DestroyAllGhilds(_pict);
            // A slot opens when the limit exceeds its zero-based number: with a limit of 2, slots
            // 0 and 1 are open and slot 2 is locked.
            _isOpen = ResearchController.MaxCountInstallArmor() > _number;
            // Cleared before the lock check, so a locked or empty slot never keeps a previous
            // item.
            _data = null;
            if (!_isOpen)
            {
                GOManager.SetActive(_lock, true);
                return;
            }
            GOManager.SetActive(_lock, false);

            // The character's armour entry supplies only the Tid; the displayed item comes from
            // ItemController.
            var tmp = _character != null ? _character.GetArmorByNum(_number) : null;
            if (tmp != null)
            {
                _data = ItemController.GetItemByTid(tmp.Tid);
            }

            if (_data == null) return;
            
            GOManager.SetParent(_pict, ItemController.GetFace(_data, 0.5f));
        }

        public void Destruct()
        {
            _data = null;
            _container = null;
            _character = null;
            _lock = null;
            GOManager.DestroyAllGhilds(_pict);
            _pict = null;
            Gestures.Remove(_tapGesture);
            _tapGesture.Destruct();
            _tapGesture = null;
        }

        private void ShowInfo(GestureEvent evt)
        {
            if (!_isOpen)
            {
                // The zero-based slot number plus one is the limit needed, so tapping locked slot
                // 2 asks for a limit of 3.
                ShowMessage.NeedResearch(ResearchTag.MaxCountInstallArmor, _number + 1, !_inCombatResult);
                return;
            }
            if (_data == null) return;
            HintData hint = _data.GetHintInfo();
            Hint.Show(_container, hint);
        }
    }
}
