namespace App.Controller.Currency
{
    /// <summary>
    /// The currency of a CurrencyData: the server's currency_id (1 gold, 2 donate, the
    /// crystals). BankData.ItemType numbers the bank's categories, not these.
    /// </summary>
    public static class CurrencyType
    {
        public const int Gold = 1;
        public const int GOLD = Gold;
        public const int Donate = 2;
    }
}
