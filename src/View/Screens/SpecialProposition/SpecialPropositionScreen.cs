/*
 * Shows one special offer passed in as screen data. On show it clears the picture, and when the
 * data is a SpecialPropositionData it loads the offer image from the web behind a loader, creates
 * a hidden Buy button and subscribes to purchase-failure and server-update events. The Buy button
 * and price appear only once the image has loaded. Buying disables the button until a
 * PurchaseFailed event re-enables it, and a server update that no longer lists the offer sends the
 * player back.
 */
using App.Controller.Currency;
using App.Controller.SpecialProposition;
using App.Core;
using App.Core.ButtonsManager;
using App.Core.EventManager;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Localization;
using UnityEngine;


namespace App.View.Screens.SpecialProposition {
    public class SpecialPropositionScreen : ScreenComponent {
        private GameObject _content;
        private GameObject _pict;
        private GameObject _loader;
        private GameObject _buyButtonObject;
        private SimpleButton _buyButton;

        private SpecialPropositionData _propositionData;

        private TKText _noDataText;
        private TKText _priceText;


        #region ScreenComponent members

        /// <summary>
        /// Конструктор
        /// </summary>
        public SpecialPropositionScreen()
            : base(string.Empty, 580) {
        }

        /// <summary>
        /// The constructor passes an empty path, so the prefab is taken from the "gui" bundle here
        /// instead.
        /// </summary>
        public override void PreInit() {
            SetBundlPrefab("gui", "SpecialProposition");
        }

        /// <summary>
        /// Whatever zIndex the caller passes, the base is initialised with 0.
        /// </summary>
        public override void Init(int zIndex = 0) {
            base.Init(0);
        }

        protected override void InitChilds() {
            _content = GOManager.GetChildByName(_clip, "Content");
            _pict = GOManager.GetChildByName(_content, "Pict");
            _loader = GOManager.GetChildByName(_content, "Loader");
            _buyButtonObject = GOManager.GetChildByName(_content, "BuyButton");
            GOManager.SetActive(_buyButtonObject, false);

            _priceText = new TKText(GOManager.GetChildByName(_content, "PriceText"), false);

            _noDataText = new TKText(GOManager.GetChildByName(_content, "NoDataText"), false);
            _noDataText.SetText(Lang.Transl("No special offer"), false);
        }

        protected override void DestructChilds() {
            _content = null;
            _pict = null;
            _loader = null;
            _buyButtonObject = null;

            _noDataText.Destruct();
            _noDataText = null;

            _priceText.Destruct();
            _priceText = null;
        }

        protected override void OnShow() {
            base.OnShow();

            Gui.BackgroundScrn.Show();
            Gui.BackgroundScrn.SetTitle(Lang.Transl("Special offer"));
            Gui.BackgroundScrn.SetVisibleBottomPanel(true, true);
            Gui.BackgroundScrn.SetVisibleTopPanel(true, true);

            // Leftovers from a previous show are cleared first: the button and loader are hidden
            // and any earlier picture destroyed.
            GOManager.SetActive(_buyButtonObject, false);
            GOManager.SetActive(_loader, false);
            GOManager.DestroyAllGhilds(_pict);

            _propositionData = _data as SpecialPropositionData;

            _priceText.SetActive(false);

            // Without offer data only the no-offer text is shown, and no button or listener is
            // added.
            if (_propositionData == null) {
                _noDataText.SetActive(true);
                return;
            }
            _noDataText.SetActive(false);


            GOManager.SetActive(_loader, true);
            WebImageLoader.Load(_pict, SpecialPropositionController.GetImagePath(_propositionData), WebImageLoader.AnchorType.Center, OnLoad);

            // The button is created on each show and stays invisible until OnLoad, so it cannot be
            // pressed before the image arrives.
            _buyButton = Core.ButtonsManager.Buttons.Add(_buyButtonObject, BuyListener, null);
            _buyButton.SetLabel(Lang.Transl("Buy"), false);
            _buyButton.SetVisible(false);

            AppEvents.AddListener(AppEventType.PurchaseFailed, PurchaseFailed, false);
            AppEvents.AddListener(AppEventType.ServerSpecialProposition, ServerUpdate, false);

            // The price comes from the bank entry linked to the offer; without one the text keeps
            // its previous content, and it stays hidden until OnLoad.
            BankData bunkData = CurrencyController.GetSpecialBankDataById(_propositionData.LinkId);
            if (bunkData != null) {
                _priceText.SetText(bunkData.StorePrice, false);
            }
        }

        private void BuyListener(object obj) {
            // Disabled to block repeat purchases; only PurchaseFailed turns it back on.
            _buyButton.SetEnable(false);
            SpecialPropositionController.Purchase(_propositionData);
        }

        private void OnLoad() {
            GOManager.SetActive(_loader, false);
            _buyButton.SetVisible(true);
            _priceText.SetActive(true);
        }

        protected override void OnHide() {
            base.OnHide();

            Gui.BackgroundScrn.Hide();
            GOManager.DestroyAllGhilds(_pict);
            GOManager.SetActive(_loader, false);

            Core.ButtonsManager.Buttons.Remove(_buyButton);
            _buyButton = null;

            AppEvents.RemoveListener(AppEventType.PurchaseFailed, PurchaseFailed);
            AppEvents.RemoveListener(AppEventType.ServerSpecialProposition, ServerUpdate);
        }

        private void ServerUpdate() {

            if (_propositionData != null) {
                // If the refreshed server list no longer contains this offer, the screen closes
                // itself.
                SpecialPropositionData Actualdata = SpecialPropositionController.GetPropositionById(_propositionData.Id);
                if (Actualdata == null) {
                    Gui.BackScreen(true);
                }
            }
        }

        private void PurchaseFailed() {
            if (_buyButton != null) {
                _buyButton.SetEnable(true);
            }
        }

        #endregion
    }
}
