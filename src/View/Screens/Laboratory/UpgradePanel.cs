/*
 * Shows what the next laboratory level needs and lets the player upgrade to it. OnInit finds the
 * layout nodes and measures the row height once. Each OnShow creates the upgrade button and a
 * fresh scroller over a fixed pool of rows, and OnHide tears both down again, so UpdateView works
 * only between those two calls. UpdateView asks LaboratoryController for the next level and fills
 * the rows with either the staff it needs or the items it needs. It reruns whenever a ChangeStaff
 * event fires or the upgrade button is clicked.
 */
using UnityEngine;
using App.Core.ScrollManager;
using App.Controller.Laboratory;
using System.Collections.Generic;
using System;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using System.Linq;
using App.Core.DisplayManager;
using App.Core.EventManager;
using App.Localization;

namespace App.View.Screens.Laboratory
{
    public class UpgradePanel : ScreenPanel
    {
        private LaboratoryData _data;

        private TKText _titleText;
        private TKText _descriptionText;
        private TKText _needLabelText;
        private SimpleButton _upgradeButton;
        private GameObject _scrollMask; 
        private GameObject _itemBox;
        private GameObject _upgradeButtonObj;
        /// <summary>
        /// Fixed size of the row pool; OnInit expects children named Item0 through Item4 under the
        /// Items node.
        /// </summary>
        private int _maxCountItems = 5;
        /// <summary>
        /// Replaced in OnInit, first by a display-scaled value and then by the measured distance
        /// between the first two rows.
        /// </summary>
        private int _itemHeight = 68;

        private List<GameObject> _itemList;
        private Scroller _scroller;
        private List<UpgradeItemBox> _upgradeItemList;

        public UpgradePanel()
        {
        }

        protected override void OnShow()
        {
            // The button is created on every show and removed on hide, so its listener exists only
            // while the panel is shown.
            _upgradeButton = Buttons.Add(_upgradeButtonObj, ClickUpgrade);
            _upgradeButton.SetLabel(Lang.Transl("Upgrade"));
            // The scroller has to exist before UpdateView can fill it with data.
            InitScroll();

            base.OnShow();
            AppEvents.AddListener(AppEventType.ChangeStaff, UpdateView);
        }

        public override void UpdateView()
        {
            // A null result means there is no further level, and the panel then shows only the
            // maximum-level title.
            _data = LaboratoryController.GetNextLaboratory();

            if (_data == null)
            {
                GOManager.SetActive(_itemBox, false);
                GOManager.SetActive(_upgradeButtonObj, false);
                _titleText.SetText(Lang.Transl("Laboratory has maximum level"));
                _descriptionText.SetActive(false);
                return;
            }
            GOManager.SetActive(_itemBox, true);
            GOManager.SetActive(_upgradeButtonObj, true);
            _descriptionText.SetActive(true);

            _titleText.SetText(_data.Title);
            _descriptionText.SetText(_data.Description);

            // For staff the label shows current against required, e.g. 2 hired of 3 needed reads
            // Need staff: 2/3, and the rows list the entries from GetNeedStaff.
            if (_data.IsNeedStaff())
            {
                _needLabelText.SetText(Lang.Transl("Need staff: {0}/{1}", TextUtils.CurrencyFormat(LaboratoryController.GetStaff(_data).Count),
                                                                          TextUtils.CurrencyFormat(_data.NeedStaffCount) ));
                _scroller.UpdateData(LaboratoryController.GetNeedStaff(_data).Cast<object>().ToList());
                 
            }else
            {
                _needLabelText.SetText(Lang.Transl("Need items"));
                _scroller.UpdateData(_data.NeedItems.Cast<object>().ToList());
            }

            // Every pooled row is rebound to the new laboratory on each update, including rows
            // left empty.
            _upgradeItemList.ForEach(e => e.SetLaboratoryData(_data));
            // The button stays visible but is disabled while CanUpgrade returns false.
            _upgradeButton.SetEnable(LaboratoryController.CanUpgrade(_data));
        }

        protected override void OnHide()
        {
            base.OnHide();
            AppEvents.RemoveListener(AppEventType.ChangeStaff, UpdateView);
            Buttons.Remove(_upgradeButton);
            _upgradeButton = null;
            DestructScroll();
        }

        protected override void OnInit()
        {
            base.OnInit();
            // Mult scales the design spacing of 70 to the current display before the rows are
            // placed.
            _itemHeight = DisplayController.Mult(70f);

            _titleText = new TKText(GOManager.GetChildByName(_clip, "TitleText"));
            _descriptionText = new TKText(GOManager.GetChildByName(_clip, "DescriptionText"));
            _upgradeButtonObj = GOManager.GetChildByName(_clip, "UpgradeButton");

            _itemBox = GOManager.GetChildByName(_clip, "ItemsBox");
            GameObject itemsNode = GOManager.GetChildByName(_itemBox, "Items");
            _scrollMask = GOManager.GetChildByName(itemsNode, "ScrollMask");

            _needLabelText = new TKText(GOManager.GetChildByName(_itemBox, "Label"));

            _itemList = new List<GameObject>();
            for (int i = 0; i < _maxCountItems; i++)
            {
                GameObject itemNode = GOManager.GetChildByName(itemsNode, "Item" + i);
                // Rows are stacked downward, with row i at y = -i * height; at a height of 70, row
                // 2 sits at -140.
                GOManager.SetY(itemNode, -i * _itemHeight);
                _itemList.Add(itemNode);
            }

            // With at least two rows, the height is measured again from their world positions and
            // rounded up, e.g. a gap of 69.4 gives 70, and this value sizes the scroll items.
            if (_itemList.Count > 1)
            {
                Vector3 item1Pos = _itemList[0].transform.position;
                Vector3 item2Pos = _itemList[1].transform.position;
                _itemHeight = Mathf.CeilToInt( Mathf.Abs(item1Pos.y - item2Pos.y));
            }
        }

        protected override void OnDestruct()
        {
            base.OnDestruct();
            Hide();

            _titleText.Destruct();
            _titleText = null;

            _descriptionText.Destruct();
            _descriptionText = null;

            _needLabelText.Destruct();
            _needLabelText = null;

            _itemList.Clear();
            _itemList = null;

            _upgradeButtonObj = null;
            _itemBox = null;
            _scrollMask = null;

        }

        #region Listeners

        private void ClickUpgrade(object obj)
        { 
            // UpdateView runs right after the upgrade attempt, so the panel moves on to the
            // following level when one remains.
            LaboratoryController.UpgradeLaboratory(_data);
            UpdateView();
        }

        #endregion Listeners

        #region Scroll

        private void InitScroll()
        {
            _upgradeItemList = new List<UpgradeItemBox>();

            List<BaseScrollItem> commonItemsList = new List<BaseScrollItem>();
            for (int i = 0; i < _maxCountItems; i++)
            {
                UpgradeItemBox scrollItem = new UpgradeItemBox(_itemList[i]);
                // Each row gets a width of 100 and the measured row height.
                scrollItem.SetSize(100, _itemHeight, 0);
                commonItemsList.Add(scrollItem);
                _upgradeItemList.Add(scrollItem);
            }

            // The scroller starts with an empty data list; UpdateView supplies the real entries.
            _scroller = new Scroller(commonItemsList, new List<object>());
            _scroller.Init(_scrollMask, Scroller.Type.Vertical);
            _scroller.SetItemsScrolled(null); 
        }

        private void DestructScroll()
        {
            _scroller.Destruct();
            _scroller = null;
            _upgradeItemList.Clear();
            _upgradeItemList = null;
        }

        #endregion Scroll
    }
}
