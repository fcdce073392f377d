/*
 * Drives one tile of the bank grid. A tile is filled either from a BankData package or from a
 * ShopItemData. A package shows its currency amount, store price and discount badge. A shop item
 * shows the gold it gives plus a second price box with its cost. The constructor registers a tap
 * gesture: starting a tap shows the "Over" highlight, cancelling hides it, and finishing either
 * credits the package or opens the buy message. UpdateView must run before LoadContent, because
 * the image path uses the kind and number it stores; Destruct unregisters the gesture and releases
 * the child views.
 */
using App.Controller.Currency;
using App.Controller.Shop;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Core.InputManager;
using App.Localization;
using App.View;
using App.View.Messages;
using UnityEngine;

namespace App.View.Screens.Bank {
    public class BankItem {
        private GameObject _container;
        private BankData _data;
        private ShopItemData _shopItemData;
        private TKText _priceText;
        private TKText _discountText;
        private GameObject _discount;
        private GameObject _over;
        private GameObject _pict;
        private TapGesture _tapGesture;
        private PriceBox _priceBox;
        private PriceBox _priceBoxBottom;
        /// <summary>
        /// One-based slot number set by UpdateView and used as the image file suffix in
        /// LoadContent.
        /// </summary>
        private int _number;
        /// <summary>
        /// True after the BankData overload and false after the ShopItemData overload; LoadContent
        /// uses it to pick the donate- or gold- image prefix.
        /// </summary>
        private bool _isDonate;

        #region Construct

        public BankItem(GameObject container) {
            _container = container;

            _discount = GOManager.GetChildByName(_container, "Discount");
            _over = GOManager.GetChildByName(_container, "Over");
            _priceBox = new PriceBox(GOManager.GetChildByName(_container, "PriceContainer"));
            _priceBoxBottom = new PriceBox(GOManager.GetChildByName(_container, "PriceContainerBottom"));
            _priceText = new TKText(GOManager.GetChildByName(_container, "PriceText"));
            _discountText = new TKText(GOManager.GetChildByName(_discount, "DiscountText"));
            _pict = GOManager.GetChildByName(_container, "Pict");

            // The gesture joins the shared Gestures registry at construction, before any data is
            // set; OnTapListener copes with that by returning while both data fields are still
            // null.
            _tapGesture = new TapGesture();
            _tapGesture.Target = _container;
            _tapGesture.OnStart = OnStartTapListener;
            _tapGesture.OnCancel = OnCancelTapListener;
            _tapGesture.OnFinish = OnTapListener;

            Gestures.Add(_tapGesture);
        }


        public void UpdateView(BankData data, int number) {
            _data = data;
            _number = number;
            // Every BankData tile takes this flag whatever its Type, so number 3 loads
            // Images/Bank/donate-3 in LoadContent.
            _isDonate = true;

            // A null entry hides the whole tile and leaves the rest of the view untouched;
            // BankScreen passes null for slots past the end of its data list.
            if(_data == null) {
                GOManager.SetActive(_container, false);
                return;
            }

            GOManager.SetActive(_container, true);

            // Donate-type packages show a donate amount and any other type shows gold, e.g. Type
            // Donate with Count 500 gives a donate price box reading 500.
            CurrencyData currencyData = new CurrencyData(
                        (_data.Type == BankData.ItemType.Donate) ? CurrencyType.Donate : CurrencyType.Gold,
                        _data.Count
                    );

            _priceBox.SetPrice(currencyData, true);
            _priceText.SetActive(true);
            _priceText.SetText(_data.StorePrice);
            _discountText.SetText(Lang.Transl("Discount: {0}", _data.Discount));
            // The badge is shown only for a positive discount, though its text is set either way.
            GOManager.SetActive(_discount, (_data.Discount > 0));
            GOManager.SetActive(_over, false);
            _priceBoxBottom.SetActive(false);

        }

        public void UpdateView(ShopItemData data, int number) {
            _shopItemData = data;
            _number = number;
            _isDonate = false;

            if(_shopItemData == null) {
                GOManager.SetActive(_container, false);
                return;
            }

            GOManager.SetActive(_container, true);

            // Shop tiles show the gold amount received in the top box and the item's own Currency
            // cost in the bottom box, with no store price or discount badge.
            CurrencyData currencyData = new CurrencyData(
                       CurrencyType.Gold,
                       _shopItemData.Count
                   );

            _priceBox.SetPrice(currencyData, true);
            _priceText.SetActive(false);
            GOManager.SetActive(_discount, false);
            GOManager.SetActive(_over, false);
            _priceBoxBottom.SetActive(true);
            _priceBoxBottom.SetPrice(_shopItemData.Currency, true);
        }

        public void LoadContent() {
            // Earlier pictures are removed first, so repeated loads leave a single image under
            // Pict.
            GOManager.DestroyAllGhilds(_pict);

            ImageResourcesLoaderData data = new ImageResourcesLoaderData();
            data.Parent = _pict;
            data.Path = "Images/Bank/" + ((_isDonate) ? "donate-" : "gold-") + _number;
            data.Cashe = false;
            data.AutoScale = true;
            data.Anchor = ImageResourcesLoader.AnchorType.Center;
            ImageResourcesLoader.Load(data, true);
        }

        public void Destruct() {
            // Unregistering before the gesture is destroyed keeps the shared registry from calling
            // listeners on a released tile.
            Gestures.Remove(_tapGesture);

            GOManager.DestroyAllGhilds(_pict);
            _pict = null;
            _container = null;
            _data = null;
            _shopItemData = null;

            _priceBox.Destruct();
            _priceBox = null;

            _priceBoxBottom.Destruct();
            _priceBoxBottom = null;

            _priceText.Destruct();
            _priceText = null;

            _discountText.Destruct();
            _discountText = null;

            _tapGesture.Destruct();
            _tapGesture = null;

            _discount = null;
            _over = null;
        }
        #endregion

        #region Listeners
        private void OnTapListener(GestureEvent obj) {
            // A tile that was hidden for a null entry can still receive taps, so it does nothing
            // here.
            if(_data == null && _shopItemData == null) {
                return;
            }

            // Clears the pressed highlight that OnStartTapListener turned on.
            GOManager.SetActive(_over, false);

            // The two branches are independent; BankScreen fills each tile through only one
            // overload, so only one branch runs per tap.
            if(_data != null) {
                CurrencyController.AddCurrency(_data);
            }

            if(_shopItemData != null) {
                ShowMessage.BuyItem(_shopItemData);
            }
        }

        private void OnStartTapListener(GestureEvent obj) {
            GOManager.SetActive(_over, true);
        }

        private void OnCancelTapListener(GestureEvent obj) {
            GOManager.SetActive(_over, false);
        } 
        #endregion
    }
}
