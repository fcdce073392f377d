/*
 * Builds the quest screen, which shows a vertical scroller of quest icons beside a detail panel
 * for the selected quest. InitChilds finds the child objects of the loaded prefab and stacks five
 * icon objects at an even spacing. OnShow then sets up the shared background screen, fills the
 * scroller with the visible quests and opens the first icon's quest in the panel. OnHide tears the
 * scroller down, so InitScroll runs again on every show. DestructChilds releases the panel, clears
 * the quest list and clears the image cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Core.ButtonsManager;
using App.Core.ImageManager;
using App.Core.ScrollManager;
using App.Core.TaskManager;
using App.Localization;
using UnityEngine;
using App.Controller.Quests;
using App.Core.GameObjectManager;

namespace App.View.Screens.Quests
{
    public class QuestScreen : ScreenComponent
    {

        readonly TaskExecutor _taskExecutor = new TaskExecutor();

        /// <summary>
        /// Initial value only: InitChilds replaces it with the measured vertical gap between the
        /// first two icons.
        /// </summary>
        int _cartWidth = 320;
        
        List<GameObject> _itemList;
        List<QuestData> _questDataL = new List<QuestData> ();

        public Scroller Scroller = null;

        List<BaseScrollItem> _scrollItems = new List<BaseScrollItem>();

        private GameObject _scrollMask;
        private GameObject _content;

        private GameObject _questIconsContainer;
        private GameObject _questIcons;

        private GameObject _panelClip;

        private int _countItems = 3;
        /// <summary>
        /// Reset to 0 on every show.
        /// </summary>
        public int CurrQuestId = 0;

        public QuestPanel QuestPanelComp = new QuestPanel ();

        /// <summary>
        /// Subtracted from the measured gap when icons are laid out and sized.
        /// </summary>
        private int _delta;
        
        public QuestScreen() : base(string.Empty, 580)
        {
        }

        public override void PreInit ()
        {
            SetBundlPrefab ("gui", "QuestWindow");
        }
        
        protected override void InitChilds()
        {   
            // The lookups run top-down, so each parent object must exist before its children are
            // searched.
            _content = GOManager.GetChildByName(_clip, "Content");

            _questIconsContainer = GOManager.GetChildByName(_content, "IconsContainer");
            _questIcons = GOManager.GetChildByName(_questIconsContainer, "QuestIcons");

            _panelClip = GOManager.GetChildByName(_content, "QuestPanel");

            _scrollMask = GOManager.GetChildByName(_questIcons, "ScrollMask");

            QuestPanelComp.Init (_panelClip);
            
            _itemList = new List<GameObject>();
            // Five objects named QuestIcon0 to QuestIcon4 must exist under QuestIcons; they are
            // the reusable slots the scroller fills with quest data.
            for (var i = 0; i < 5; i++)
            {
                _itemList.Add(GOManager.GetChildByName(_questIcons, "QuestIcon" + i));
            }
            
            // The gap is the world Y distance from icon 0 to icon 1, rounded up, e.g. 120.3
            // becomes 121.
            _cartWidth = (int) Mathf.Ceil(_itemList[1].transform.position.y - _itemList[0].transform.position.y);
            
            var k = 0;
            foreach (var item in _itemList)
            {
                
                // Slot k gets local Y (gap - _delta) * k, e.g. 0, 121, 242 with a gap of 121 and
                // _delta 0.
                item.transform.localPosition = new Vector3(
                    item.transform.localPosition.x, (_cartWidth - _delta) * k,
                    item.transform.localPosition.z);
                k++;
            }

        }
        
        void InitScroll()
        {
            // Each slot is wrapped in a QuestIcon sized to the gap; the negative value is passed
            // as the slot's second size argument.
            _scrollItems = new List<BaseScrollItem>();
            foreach (var iconComp in _itemList)
            {
                var item  = new QuestIcon (iconComp);
                item.SetSize (_cartWidth, -_cartWidth, _delta);
                _scrollItems.Add(item);
            }


            _questDataL.Clear();

            // Ordered by IsComplete descending, so completed quests come before unfinished ones.
            _questDataL = QuestController.GetVisibleQuest().OrderByDescending(e=> e.IsComplete()).ToList();


            Scroller = new Scroller(_scrollItems, _questDataL.Cast<object>().ToList());

            Scroller.Init(_scrollMask, Scroller.Type.Vertical);

            Scroller.SetItemsScrolled(null);

            var listVal = _questDataL.Cast<object>().ToList();
            
            // The data is handed to the scroller a second time, as a separate list, after Init.
            Scroller.UpdateData(listVal);
        }

        protected override void OnShow()
        {
            base.OnShow();

            CurrQuestId = 0;

            Gui.BackgroundScrn.Show();
            Gui.BackgroundScrn.SetTitle(Lang.Transl("Quests"));
            Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, true);
            Gui.BackgroundScrn.SetVisibleTopPanel(true, true);

            InitScroll();

            // The item list holds the icon slots, so index 0 exists even when no quest is visible.
            var startQuestIcon = Scroller.GetItemList().Cast<QuestIcon>().ToList()[0];

            startQuestIcon.Activate();

            UpdateQuestPanel(startQuestIcon.Data);
        }

        /// <summary>
        /// Skips a null quest, but the visibility below is set on every call.
        /// </summary>
        public void UpdateQuestPanel(QuestData quest)
        {
            if (quest != null)
                QuestPanelComp.UpdateContainer(quest);
            
            // With no visible quests, both the panel and the icon column are hidden.
            _panelClip.SetActive(_questDataL.Count != 0);
            _questIcons.SetActive(_questDataL.Count != 0);
        }

        protected override void OnHide()
        {
            base.OnHide();

            // The scroller is rebuilt in OnShow, so it is destroyed here rather than in
            // DestructChilds.
            DestructScroll();
            
            QuestPanelComp.ClearPanel ();
            
            Gui.BackgroundScrn.Hide();
            
            ImageResourcesLoader.Clean ();
        }

        /// <summary>
        /// Requires Scroller to exist, which holds only between OnShow and OnHide.
        /// </summary>
        public void SetHightLightToIcons(bool value)
        {
            var list = Scroller.GetItemList().Cast<QuestIcon>().ToList();
            
            list.ForEach(e=>
            {
                e.Highlight(value);
            });
        }
        
        void DestructScroll()
        {
            // The null guard lets this run repeatedly without error after the scroller is gone.
            if (Scroller == null)
                return;
            
            Scroller.Destruct();
            Scroller = null;

            _scrollItems.Clear();
            _scrollItems = null;
            
        }

        protected override void DestructChilds()
        {   
            if (QuestPanelComp != null)
                QuestPanelComp.Destruct ();
            
            _questDataL.Clear();
            
            ImageLoader.CleanCashe ();
        }
        
    }
}
