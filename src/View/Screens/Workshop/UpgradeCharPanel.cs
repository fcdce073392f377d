/*
 * Drives the workshop screen where a character's armor is swapped slot by slot, an install is
 * started, and its countdown is run. UpgradeCharPanel backs up the character's armor in Show. It
 * then lets the player change the selected dress slot from a scrolling list of owned armor, or
 * open a shop list instead. It sums the install time of the changed slots and, once an install
 * runs, swaps to a wait panel that ticks every second. UpgradeItemBox renders one row of the armor
 * list. It reads the character and the selected item from static fields that the panel sets, so
 * only one panel can drive these rows at a time. Show and Hide must be paired: Hide restores the
 * armor backup and tears down everything Show built.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using App.Core.GameObjectManager;
using App.Core.DisplayManager;
using App.Core.ButtonsManager;
using App.Core.ScrollManager;
using App.Controller.Characters;
using App.Controller.Items;
using App.Controller.Shop;
using App.Controller.Laboratory;
using App.Controller.Currency;
using App.Localization;
using App.View.Messages;
using App.Core.FrameManager;
using System;

namespace App.View.Screens.Workshop
{
    /// <summary>
    /// Works in three visual modes on one container: install panel with armor list, shop panel
    /// replacing it, and wait panel while an install is running.
    /// </summary>
    public class UpgradeCharPanel
    {
        private GameObject _container;

        private GameObject _characterBox;
        private CharacterCard _characterFace;
        private GameObject _scrollMask;
        private GameObject _scrollShopMask;

        private GameObject _waitPanel;
        private GameObject _installPanel;
        private GameObject _shopPanel;

        private GameObject _itemBox;

        /// <summary>
        /// These counts decide how many children named Item0, Item1, ... are looked up under each
        /// box in the constructor and InitScroll.
        /// </summary>
        private int _maxDressItems = 5;
        private int _maxCountItems = 6;
        private int _maxCountShopItem = 7;
        /// <summary>
        /// The default is overwritten in the constructor by DisplayController.Mult(70), so it is
        /// only a fallback.
        /// </summary>
        private int _itemHeight = 68;

        private Scroller _scroller;
        private Scroller _scrollerShop;

        private List<GameObject> _itemList;
        private List<GameObject> _itemShopList;
        /// <summary>
        /// Guards Show and Hide so repeated calls of either do nothing.
        /// </summary>
        private bool _isShow;
        /// <summary>
        /// True while an install is running or research allows zero armor installs; it blocks slot
        /// changes but not opening the shop.
        /// </summary>
        private bool _isBlock;
        /// <summary>
        /// The same UpgradeItemBox objects as the install scroller holds, kept typed so selection
        /// and blocking can be pushed to them; null while hidden.
        /// </summary>
        private List<UpgradeItemBox> _scrollItems;

        private List<GameObject> _dressList;
        private List<DressItem> _dressItems;
        /// <summary>
        /// Index into _dressItems of the slot being edited; _selectDressItem is always kept equal
        /// to _dressItems[_selectDressNumber].
        /// </summary>
        private int _selectDressNumber;
        private DressItem _selectDressItem;

        private CharacterData _character;
        private TKText _installCount;
        private TKText _waitCount;
        private TKText _priceCount;
        private GameObject _accelerateButtonObj;
        private GameObject _cancelButtonObj;
        private GameObject _installButtonObj;
        private GameObject _resetButtonObj;
        private SimpleButton _installButton;

        /// <summary>
        /// Seconds computed by UpdateTimeLeft from changed slots and handed to
        /// CharactersController.InstallArmor.
        /// </summary>
        private int _waitTime;
        private bool _isShop;

        public UpgradeCharPanel(GameObject container)
        {
            // Rows are stacked using this scaled height, so spacing follows DisplayController's
            // scale factor.
            _itemHeight = DisplayController.Mult(70);

            _container = container;

            _characterBox = GOManager.GetChildByName(_container, "CharacterBox");

            _waitPanel = GOManager.GetChildByName(_container, "WaitPanel");
            _installPanel = GOManager.GetChildByName(_container, "InstallPanel");
            _shopPanel = GOManager.GetChildByName(_container, "ShopPanel");

            //items
            _itemList = new List<GameObject>();
            _itemBox = GOManager.GetChildByName(_installPanel, "Items");
            _scrollMask =  GOManager.GetChildByName(_itemBox, "ScrollMask");

            for (int i = 0; i < _maxCountItems; i++)
            {
                GameObject go = GOManager.GetChildByName(_itemBox, "Item" + i);
                // Each row is placed below the previous one, e.g. Item2 at y = -2 * _itemHeight.
                GOManager.SetY(go, -i * _itemHeight);
                _itemList.Add(go);
            }

            //shop items
            GameObject itemBox = GOManager.GetChildByName(_shopPanel, "Items");
            _scrollShopMask = GOManager.GetChildByName(itemBox, "ScrollMask");
            _itemShopList = new List<GameObject>();
            for (int i = 0; i < _maxCountShopItem; i++)
            {
                GameObject go = GOManager.GetChildByName(itemBox, "Item" + i);
                GOManager.SetY(go, -i * _itemHeight);
                _itemShopList.Add(go);
            }

            GameObject dressedItemBox = GOManager.GetChildByName(_container, "DressItemsBox");
            _dressList = new List<GameObject>();
            for (int i = 0; i < _maxDressItems; i++)
            {
                _dressList.Add(GOManager.GetChildByName(dressedItemBox, "Item" + i));
            }

            //hide
            GOManager.SetActive(_container, false);

            //buttons
            _accelerateButtonObj = GOManager.GetChildByName(_waitPanel, "AccelerateButton");
            _cancelButtonObj = GOManager.GetChildByName(_waitPanel, "CancelButton");
            _installButtonObj = GOManager.GetChildByName(_installPanel, "InstallButton");
            _resetButtonObj = GOManager.GetChildByName(_installPanel, "ResetButton");

            //text
            TKText text = new TKText(GOManager.GetChildByName(_installPanel, "TimeText"));
            // The static labels are written once and their wrappers released; only the three count
            // texts are kept as fields for later updates.
            text.SetText(Lang.Transl("Install time")); // Время установки
            text.Destruct();

            text = new TKText(GOManager.GetChildByName(_waitPanel, "TimeText"));
            text.SetText(Lang.Transl("Time left")); // Осталось
            text.Destruct();

            _waitCount = new TKText(GOManager.GetChildByName(_waitPanel, "TimeCountText"));
            _installCount = new TKText(GOManager.GetChildByName(_installPanel, "TimeCountText"));
            _priceCount = new TKText(GOManager.GetChildByName(_accelerateButtonObj, "PriceText"));
        }

        public void Show(CharacterData character)
        {
            if (_isShow)
            {
                return;
            }

            _isShow = true;

            _character = character;
            // Armor edits made while the panel is open act on the character directly; this backup
            // is what Reset and Hide return to, and what UpdateTimeLeft compares against.
            _character.BackUpArmor();

            GOManager.SetActive(_container, true);

            _characterFace = new CharacterCard(character, false, true);
            _characterFace.ShowBottomInfo(true);

            // The card's clip is parented into CharacterBox; Hide removes it by destroying all
            // children of that box.
            GOManager.SetParent(_characterBox, _characterFace.Clip);

            //items
            _dressItems = new List<DressItem>();
            for (int i = 0; i < _dressList.Count; i++)
            {
                // Each DressItem gets its slot index, which OnClickDressedItem later reads back
                // through GetNumber.
                _dressItems.Add(new DressItem(_dressList[i], i, character, OnClickDressedItem));
            }
            
            //buttons
            SimpleButton button = null;

            button = Buttons.Add(_accelerateButtonObj, AccelerateListener);
            button.SetLabel(Lang.Transl("Finish now")); // Закончить

            button = Buttons.Add(_cancelButtonObj, CancelListener);
            button.SetLabel(Lang.Transl("Cancel")); // Отмена

            // The install button is kept in a field because UpdateTimeLeft enables it only when
            // there is time to install.
            _installButton = Buttons.Add(_installButtonObj, InstallListener);
            _installButton.SetLabel(Lang.Transl("Install")); // Установить

            button = Buttons.Add(_resetButtonObj, ResetListener);
            button.SetLabel(Lang.Transl("Reset")); // Сбросить

            // Must follow the button registration, since it calls UpdateTimeLeft on
            // _installButton; it also runs before InitScroll, when _scrollItems is still null and
            // the scroll highlight step is skipped.
            ResetOnDefault();

            // Scrollers must exist before UpdateScrollType, HideShop and UpdatePanel, which all
            // use them.
            InitScroll();

            UpdateSelectOnScroll();
            UpdateScrollType();
            HideShop();
            UpdatePanel();
        }

        private void UpdateScrollType()
        {
            // Armor the character can put into the selected slot, filtered by that slot's subtype.
            List<ItemData> items = ItemController.GetArmorForDress(_character, _selectDressItem.GetSubtype());

            // When research allows no installed armor the list is emptied, leaving only the shop
            // entry added below.
            if (ResearchController.MaxCountInstallArmor() == 0)
            {
                items = new List<ItemData>();
            }

            // A sentinel item with Id int.MinValue is put first; UpgradeItemBox draws it as the
            // "Go to shop" row and OnClickscrollItem opens the shop for it, so the list always has
            // at least one entry.
            ItemData data = new ItemData();
            data.Id = int.MinValue;
            items.Insert(0, data);

            // Scroller takes untyped data, so the list is converted to object.
            List<object> items2 = items.Cast<object>().ToList();

            _scroller.UpdateData(items2);
        }

        private void OnClickscrollItem(ItemData item)
        {
            if (item == null)
            {
                return;
            }

            // The shop entry is checked before _isBlock, so the shop can be opened even while an
            // install runs.
            if (item.Id == int.MinValue)
            {
                ShowShop();
                return;
            }

            if (_isBlock)
            {
                return;
            }

            // Puts the clicked armor into the selected slot, then refreshes row highlights and the
            // summed install time.
            _dressItems[_selectDressNumber].SetDress(item);
            UpdateSelectOnScroll();
            UpdateTimeLeft();
        }
        
        void ShowShop()
        {
            // The shop panel replaces the install panel in the same spot; HideShop swaps them
            // back.
            GOManager.SetActive(_installPanel, false);
            GOManager.SetActive(_shopPanel, true);

            _isShop = true;

            // Shop offers are filtered by the same subtype as the selected slot.
            List<ShopItemData> items = ShopController.GetArmorForBuy(_character, _selectDressItem.GetSubtype());

            List<object> items2 = items.Cast<object>().ToList();
            _scrollerShop.UpdateData(items2);
        }

        public void HideShop()
        {
            GOManager.SetActive(_installPanel, true);
            GOManager.SetActive(_shopPanel, false);

            _isShop = false;

            // Clearing the shop data empties its rows, and the armor list is reloaded in case
            // purchases changed it.
            _scrollerShop.UpdateData(new List<object>());

            UpdateScrollType();
        }

        public bool IsShop()
        {
            return _isShop;
        }
        
        void OnClickDressedItem(DressItem item)
        {
            // While blocked, the selected slot cannot change.
            if (item == null || _isBlock)
            {
                return;
            }
            
            // Changing slot always leaves the shop, since its offers belong to the previous slot's
            // subtype.
            HideShop();

            _selectDressNumber = item.GetNumber();
            _selectDressItem = _dressItems[_selectDressNumber];

            // Each DressItem receives the selected index and decides itself whether it is the one
            // highlighted.
            _dressItems.ForEach((DressItem e) =>
            {
                e.SetSelect(_selectDressNumber);
            });

            UpdateSelectOnScroll();

            UpdateScrollType();
        }

        private void UpdateSelectOnScroll()
        {
            // The slot's current armor becomes the static selection that every UpgradeItemBox
            // compares against by Tid.
            ItemData data = _selectDressItem.GetData();
            UpgradeItemBox.SelectDressed(data);

            if (_scrollItems != null)
            {
                _scrollItems.ForEach((UpgradeItemBox e) =>
                    {
                        e.CheckSelect();
                    }
                );
            }
        }

        public void Hide()
        {
            if (!_isShow)
            {
                return;
            }

            _isShow = false;
            // The per-second callback reads _character, so it is removed before _character is
            // cleared below.
            StopTimer();

            // Discards any slot changes made since Show by returning to the backup.
            _character.RestoreArmorFromBackUp();
            
            GOManager.SetActive(_container, false);
            GOManager.DestroyAllGhilds(_characterBox);

            _dressItems.ForEach((DressItem e) =>
            {
                e.Destruct();
            });

            _dressItems.Clear();
            _dressItems = null;

            _character = null;
            _selectDressItem = null;

            // Also clears the static character on UpgradeItemBox, so rows must not be refreshed
            // after this.
            DestructScroll();

            //buttons
            Buttons.Remove(_accelerateButtonObj);
            Buttons.Remove(_cancelButtonObj);
            Buttons.Remove(_installButtonObj);
            Buttons.Remove(_resetButtonObj);
            _installButton = null;
        }

        public void Destruct()
        {
            // Hide does nothing if the panel is already hidden, so Destruct works in either state.
            Hide();

            GOManager.DestroyAllGhilds(_characterBox);
            _characterBox = null;
            _characterFace = null;

            _container = null;

            _waitPanel = null;
            _installPanel = null;
            _shopPanel = null;

            _itemBox = null;
            _scrollMask = null;
            _scrollShopMask = null;

            _itemList.Clear();
            _itemList = null;

            _itemShopList.Clear();
            _itemShopList = null;

            _dressList.Clear();
            _dressList = null;

            //buttons
            _accelerateButtonObj = null;
            _cancelButtonObj = null;
            _installButtonObj = null;
            _resetButtonObj = null;

            //text
            _installCount.Destruct();
            _installCount = null;

            _priceCount.Destruct();
            _priceCount = null;
        }

        private void InitScroll()
        {
            // Fresh row views are created on every Show and dropped in DestructScroll on Hide.
            _scrollItems = new List<UpgradeItemBox>();

            List<BaseScrollItem> scrollItems = new List<BaseScrollItem>();
            for (int i = 0; i < _maxCountItems; i++)
            {
                UpgradeItemBox item = new UpgradeItemBox(_itemList[i]);
                item.SetClickListener(OnClickscrollItem);
                // Rows are 300 wide and exactly one row step high, matching the positions set in
                // the constructor.
                item.SetSize(300, _itemHeight, 0);

                scrollItems.Add(item);

                _scrollItems.Add(item);
            }

            // The visible scroll area is the distance between two marker objects placed in the
            // panel layout.
            Vector3 size = GOManager.Distance(
                GOManager.GetChildByName(_installPanel, "TopPointer"),
                GOManager.GetChildByName(_installPanel, "BottomPointer")
            );

            // Starts with no data; UpdateScrollType supplies it.
            _scroller = new Scroller(scrollItems, new List<object>());
            _scroller.Init(_scrollMask, Scroller.Type.Vertical);
            _scroller.SetItemsScrolled(null);
            _scroller.SetSize(size);

            // Must be set before any row is filled, because UpdateInfo and OnClick read the
            // character's level through this static field.
            UpgradeItemBox.SetCharacter(_character);

            //shopItems
            List<BaseScrollItem> shopItems = new List<BaseScrollItem>();
            // Shop rows get no click listener from this panel.
            for (int i = 0; i < _maxCountShopItem; i++)
            {
                ShopItemBox item = new ShopItemBox(_itemShopList[i]);
                item.SetSize(300, _itemHeight, 0);
                
                shopItems.Add(item);
            }

            Vector3 size2 = GOManager.Distance(
                GOManager.GetChildByName(_shopPanel, "TopPointer"),
                GOManager.GetChildByName(_shopPanel, "BottomPointer")
            );

            _scrollerShop = new Scroller(shopItems, new List<object>());
            _scrollerShop.Init(_scrollShopMask, Scroller.Type.Vertical);
            _scrollerShop.SetItemsScrolled(null);
            _scrollerShop.SetSize(size2);
        }

        private void DestructScroll()
        {
            // Returns early when no scroller exists; both scrollers and the row list are created
            // together in InitScroll and released together here.
            if (_scroller == null)
            {
                return;
            }

            _scroller.Destruct();
            _scroller = null;

            _scrollerShop.Destruct();
            _scrollerShop = null;

            _scrollItems.Clear();
            _scrollItems = null;

            UpgradeItemBox.SetCharacter(null);
        }
        
        void ResetListener(object obj)
        {
            // Returns the armor to the state taken in Show, then selects slot 0 and reloads the
            // list for it.
            _character.RestoreArmorFromBackUp();
            ResetOnDefault();
            UpdateScrollType();
        }
        
        void InstallListener(object obj)
        {
            // Starts the install using the time summed by UpdateTimeLeft; UpdatePanel then
            // switches to the wait panel if the character reports an upgrade in progress.
            CharactersController.InstallArmor(_character, _waitTime);
            _characterFace.UpdateFace(_character, false, false);
            UpdatePanel();
        }
        
        void CancelListener(object obj)
        {
            // The cancel only happens after the player confirms; the panel is then reset and
            // returned to install mode.
            ShowMessage.ConfirmAction(Lang.Transl("Cancel?"), () =>
            {
                CharactersController.CancelInstallArmor(_character);
                ResetOnDefault();
                UpdateScrollType();
                UpdatePanel();
            });
        }
        
        void AccelerateListener(object obj)
        {
            // Finishes the running install early, then refreshes the list and panel mode.
            CharactersController.AccelerateInstallArmor(_character);
            UpdateScrollType();
            UpdatePanel();
        }

        private void UpdatePanel()
        {
            // Also reached from the timer callback, so it returns quietly once the panel has been
            // hidden.
            if (_character == null)
            {
                return;
            }

            // One flag drives the whole mode: true shows the wait panel with Finish and Cancel,
            // false shows the install panel with Install and Reset.
            bool isUpgrade = _character.IsUpgrade();

            GOManager.SetActive(_accelerateButtonObj, isUpgrade);
            GOManager.SetActive(_cancelButtonObj, isUpgrade);

            GOManager.SetActive(_installButtonObj, !isUpgrade);
            GOManager.SetActive(_resetButtonObj, !isUpgrade);

            // Block flags are set before CheckSelect, because CheckSelect hides the highlight of
            // blocked rows.
            _scrollItems.ForEach((UpgradeItemBox e) =>
                {
                    e.SetBlock(isUpgrade);
                }
            );

            _scrollItems.ForEach((UpgradeItemBox e) =>
                {
                    e.CheckSelect();
                }
            );

            _dressItems.ForEach((DressItem e) =>
            {
                e.SetBlock(isUpgrade);
            });

            _dressItems.ForEach((DressItem e) =>
            {
                e.SetSelect(_selectDressNumber);
            });

            _dressItems.ForEach((DressItem e) =>
            {
                e.UpdateInfo();
            });

            // Scroll clicks and slot changes are refused while upgrading or when no armor may be
            // installed.
            _isBlock = isUpgrade || ResearchController.MaxCountInstallArmor() == 0;

            GOManager.SetActive(_waitPanel, isUpgrade);
            GOManager.SetActive(_installPanel, !isUpgrade);
            GOManager.SetActive(_itemBox, !isUpgrade);

            // Each switch into wait mode starts the countdown; install mode stops it and
            // recomputes the pending install time.
            if (isUpgrade)
            {
                StartTimer();
            }
            else
            {
                StopTimer();
                UpdateTimeLeft();
            }
        }

        private void StartTimer()
        {
            // Called once right away so the wait texts are filled without waiting for the first
            // second to pass.
            FrameCreator.AddEverySeconds(EnterFrame);
            EnterFrame();
        }

        private void StopTimer()
        {
            FrameCreator.RemoveEverySeconds(EnterFrame);
        }

        void EnterFrame()
        {
            // Seconds left on the running install, as reported by the character.
            int time = _character.UpgradeTime();

            // When time runs out the timer stops and UpdatePanel decides the new mode from the
            // character's state.
            if (time <= 0)
            {
                StopTimer();
                UpdatePanel();
            }
            else
            {
                _waitCount.SetText(TextUtils.SecondsToTime(time, true));

                // The accelerate price is recomputed from the remaining seconds on every tick, so
                // it falls as time passes.
                _priceCount.SetText(TextUtils.CurrencyFormat(CurrencyController.GetAcceleratePrice(time)));
            }
        }

        private void UpdateTimeLeft()
        {
            // Adds the install time of each slot whose armor is new or different from the backup.
            // Example: slots 0 and 1 unchanged, slot 2 swapped to an item with InstallTime 120,
            // slot 3 newly filled with 60, gives 180. Emptied slots add nothing.
            int waitTime = 0;
            for (int i = 0; i < _character.Armor.Count; i++)
            {
                if (_character.Armor[i] != null)
                {
                    // Slots are matched by index, so ArmorBackUp is read at the same positions as
                    // Armor.
                    if (_character.ArmorBackUp[i] == null || _character.Armor[i].Tid != _character.ArmorBackUp[i].Tid)
                    {
                        waitTime += _character.Armor[i].InstallTime;
                    }
                }
            }

            _waitTime = waitTime;

            _installCount.SetText(TextUtils.SecondsToTime(_waitTime, true));

            // Install is possible only when at least one slot has a change with a nonzero time.
            _installButton.SetEnable(_waitTime > 0);
        }
        
        void ResetOnDefault()
        {
            //items
            _selectDressNumber = 0;
            // Expects at least one dress slot; slot 0 is always the default selection.
            _selectDressItem = _dressItems[_selectDressNumber];

            UpdateTimeLeft();

            // Slot views are refreshed so they show the armor currently in each slot, e.g. after a
            // reset to the backup.
            _dressItems.ForEach((DressItem e) => {
                e.UpdateInfo();
            });

            //items
            _dressItems.ForEach((DressItem e) => {
                e.SetSelect(_selectDressNumber);
            });

            //scroll items
            UpdateSelectOnScroll();
        }
    }

    

    /// <summary>
    /// One row of the armor list. It draws either an armor item with its install time, level
    /// requirement and owned count, or the shop entry for the sentinel item.
    /// </summary>
    public class UpgradeItemBox : BaseScrollItem
    {
        private ItemData _data;
        private TKText _titleText;
        private TKText _infoText;
        private TKText _timeText;
        private TKText _countText;
        private TKText _addText;
        private GameObject _pict;
        private GameObject _over;
        private GameObject _plus;
        private bool _isSelect;
        private Action<ItemData> _action;

        /// <summary>
        /// Static and shared by every row; set by UpgradeCharPanel.InitScroll and cleared in
        /// DestructScroll.
        /// </summary>
        private static CharacterData _character;
        private bool _isBlock;

        /// <summary>
        /// Markup prefixes placed around parts of the time text; _font3 marks the level requirement
        /// message.
        /// </summary>
        private string _font1 = "^Cfffe71ff";
        private string _font2 = "^C000000ff";
        private string _font3 = "^Cff0000ff";

        public UpgradeItemBox(GameObject clip) : base(clip)
        {
            _titleText = new TKText(GOManager.GetChildByName(_clip, "TitleText"));
            _titleText.SetColor(new Color32(255, 254, 113, 255));

            _infoText = new TKText(GOManager.GetChildByName(_clip, "InfoText"));
            _timeText = new TKText(GOManager.GetChildByName(_clip, "TimeText"));
            _countText = new TKText(GOManager.GetChildByName(_clip, "CountText"));
            _addText = new TKText(GOManager.GetChildByName(_clip, "AddText"));

            _pict = GOManager.GetChildByName(_clip, "Pict");
            _over = GOManager.GetChildByName(_clip, "BorderOver");
            _plus  = GOManager.GetChildByName(_clip, "Plus");

            SetSelect(false);
        }

        /// <summary>
        /// Shared by all rows; set through SelectDressed from the panel's selected slot.
        /// </summary>
        private static ItemData _selectItem = null;

        public override void UpdateInfo(object data)
        {
            _data = data as ItemData;

            // A null or non-ItemData value hides the row and marks it uninitialized.
            _isInit = _data != null;
            GOManager.SetActive(_clip, _isInit);

            if (!_isInit)
            {
                return;
            }


            // Sentinel item: hide the item texts, show the plus icon and the shop label, and clear
            // any picture left from earlier data.
            if (_data.Id == int.MinValue)
            {
                _addText.SetText(Lang.Transl("Go to shop"));
                _titleText.SetActive(false);
                _infoText.SetActive(false);
                _timeText.SetActive(false);
                _countText.SetActive(false);
                _addText.SetActive(true);
                GOManager.SetActive(_plus, true);
                GOManager.DestroyAllGhilds(_pict);
            }
            else
            {
                _titleText.SetText(_data.Title);
                _titleText.SetColor(Css.GetColorByItemGrade(_data.GetGrade()));

                _infoText.SetText(_data.Info);

                _titleText.SetActive(true);
                _infoText.SetActive(true);
                _timeText.SetActive(true);
                _countText.SetActive(true);
                _addText.SetActive(false);
                GOManager.SetActive(_plus, false);

                // Shows the install time when the character's level meets the item's requirement,
                // otherwise the required level in the warning markup.
                if (_data.RequiredLevel.Value <= _character.Level.Value)
                {
                    _timeText.SetText(_font2 + Lang.Transl("Install:") + " " + _font1 + TextUtils.SecondsToTime(_data.InstallTime, true) + _font2);
                }
                else
                {
                    _timeText.SetText(_font3 + Lang.Transl("Required level: {0}", _data.RequiredLevel.Value.ToString()) + _font2);
                }
                
                GOManager.DestroyAllGhilds(_pict);
                // Old picture children are removed first so a recycled row never shows two faces.
                GOManager.SetParent(_pict, ItemController.GetFace(_data, 0.5f));

                // Number of this armor the character has, as counted by ItemController.
                _countText.SetText("x" + ItemController.GetCountArmor(_character, _data));
            }

            // Highlight is rechecked after every data change, since the same row can show
            // different items.
            CheckSelect();
        }

        public static void SelectDressed(ItemData data)
        {
            _selectItem = data;
        }

        public static void SetCharacter(CharacterData character)
        {
            _character = character;
        }

        public void CheckSelect()
        {
            // A row counts as selected when its item has the same Tid as the shared selection; a
            // blocked row never shows the highlight.
            _isSelect = _selectItem != null && _data != null && _selectItem.Tid == _data.Tid;
            SetSelect(_isSelect && !_isBlock);
        }

        protected override void OnClick()
        {
            // Too low a level shows a message instead of passing the item to the panel.
            if (_data.RequiredLevel.Value > _character.Level.Value)
            {
                ShowMessage.Text(Lang.Transl("Your robot have low level"));
                return;
            }

            if (_action != null)
            {
                _action(_data);
            }
        }

        private void SetSelect(bool value)
        {
            _isSelect = value;

            GOManager.SetActive(_over, value);
        }

        public override void Destruct()
        {
            // Base cleanup runs first, then the text wrappers and the picture children of this row
            // are released.
            base.Destruct();

            _data = null;

            _titleText.Destruct();
            _titleText = null;

            _infoText.Destruct();
            _infoText = null;

            _timeText.Destruct();
            _timeText = null;

            _countText.Destruct();
            _countText = null;

            _addText.Destruct();
            _addText = null;

            GOManager.DestroyAllGhilds(_pict);
            _pict = null;
            _over = null;

            _action = null;

            _plus = null;
        }

        public void SetClickListener(Action<ItemData> action)
        {
            _action = action;
        }

        /// <summary>
        /// Only stores the flag; it takes effect at the next CheckSelect, which
        /// UpgradeCharPanel.UpdatePanel calls right after.
        /// </summary>
        public void SetBlock(bool block)
        {
            _isBlock = block;
        }
    }
}
