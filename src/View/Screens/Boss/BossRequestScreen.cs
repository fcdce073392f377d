/*
 * Lists pending boss combat invites in a vertical scroller of RequestBox rows. InitChilds scales
 * the sizes for the display and collects the nine prefab rows. OnShow sets up the shared
 * background and builds the scroller, and OnHide destroys it. The invite list is read from
 * CombatController.GetBossCombatRequests each time the screen shows.
 */
using System.Linq;
using App.Controller.Combat;
using App.Core;
using App.Core.DisplayManager;
using App.Core.GameObjectManager;
using App.Core.ScrollManager;
using App.Localization;
using System.Collections.Generic;
using App.Core.EventManager;
using UnityEngine;

namespace App.View.Screens.Boss {
    public class BossRequestScreen : ScreenComponent {

        #region Fields
        private GameObject _content;
        private GameObject _scrollMask;
        private List<GameObject> _itemList;
        private Scroller _scroller;

        /// <summary>
        /// The prefab must hold this many "ItemN" rows; InitScroll takes up to sCount + 1 of them,
        /// never more than the list holds.
        /// </summary>
        private int _maxCountItems = 9;
        private int _itemHeight = 110;


        private int _paddingTop = 60;
        private int _paddingBottom = 60;
        #endregion

        #region Construct
        public BossRequestScreen()
            : base(string.Empty, 580) {

        }
        #endregion

        #region Pre init
        public override void PreInit() {
            SetBundlPrefab("gui", "BossRequest");
        }
        #endregion

        #region Init
        public override void Init(int zIndex = 0) {
            // The zIndex argument is ignored and the screen always initializes at 0.
            base.Init(0);
        }

        protected override void InitChilds() {

            // Sizes are scaled for the display here, replacing the field defaults before
            // InitScroll uses them.
            _itemHeight = DisplayController.Mult(110);

            _paddingTop = DisplayController.Mult(60);
            _paddingBottom = DisplayController.Mult(60);

            _content = GOManager.GetChildByName(_clip, "Content");

            _itemList = new List<GameObject>();
            GameObject itemsContainer = GOManager.GetChildByName(_content, "Items");
            for(int i = 0; i < _maxCountItems; i++) {
                _itemList.Add(GOManager.GetChildByName(itemsContainer, "Item" + i));
            }
            _scrollMask = GOManager.GetChildByName(itemsContainer, "ScrollMask");
        }

        protected override void DestructChilds() {
            _content = null;
            _scrollMask = null;
            _itemList.Clear();
            _itemList = null;
        }
        #endregion
        #region Show
        protected override void OnShow() {
            base.OnShow();
            Gui.BackgroundScrn.Show();
            Gui.BackgroundScrn.SetTitle(Lang.Transl("Invites") );
            Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, false);
            Gui.BackgroundScrn.SetVisibleTopPanel(true, true);

            InitScroll();
        }
        #endregion

        protected override void OnHide() {
            base.OnHide();
            Gui.BackgroundScrn.Hide();
            DestructScroll();
        }

        #region Scroll

        void InitScroll() {

            float scrollHeight = DisplayController.Height - _paddingTop - _paddingBottom;
            // Example at scale 1 with a display height of 800: scrollHeight 680, sCount =
            // floor(680 / 110) = 6, cellHeight = floor(680 / 6) = 113.
            int sCount = Mathf.FloorToInt((scrollHeight / _itemHeight) * 1);


            int cellHeight = Mathf.FloorToInt(scrollHeight / sCount);

            int i = 0;
            foreach(GameObject go in _itemList) {
                GOManager.SetActive(go, i < sCount);
                // Rows are centered in their cells; in the example, row i sits at -60 - 113i - 1,
                // because (113 - 110) / 2 is 1 in integer division.
                go.transform.localPosition = new Vector3(go.transform.localPosition.x, -_paddingTop - cellHeight * i - (cellHeight - _itemHeight) / 2, go.transform.localPosition.z);
                i++;
            }



            List<BaseScrollItem> itemsScrolled = new List<BaseScrollItem>();
            // sCount + 1 rows are wrapped, 7 in the example, capped by the nine rows collected in
            // InitChilds.
            for(int k = 0; k < sCount + 1 && k < _itemList.Count; k++) {
                var item = new RequestBox(_itemList[k]);
                item.SetSize(900, _itemHeight, cellHeight - _itemHeight);
                itemsScrolled.Add(item);
            }

            int height = DisplayController.Height - _paddingTop - _paddingBottom; 
            _scroller = new Scroller(itemsScrolled, new List<object>());

            _scroller.Init(_scrollMask, Scroller.Type.Vertical);
            _scroller.SetItemsScrolled(null);
            _scroller.SetSize(new Vector2(DisplayController.Width, height));



            // The request list is read once per show; nothing here refreshes it while the screen
            // stays open.
            List<CombatRequestData>   allCombatRequests    = CombatController.GetBossCombatRequests();
            List<object> data = allCombatRequests.Cast<object>().ToList();

            _scroller.UpdateData(data);
        }

        void DestructScroll() {
            // Because the scroller is destroyed on hide, the next OnShow rebuilds it from fresh
            // data.
            _scroller.Destruct();
            _scroller = null;
        }

        #endregion
    }
}
