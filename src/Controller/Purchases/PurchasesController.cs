/*
 * Static entry points for in-app purchases. Purchase starts a store purchase by the bank entry's
 * Sku, ConsumePurchase forwards the store's data, signature and store name to the server, and
 * GetConsumedPurchases returns the list held in AppData.
 */
using System.Collections.Generic;
using App.Controller.Currency;
using App.Core.PurchasesManager;
using App.Data;
using App.Server;

namespace App.Controller.Purchases
{
    public static class PurchasesController
    {
        public static void Purchase(BankData data)
        {
            // A null bank entry starts no purchase.
            if (data == null)
            {
                return;
            }
            InAppPurchases.Purchase(data.Sku);
        }

        public static void ConsumePurchase(string data, string sig, string store)
        {
            ServerRequest.StorePurchase(data, sig, store);
        }

        public static List<PurchasesData> GetConsumedPurchases()
        {
            return AppData.ConsumePurchasesList;
        }
    }
}
