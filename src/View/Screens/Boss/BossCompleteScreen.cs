/*
 * Shows the outcome of a boss fight: a victory or defeat title, the boss character card and a
 * scrolling list of participants with their damage and awards. The screen data is either the
 * result itself or a status. For a status, it asks CombatController for a known result; if there
 * is none, it requests a refresh, hides Next and waits for a ServerCombatResult event. That event
 * fills in the result and rebuilds the list. On hide, a registered action passes the held result
 * to CombatController.CompleteBossCombat.
 */
using App.Controller.Characters;
using App.Controller.Combat;
using App.Core;
using App.Core.DisplayManager;
using App.Core.EventManager;
using App.Core.GameObjectManager;
using App.Core.ScrollManager;
using App.Localization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace App.View.Screens.Boss {
    public class BossCompleteScreen : ScreenComponent {

        #region Fields
        private GameObject _content;
        private GameObject _scrollMask;
        private List<GameObject> _itemList;
        private Scroller _scroller;
        private GameObject _nextButton;
        private GameObject _charBox;
        private BossCombatResultData _bossCombatResult;

        /// <summary>
        /// The prefab must hold this many "ItemN" rows, and InitScroll uses up to sCount + 1 of them,
        /// never more than the list holds.
        /// </summary>
        private int _maxCountItems = 13;
        /// <summary>
        /// This value and the paddings are replaced by display-scaled ones in InitChilds before any
        /// layout uses them.
        /// </summary>
        private int _itemHeight = 80;


        private int _paddingTop = 60;
        private int _paddingBottom = 60;
        #endregion

        #region Construct
        public BossCompleteScreen()
            : base(string.Empty, 580) {

        }
        #endregion

        #region Pre init
        public override void PreInit() {
            SetBundlPrefab("gui", "BossComplete");
        }
        #endregion

        #region Init
        public override void Init(int zIndex = 0) {
            // The zIndex argument is ignored and the screen always initializes at 0.
            base.Init(0);
        }

        protected override void InitChilds() {

            _itemHeight = DisplayController.Mult(80);

            _paddingTop = DisplayController.Mult(60);
            _paddingBottom = DisplayController.Mult(60);

            _content = GOManager.GetChildByName(_clip, "Content");

            GameObject rightContainer = GOManager.GetChildByName(_content, "RightPanel");
            _nextButton = GOManager.GetChildByName(rightContainer, "NextButton");

            _charBox = GOManager.GetChildByName(rightContainer, "CharBox");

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
            _nextButton = null;
            _charBox = null;
        }
        #endregion
        #region Show
        protected override void OnShow() {
            base.OnShow();
            Gui.BackgroundScrn.Show();
            Gui.BackgroundScrn.SetTitle(Lang.Transl("Combat complete"));
            Gui.BackgroundScrn.SetVisibleBottomPanel(true, false, false);
            Gui.BackgroundScrn.SetVisibleTopPanel(true, true);


            Core.ButtonsManager.SimpleButton btn = Core.ButtonsManager.Buttons.Add(_nextButton, ClickNext);
            btn.SetLabel(Lang.Transl("Complete"));


            // The hide action runs CompletebossCombat with whatever result is held at that moment.
            AddOnHideAction(CompletebossCombat);

            // _data may be the result itself or a BossCombatStatusData; each as cast yields null
            // for the other type.
            _bossCombatResult = _data as BossCombatResultData;
            if (_bossCombatResult == null)
            {
                BossCombatStatusData status = _data as BossCombatStatusData;
                _bossCombatResult = CombatController.GetCombatResult(status);
                if (_bossCombatResult == null)
                {
                    // With no result yet, the screen asks the server and waits; Next stays hidden
                    // until UpdateInfo finds a result.
                    CombatController.RefreshBossCombat(status);
                    AppEvents.AddListener(AppEventType.ServerCombatResult, OnServerResponse);
                    GOManager.SetActive(_nextButton, false);
                }
            }

            // With a null result, UpdateInfo shows "Please wait" and InitScroll builds an empty
            // list.
            UpdateInfo();
            InitScroll();
        }

       

        private void OnServerResponse()
        {
            // The listener is used once and removed first, so a later event does not rebuild the
            // list again.
            AppEvents.RemoveListener(AppEventType.ServerCombatResult, OnServerResponse);
            _bossCombatResult = _data as BossCombatResultData;
            if (_bossCombatResult == null)
            {
                BossCombatStatusData status = _data as BossCombatStatusData;
                _bossCombatResult = CombatController.GetCombatResult(status);
            }
            UpdateInfo();
            // The old scroller is destroyed before InitScroll builds a new one over the same row
            // objects.
            DestructScroll();
            InitScroll();
        }

        
        private void CompletebossCombat()
        {
            BossCombatResultData combatResult = _bossCombatResult;
            CombatController.CompleteBossCombat(combatResult);
        }
        #endregion

        private void ClickNext(object obj = null)
        {
            Gui.BackScreen(true);
        }

        protected override void OnHide() {
            base.OnHide();
            Gui.BackgroundScrn.Hide();
            DestructScroll();
            Core.ButtonsManager.Buttons.Remove(_nextButton);
            _bossCombatResult = null;
            GOManager.DestroyAllGhilds(_charBox);
            // Also removes the listener when the screen closes before the server answers.
            AppEvents.RemoveListener(AppEventType.ServerCombatResult, OnServerResponse);
        }

        #region Update info

        protected override void UpdateInfo() {
            base.UpdateInfo();
            if(_bossCombatResult == null) {
                Gui.BackgroundScrn.SetTitle(Lang.Transl("Please wait"));
                GOManager.DestroyAllGhilds(_charBox);
                return;
            }
            Gui.BackgroundScrn.SetTitle(_bossCombatResult.IsVictory  ? Lang.Transl("Victory") : Lang.Transl("Defeat") );
            CharacterData charData = CharactersController.CreateCharacterDataByTid(_bossCombatResult.BossTid);
            CharacterCard charCard = new CharacterCard(charData, false, false, false, false);
            // The card clip goes under _charBox, which OnHide clears.
            GOManager.SetParent(_charBox, charCard.Clip, true);
            GOManager.SetActive(_nextButton, true);
        }
        #endregion

        #region Scroll

        void InitScroll() {

            // Example at scale 1 with a display height of 800: scrollHeight 680, sCount =
            // floor(680 / 80) = 8, cellHeight = floor(680 / 8) = 85.
            float scrollHeight = DisplayController.Height - _paddingTop - _paddingBottom;
            int sCount = Mathf.FloorToInt((scrollHeight / _itemHeight) * 1);


            int cellHeight = Mathf.FloorToInt(scrollHeight / sCount);

            int i = 0;
            foreach(GameObject go in _itemList) {
                GOManager.SetActive(go, i < sCount);
                // Rows are centered vertically in their cells; with the numbers above, row i sits
                // at -60 - 85i - 2, because (85 - 80) / 2 is 2 in integer division.
                go.transform.localPosition = new Vector3(go.transform.localPosition.x, -_paddingTop - cellHeight * i - (cellHeight - _itemHeight) / 2, go.transform.localPosition.z);
                i++;
            }

            List<BaseScrollItem> itemsScrolled = new List<BaseScrollItem>();
            for(int k = 0; k < sCount + 1 && k < _itemList.Count; k++) {
                var item = new AwardBox(_itemList[k]);
                // Each box gets the row height plus the spare space per cell, 5 in the example, as
                // its third size value.
                item.SetSize(900, _itemHeight, cellHeight - _itemHeight);
                itemsScrolled.Add(item);
            }

            int height = DisplayController.Height - _paddingTop - _paddingBottom; 
            _scroller = new Scroller(itemsScrolled, new List<object>());

            _scroller.Init(_scrollMask, Scroller.Type.Vertical);
            _scroller.SetItemsScrolled(null);
            _scroller.SetSize(new Vector2(DisplayController.Width, height));



            List<object> data = new List<object>();

            // Without a result the scroller gets an empty list.
            if(_bossCombatResult != null) {
                data = _bossCombatResult.Users.Cast<object>().ToList();
            }

            _scroller.UpdateData(data);
        }

        void DestructScroll() {
            _scroller.Destruct();
            _scroller = null;
        }

        #endregion
    }
}
