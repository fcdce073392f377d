/*
 * Shows a single price inside an existing container. The constructor finds the price and label
 * texts and the gold and donate icons. SetPrice shows the icon that matches the currency and
 * colors the price by whether the player can afford it. Destruct releases the texts and
 * references, after which the box cannot be used.
 */
using UnityEngine;
using App.Controller.Currency;
using App.Core;
using App.Core.GameObjectManager;

namespace App.View.Messages
{
    /// <summary>
    /// Блок с валютой, картинка, текст, цена
    /// </summary>
    public class CurrencyBox
    {
        private GameObject _container;
        private GameObject _goldImg;
        private GameObject _donateImg;
        private TKText _labelText;
        private TKText _priceText;


        public CurrencyBox(GameObject container)
        {
            _container = container;
            _priceText = new TKText(GOManager.GetChildByName(_container, "PriceText"));
            _labelText = new TKText(GOManager.GetChildByName(_container, "LabelText"));
            _goldImg = GOManager.GetChildByName(_container, "GoldImg");
            _donateImg = GOManager.GetChildByName(_container, "DonateImg");
        }

        public void SetPrice(CurrencyData currency)
        {
            // Donate currency shows the donate icon, and any other currency is treated as gold.
            if (currency.IsDonate())
            {
                GOManager.SetActive(_goldImg, false);
                GOManager.SetActive(_donateImg, true);
                _priceText.SetText(TextUtils.CurrencyFormat(currency.Price));
                // Affordable prices use DONATE and unaffordable ones NO_DONATE; the gold branch
                // does the same with GOLD and NO_GOLD.
                _priceText.SetColor(CurrencyController.CanBuy(currency) ? Css.DONATE : Css.NO_DONATE);
            }
            else
            {
                GOManager.SetActive(_goldImg, true);
                GOManager.SetActive(_donateImg, false);
                _priceText.SetText(TextUtils.CurrencyFormat(currency.Price));
                _priceText.SetColor(CurrencyController.CanBuy(currency) ? Css.GOLD : Css.NO_GOLD);
            }
        }

        /// <summary>
        /// Forwards unchanged to CurrencyController.CanBuy.
        /// </summary>
        public bool CanBuy(CurrencyData currency)
        {
            return CurrencyController.CanBuy(currency);
        }

        public void Destruct()
        {
            _container = null;
            _goldImg = null;
            _donateImg = null;
            _priceText.Destruct();
            _priceText = null;
            _labelText.Destruct();
            _labelText = null;
        }
    }
}
