/*
 * Describes one shop offer: the item sold, its count, its price as CurrencyData, a Sort key and a
 * shop type. The price defaults to CurrencyData built from GoodsType.Gold and 0.
 */
using App.Controller.Currency;
using App.Controller.Items;

namespace App.Controller.Shop
{
    /// <summary>
    /// Элемент магазина
    /// </summary>
    public class ShopItemData
    {
        #region Переменные

        public int Id;
        public ItemData Item;
        public int Count;
        public CurrencyData Currency = new CurrencyData(GoodsType.Gold, 0);
        public int Sort;
        public int ShopType;

        #endregion
    }
}
