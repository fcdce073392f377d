/*
 * Shows a real-money amount in a price box and recenters the box horizontally after each update.
 */
using UnityEngine;
using App.Controller.Currency;
using App.Core;
using App.Core.GameObjectManager;

namespace App.View.Messages
{
    /// <summary>
    /// Блок кнопки - сколько платить реальными деньгами
    /// </summary>
    public class DonateBox
    {
        private GameObject _container;
        private GameObject _priceBox;
        private TKText _priceText;


        public DonateBox(GameObject container)
        {
            _container = container;
            _priceBox = GOManager.GetChildByName(_container, "PriceContainer");
            _priceText = new TKText(GOManager.GetChildByName(_priceBox, "PriceText"));
        }

        /// <summary>
        /// count is the amount shown and inUser is the player's balance. The price is
        /// DONATE-colored when the balance covers it; for example, a balance of 80 against a price
        /// of 100 gives NO_DONATE.
        /// </summary>
        public void SetPrice(int count, int inUser)
        {
            _priceText.SetText(TextUtils.CurrencyFormat(count));
            _priceText.SetColor(inUser >= count ? Css.DONATE : Css.NO_DONATE);
            
            // The box is measured after the text is set, so the new width is used. A box 120 wide
            // is moved to x -60.
            Vector2 size = GOManager.GetSize(_priceBox);
            GOManager.SetX(_priceBox, -size.x / 2);
        }

        public void Destruct()
        {
            _container = null;
            _priceBox = null;
            _priceText.Destruct();
            _priceText = null;
        }

    }
}
