/*
 * Shows the list of active letters on a full-screen page over the shared background screen.
 * InitChilds finds a pool of 13 row nodes and scales the sizes to the display. Every OnShow
 * positions those rows, wraps each one in a LetterBox and builds a scroller filled from
 * LettersController.GetActiveLetters, and OnHide destructs that scroller. The letter list is read
 * only when the screen is shown.
 */
using System.Collections.Generic;
using System.Linq;
using App.Controller.Letters;
using App.Core.DisplayManager;
using App.Core.GameObjectManager;
using App.Core.ScrollManager;
using App.Localization;
using UnityEngine;

namespace App.View.Screens.Letters
{
    public class LettersScreen : ScreenComponent
    {
        private GameObject _content;
        private GameObject _scrollMask;
        
        /// <summary>
        /// InitChilds expects row nodes named Item0 through Item12 under the Items node.
        /// </summary>
        private int _maxCountItems = 13;
        /// <summary>
        /// Replaced in InitChilds by a display-scaled value of 90.
        /// </summary>
        private int _itemHeight = 80;
        private int _paddingTop = 60;
        private int _paddingBottom = 60;

        private List<GameObject> _itemList;
        private Scroller _scroller;
        
        #region Construct

        public LettersScreen() : base(string.Empty, ScreenCode.Letters)
        {

        }

        #endregion Construct

        #region Abstract methods

        public override void PreInit()
        {
            SetBundlPrefab("gui", "Letters");
        }

        public override void Init(int zIndex = 0)
        {
            // The zIndex argument is not used, and the screen always initialises at 0.
            base.Init(0);
        }

        #endregion Abstract methods

        #region Abstract methods GUITemplate

        protected override void InitChilds()
        {
            // The paddings are scaled from their design value of 60, just like the row height.
            _itemHeight = DisplayController.Mult(90f);
            _paddingTop = DisplayController.Mult(_paddingTop);
            _paddingBottom = DisplayController.Mult(_paddingBottom);

            _content = GOManager.GetChildByName(_clip, "Content");

            _itemList = new List<GameObject>();

            GameObject itemsNode = GOManager.GetChildByName(_content, "Items");
            for (int i = 0; i < _maxCountItems; i++) 
            {
                _itemList.Add( GOManager.GetChildByName(itemsNode, "Item" + i));
            }

            _scrollMask = GOManager.GetChildByName(itemsNode, "ScrollMask");
        }

        protected override void DestructChilds()
        {
            _content = null;
            _scrollMask = null;

            _itemList.Clear();
            _itemList = null;
        }

        #endregion Abstract methods GUITemplate

        #region Show/Hide

        protected override void OnShow()
        {
            base.OnShow();

            Gui.BackgroundScrn.Show();
            Gui.BackgroundScrn.SetTitle(Lang.Transl("Messages"));
            Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, false);
            Gui.BackgroundScrn.SetVisibleTopPanel(true, true);

            InitScroll();
        }

        protected override void OnHide()
        {
            base.OnHide();

            Gui.BackgroundScrn.Hide();

            DestructScroll();
        }

        #endregion Show/Hide

        #region Scroll

        private void InitScroll()
        {
            int i = 0;
            foreach (var item in _itemList)
            {
                // Rows are restacked on every show: row i goes to local y = -_itemHeight * i, so
                // at a height of 90 row 3 sits at -270.
                item.transform.localPosition = new Vector3(item.transform.localPosition.x, -_itemHeight * i, item.transform.localPosition.z);
                i++;
            }

            List<BaseScrollItem> commonItemsList = new List<BaseScrollItem>();
            foreach (var item in _itemList)
            {
                // Each show creates new LetterBox wrappers around the same pooled nodes.
                LetterBox scrollItem = new LetterBox(item);
                scrollItem.SetSize(900, _itemHeight, 0);
                commonItemsList.Add(scrollItem);
            }

            // The mask height is the screen height minus both paddings, e.g. 1920 - 60 - 60 = 1800
            // at unit scale.
            int heightMask = DisplayController.Height - _paddingTop - _paddingBottom;
            _scroller = new Scroller(commonItemsList, new List<object>());
            _scroller.Init(_scrollMask, Scroller.Type.Vertical);
            _scroller.SetItemsScrolled(null);
            _scroller.SetSize(new Vector2(DisplayController.Width, heightMask));
            
            // Letters are read once per show, and nothing in this screen refreshes the list while
            // it stays open.
            List<LetterData> activeLetters = LettersController.GetActiveLetters();
            List<object> ins = activeLetters.Cast<object>().ToList();
            _scroller.UpdateData(ins);
        }

        private void DestructScroll()
        {
            _scroller.Destruct();
            _scroller = null;
        }

        #endregion Scroll
    }
}
