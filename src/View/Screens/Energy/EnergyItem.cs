/*
 * One slot in the energy shop, showing either a currency bank offer (BankData) or a shop item
 * bought with in-game currency (ShopItemData). Which UpdateView overload is called sets the mode:
 * bank offers show a text price and an optional discount badge, while shop items show a PriceBox
 * instead. A tap gesture shows the Over highlight while the slot is pressed. On release, it either
 * adds currency through CurrencyController or opens the buy-item message. LoadContent draws the
 * slot picture separately from UpdateView, choosing it by slot number.
 */
using App.Controller.Currency;
using App.Controller.Shop;
using UnityEngine;

namespace App.View.Screens.Energy
{
    public class EnergyItem
    {
        private GameObject _container;
        private BankData _data;
        private ShopItemData _itemData;
        private App.Core.InputManager.TapGesture _tapGesture;

        /// <summary>
        /// Slot number given to UpdateView; it picks the picture path in LoadContent, so 2 loads
        /// Images/Energy/energy-2.
        /// </summary>
        private int _number;
        private bool _isItem;

        private TKText _countText;
        private TKText _priceText;
        private TKText _discountText;
        private PriceBox _priceBox;

        private GameObject _discount;
        private GameObject _over;
        private GameObject _pict;

        public EnergyItem(GameObject container)
        {
            _container = container;

            _discount = App.Core.GameObjectManager.GOManager.GetChildByName(this._container, "Discount");
            _over = App.Core.GameObjectManager.GOManager.GetChildByName(this._container, "Over");

            _priceBox = new PriceBox(App.Core.GameObjectManager.GOManager.GetChildByName(this._container, "PriceContainer"));

            _countText = new TKText(App.Core.GameObjectManager.GOManager.GetChildByName(_container, "CountText"), false);
            _priceText = new TKText(App.Core.GameObjectManager.GOManager.GetChildByName(_container, "PriceText"), false);
            _discountText = new TKText(App.Core.GameObjectManager.GOManager.GetChildByName(_discount, "DiscountText"), false);

            _pict = App.Core.GameObjectManager.GOManager.GetChildByName(this._container, "Pict");

            _tapGesture = new App.Core.InputManager.TapGesture();
            _tapGesture.Target = this._container;
            _tapGesture.OnStart = this.OnStartTapListener;
            _tapGesture.OnCancel = this.OnCancelTapListener;
            _tapGesture.OnFinish = this.OnTapListener;

            App.Core.InputManager.Gestures.Add(_tapGesture);
        }

        public void UpdateView(BankData data, int number)
        {
            _data = data;
            _number = number;

            // A null offer hides the whole slot and returns before any text is set.
            if (_data == null)
            {
                App.Core.GameObjectManager.GOManager.SetActive(this._container, false);
                return;
            }

            _isItem = false;

            App.Core.GameObjectManager.GOManager.SetActive(this._container, true);
            _countText.SetText(TextUtils.CurrencyFormat(_data.Count), false);
            _priceText.SetText(_data.Text, false);
            _discountText.SetText(App.Localization.Lang.Transl("Discount: {0}", _data.Discount), false);
            // The discount badge shows only when Discount is above zero.
            App.Core.GameObjectManager.GOManager.SetActive(_discount, _data.Discount > 0);

            App.Core.GameObjectManager.GOManager.SetActive(_over, false);

            // Bank offers clear any picture here; LoadContent is what draws it again.
            App.Core.GameObjectManager.GOManager.DestroyAllGhilds(_pict);

            // The text price and the PriceBox are used one at a time: bank offers use the text,
            // shop items use the PriceBox.
            _priceText.SetActive(true);
            _priceBox.SetActive(false);
        }

        public void UpdateView(ShopItemData data, int number)
        {
            _itemData = data;
            _number = number;

            // A null item hides the slot, just as a null bank offer does.
            if (this._itemData == null)
            {
                App.Core.GameObjectManager.GOManager.SetActive(this._container, false);
                return;
            }

            App.Core.GameObjectManager.GOManager.SetActive(this._container, true);
            _countText.SetText(TextUtils.CurrencyFormat(this._itemData.Count), false);

            _priceText.SetActive(false);

            _priceBox.SetActive(true);
            _priceBox.SetPrice(this._itemData.Currency, true);

            App.Core.GameObjectManager.GOManager.SetActive(_discount, false);

            App.Core.GameObjectManager.GOManager.SetActive(_over, false);

            _isItem = true;
        }

        public void LoadContent()
        {
            App.Core.GameObjectManager.GOManager.DestroyAllGhilds(_pict);

            // Pict is cleared before each load, so calling LoadContent again replaces the picture
            // instead of adding a second one.
            App.Core.ImageManager.ImageResourcesLoaderData data = new App.Core.ImageManager.ImageResourcesLoaderData();
            data.Parent = _pict;
            data.Path = "Images/Energy/energy-" + this._number;
            data.Cashe = false;
            data.AutoScale = true;
            data.Anchor = App.Core.ImageManager.ImageResourcesLoader.AnchorType.Center;

            App.Core.ImageManager.ImageResourcesLoader.Load(data, true);
        }

        private void OnTapListener(App.Core.InputManager.GestureEvent obj)
        {
            // Taps on a slot with no data do nothing.
            if (_data == null && _itemData == null)
            {
                return;
            }

            // The highlight set in OnStartTapListener is cleared when the tap finishes, as well as
            // when it is cancelled.
            App.Core.GameObjectManager.GOManager.SetActive(_over, false);

            // Each data field is checked separately, and whichever one is set runs its own action.
            if (this._data != null)
            {
                App.Controller.Currency.CurrencyController.AddCurrency(this._data);
            }

            if (this._itemData != null)
            {
                App.View.Messages.ShowMessage.BuyItem(this._itemData);
            }
        }

        private void OnStartTapListener(App.Core.InputManager.GestureEvent obj)
        {
            App.Core.GameObjectManager.GOManager.SetActive(_over, true);
        }

        private void OnCancelTapListener(App.Core.InputManager.GestureEvent obj)
        {
            App.Core.GameObjectManager.GOManager.SetActive(_over, false);
        }

        public void Destruct()
        {
            // The gesture is removed from the global list before it is destroyed, so the released
            // container gets no more taps.
            App.Core.InputManager.Gestures.Remove(this._tapGesture);
            App.Core.GameObjectManager.GOManager.DestroyAllGhilds(_pict);
            _pict = null;


            _container = null;
            this._data = null;
            this._itemData = null;

            _countText.Destruct();
            _countText = null;

            _priceText.Destruct();
            _priceText = null;

            _discountText.Destruct();
            _discountText = null;

            _tapGesture.Destruct();
            _tapGesture = null;

            _priceBox.Destruct();
            _priceBox = null;

            _discount = null;

            _over = null;
        }


    }
}
