/*
 * Pairs a store Sku with an integer Status for entries in the consumed purchases list.
 */
namespace App.Controller.Purchases
{
    public class PurchasesData
    {
        public string Sku = string.Empty;
        public int Status;
    }
}
