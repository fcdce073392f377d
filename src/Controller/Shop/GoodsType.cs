using App.Controller.Currency;

namespace App.Controller.Shop
{
    /// <summary>
    /// The currency a shop lot is paid in, by the ids of CurrencyType.
    /// </summary>
    public static class GoodsType
    {
        public const int Gold = CurrencyType.Gold;
    }
}
