/*
 * Builds the bank screen from the "Bank" bundle prefab. InitChilds looks up the gold and donate
 * currency bar. Each OnShow creates ten BankItem tiles, filling the first five from
 * CurrencyController bank packages and the next five from ShopController gold items.
 * OnCompleteShow loads the tile pictures after showing has finished and opens the in-app purchase
 * bank. The currency bar is repainted on show and on each ServerUser event until OnHide, which
 * destroys the tiles, drops the listener and unloads unused assets.
 */
using App.Controller.Currency;
using App.Controller.Shop;
using App.Core;
using App.Core.DisplayManager;
using App.Core.EventManager;
using App.Core.GameObjectManager;
using App.Core.PurchasesManager;
using App.Data;
using App.Localization;
using App.View.Screens.Bank;
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Screens.Bank {
    public class BankScreen : ScreenComponent {

        #region Fields
        /// <summary>
        /// Tiles per group: Item0 to Item4 hold bank packages and Item5 to Item9 hold shop items,
        /// so the prefab needs ten Item children.
        /// </summary>
        private const int COUNT_ITEMS = 5;

        private GameObject _itemContainer;
        private GameObject _currencyContainer;
        private GameObject _currencyBox;
        private GameObject _discountContainer;
        private List<BankItem> _items;

        private GameObject _goldTextContainer;
        private GameObject _donateTextContainer;
        private GameObject _goldImg;
        private GameObject _donateImg;
        private TKText _goldText;
        private TKText _donateText;
        #endregion


        #region Construct
        public BankScreen()
            : base(string.Empty, 580) {

        }

        public override void Init(int zIndex = 0) {
            // The zIndex argument is ignored and the screen always initializes at 0.
            base.Init(0);
        }
        #endregion


        #region PreInit
        public override void PreInit() {
            SetBundlPrefab("gui", "Bank");
        }
        #endregion


        #region Init
        protected override void InitChilds() {
            GameObject clip = GOManager.GetChildByName(_clip, "Content");

            GameObject topContainer = GOManager.GetChildByName(clip, "TopContainer");

            _itemContainer = GOManager.GetChildByName(clip, "ItemContainer");
            _currencyContainer = GOManager.GetChildByName(topContainer, "CurrencyContainer");
            _currencyBox = GOManager.GetChildByName(_currencyContainer, "CurrencyBox");
            _discountContainer = GOManager.GetChildByName(topContainer, "DiscountContainer");

            // The discount panel starts hidden and nothing in this class turns it on.
            GOManager.SetActive(_discountContainer, false);

            _goldImg = GOManager.GetChildByName(_currencyBox, "GoldImg");
            _donateImg = GOManager.GetChildByName(_currencyBox, "DonateImg");

            _goldTextContainer = GOManager.GetChildByName(_currencyBox, "GoldText");
            _goldText = new TKText(_goldTextContainer);

            _donateTextContainer = GOManager.GetChildByName(_currencyBox, "DonateText");
            _donateText = new TKText(_donateTextContainer);
        }

        protected override void DestructChilds() {
            _itemContainer = null;
            _currencyContainer = null;
            _currencyBox = null;
            _discountContainer = null;

            _goldTextContainer = null;
            _donateTextContainer = null;
            _goldImg = null;
            _donateImg = null;
            _goldText.Destruct();
            _goldText = null;
            _donateText.Destruct();
            _donateText = null;

            Resources.UnloadUnusedAssets();
        }
        #endregion


        #region Show
        protected override void OnShow() {
            base.OnShow();
            Gui.BackgroundScrn.Show();
            Gui.BackgroundScrn.SetTitle(Lang.Transl("Bank"));
            Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, false);
            Gui.BackgroundScrn.SetVisibleTopPanel(true, true);

            

            // Tiles are rebuilt on each show because OnHide destructs them and sets _items to
            // null.
            _items = new List<BankItem>();
            for(int i = 0; i < 10; i++) {
                _items.Add(new BankItem(GOManager.GetChildByName(_itemContainer, "Item" + i)));
            }

            List<BankData> bankData = CurrencyController.GetBankData();
            for(int i = 0;i<COUNT_ITEMS;i++) {
                // Missing entries get null, which hides the tile; numbers start at 1, so slot 0
                // loads picture donate-1.
                _items[i].UpdateView(((i < bankData.Count) ? bankData[i] : null), i + 1);
            }

            List<ShopItemData> items = ShopController.GetGoldItems();
            for(int i = 0; i < COUNT_ITEMS; i++) {
                // Shop items fill the slots offset by COUNT_ITEMS, e.g. the first gold item goes
                // to Item5 with number 1 and image gold-1.
                _items[COUNT_ITEMS + i].UpdateView(((i < items.Count) ? items[i] : null), i + 1);
            }

            // The listener is added first, so later server user updates also repaint the gold and
            // donate totals.
            AppEvents.AddListener(AppEventType.ServerUser, UpdateCurrency);
            UpdateCurrency();
        }
        #endregion


        public override void OnCompleteShow() {
            // _items is null between OnHide and the next OnShow, so nothing is loaded then.
            if(_items != null) {
                _items.ForEach(e => e.LoadContent());
            }

            InAppPurchases.OpenBank();
        }


        protected override void OnHide() {
            base.OnHide();
            Gui.BackgroundScrn.Hide();

            // chiild
            _items.ForEach(e => e.Destruct());
            // The tiles were destructed just above, releasing their gestures; the list is then
            // emptied and dropped.
            _items.Clear();
            _items = null;
            
            // Pairs with the AddListener in OnShow so a hidden screen no longer repaints.
            AppEvents.RemoveListener(AppEventType.ServerUser, UpdateCurrency);
            App.Core.ImageManager.ImageResourcesLoader.Clean();
            Resources.UnloadUnusedAssets();
        }

        #region Currency
        /// <summary>
        /// Writes both totals, then lays the bar out left to right starting at x = 0, because the
        /// text widths change with the numbers.
        /// </summary>
        private void UpdateCurrency() {
            _goldText.SetText(TextUtils.CurrencyFormat(AppData.User.Gold.Value));
            _goldText.SetColor(Css.GOLD);
            _donateText.SetText(TextUtils.CurrencyFormat(AppData.User.Donate.Value));
            _donateText.SetColor(Css.DONATE);

            Vector2 goldSize = GOManager.GetSize(_goldTextContainer);
            Vector2 donateSize = GOManager.GetSize(_donateTextContainer);
            Vector2 goldImgSize = GOManager.GetSize(_goldImg);
            Vector2 donateImgSize = GOManager.GetSize(_donateImg);

            int padding = DisplayController.Mult(6);
            int blockPadding = DisplayController.Mult(30);
            // Example with a 40-wide gold icon, 100-wide gold text, padding 6 and block padding
            // 30: gold icon at 20, gold text at 46, donate icon at 176, donate text at 176 plus
            // half the donate icon width plus 6.
            int sumWidth = (int) goldImgSize.x / 2;

            Vector3 pos = _goldImg.transform.localPosition;
            _goldImg.transform.localPosition = new Vector3(sumWidth, pos.y, pos.z);
            sumWidth += (int) goldImgSize.x / 2 + padding;


            pos = _goldTextContainer.transform.localPosition;
            _goldTextContainer.transform.localPosition = new Vector3(sumWidth, pos.y, pos.z);   
            sumWidth += (int) goldSize.x + blockPadding;

            pos = _donateImg.transform.localPosition;
            _donateImg.transform.localPosition = new Vector3(sumWidth, pos.y, pos.z);
            sumWidth += (int) donateImgSize.x / 2 + padding;

            pos = _donateTextContainer.transform.localPosition;
            _donateTextContainer.transform.localPosition = new Vector3(sumWidth, pos.y, pos.z);
            sumWidth += (int) donateSize.x + blockPadding;
        }
        #endregion
    }
}
