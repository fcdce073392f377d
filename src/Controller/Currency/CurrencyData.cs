using UnityEngine;
using App.View;

namespace App.Controller.Currency
{
    /// <summary>
    /// A price: an amount of one currency (CurrencyType). Any other type is neither gold nor
    /// donate.
    /// </summary>
    public class CurrencyData
    {
        public int Price = 0;

        private int _type = 0;

        public CurrencyData(int type, int price)
        {
            _type = type;
            Price = price;
        }

        public bool IsGold()
        {
            return _type == CurrencyType.Gold;
        }

        public bool IsDonate()
        {
            return _type == CurrencyType.Donate;
        }

        /// <summary>
        /// The text colour of the currency, whether or not the player can pay it.
        /// </summary>
        public Color GetColor()
        {
            return IsDonate() ? Css.DONATE : Css.GOLD;
        }
    }
}
