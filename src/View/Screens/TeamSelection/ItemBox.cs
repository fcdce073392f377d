/*
 * Shows one combat-item slot. Each refresh asks the item controller what sits in the slot and the
 * research controller how many slots are open and how large a stack may be. The slot then displays
 * a lock, an "Add" prompt, or the item's face with a capped count. Tapping a locked slot shows a
 * research message, and tapping an open one opens item selection. The tap gesture is registered
 * only while the slot is active.
 */
using App.Controller.Items;
using App.Controller.Laboratory;
using App.Core.EventManager;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Localization;
using App.View.Messages;
using UnityEngine;

namespace App.View.Screens.TeamSelection
{
    public class ItemBox
    {
        private GameObject _container;
        private GameObject _pict;
        private GameObject _lock;
        private TKText _countText;
        private ItemData _itemData;
        private TapGesture _tapGesture;
        private int _number;
        /// <summary>
        /// The slot starts locked, and every UpdateInfo overwrites this from the research cap.
        /// </summary>
        private bool _isLock = true;

        public ItemBox(GameObject clip, int number)
        {
            _container = clip;
            _number = number;

            _tapGesture = new TapGesture { OnFinish = OnTapListener, Target = _container };

            _pict = GOManager.GetChildByName(_container, "Pict");
            _lock = GOManager.GetChildByName(_container, "Lock");
            _countText = new TKText(GOManager.GetChildByName(_container, "CountText"), false);
        }

        public void UpdateInfo()
        {
            GOManager.DestroyAllGhilds(_pict);
            _itemData = ItemController.GetCombatItemByNum(_number);

            var maxCountCombatItems = ResearchController.MaxCountCombatItems();
            // _number is 0-based, so the slot is locked once it reaches the cap. For example, with
            // a cap of 3, slots 0 to 2 are open and slots 3 and 4 are locked.
            _isLock = _number > maxCountCombatItems - 1;

            if (_isLock)
            {
                GOManager.SetActive(_lock, true);
                _countText.SetActive(false);
            }
            else
            {
                GOManager.SetActive(_lock, false);
                _countText.SetActive(true);
                if (_itemData == null)
                {
                    _countText.SetText(Lang.Transl("Add"), false);
                }
                else
                {
                    var maxCountItemInCombatStack = ResearchController.MaxCountItemInCombatStack(_itemData.Stack);
                    // The shown count is capped at the stack limit. For example, a limit of 10
                    // with 14 owned shows "10/10", and 6 owned shows "6/10".
                    var count = Mathf.Min(maxCountItemInCombatStack, _itemData.Count.Value);
                    _countText.SetText(count + "/" + maxCountItemInCombatStack, false);
                    // The face is built at half scale and parented under Pict. The children Pict
                    // already had were destroyed at the start of this method.
                    GOManager.SetParent(_pict, ItemController.GetFace(_itemData, 0.5f), true);
                }
            }
        }

        public void SetActive(bool value)
        {
            if (value)
            {
                // The gesture is added before UpdateInfo sets _isLock, so a tap always sees the
                // current lock state.
                Gestures.Add(_tapGesture);
                UpdateInfo();
            }
            else
            {
                Gestures.Remove(_tapGesture);
                GOManager.DestroyAllGhilds(_pict);
            }
        }

        private void OnTapListener(GestureEvent evt)
        {
            if (_isLock)
            {
                // Passes the 1-based slot position, _number + 1.
                ShowMessage.NeedResearch(ResearchTag.MaxCountCombatItem, _number + 1, true);
            }
            else
            {
                ShowMessage.SelectCombatItem(_number);
            }
        }
      

        public void Destruct()
        {
            // Deactivation runs first, while _tapGesture is still referenced, so the gesture is
            // removed from Gestures before it is destructed.
            SetActive(false);
            if (_tapGesture != null)
            {
                _tapGesture.Destruct();
                _tapGesture = null;
            }
            _itemData = null;
            _container = null;

            GOManager.DestroyAllGhilds(_pict);
            _pict = null;
            _lock = null;
            if (_countText != null)_countText.Destruct();
            _countText = null;
            _itemData = null;
        }
    }
}
