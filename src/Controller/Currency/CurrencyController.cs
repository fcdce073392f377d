using System.Collections.Generic;
using UnityEngine;
using App.Core.PurchasesManager;
using App.Data;
using App.Server;

namespace App.Controller.Currency
{
    /// <summary>
    /// The player's gold and crystals (donate): what he can pay, the local charge, speed-up prices
    /// and the bank's offers. The server charges again, and its user reply sets the balance.
    /// </summary>
    public static class CurrencyController
    {
        public static bool CanBuy(CurrencyData currency)
        {
            return GetCount(currency) >= currency.Price;
        }

        /// <summary>
        /// Charges the price locally if the player can pay it; false, and nothing charged, if not.
        /// </summary>
        public static bool Buy(CurrencyData currency)
        {
            if (!CanBuy(currency))
            {
                return false;
            }

            if (currency.IsGold())
            {
                AppData.User.Gold.Value -= currency.Price;
            }
            else if (currency.IsDonate())
            {
                AppData.User.Donate.Value -= currency.Price;
            }

            return true;
        }

        /// <summary>
        /// How many at this price the player can pay for, e.g. 250 gold at 100 gives 2; any number
        /// when it is free.
        /// </summary>
        public static int MaxCountBuy(CurrencyData currency)
        {
            if (currency.Price <= 0)
            {
                return int.MaxValue;
            }

            return GetCount(currency) / currency.Price;
        }

        public static bool CanBuyDonate(int price)
        {
            return AppData.User.Donate.Value >= price;
        }

        /// <summary>
        /// The crystals to finish time seconds now: the price of the shortest step of
        /// AcceleratePriceList (sorted longest first) that covers them, or the longest step's past
        /// all of them, times mult rounded up; 0 when no time is left. The server prices a speed-up
        /// by the same table.
        /// </summary>
        public static int GetAcceleratePrice(int time, float mult = 1f)
        {
            if (time <= 0 || AppData.AcceleratePriceList.Count == 0)
            {
                return 0;
            }

            int price = AppData.AcceleratePriceList[0].Price;
            foreach (AcceleratePriceData data in AppData.AcceleratePriceList)
            {
                if (data.Time >= time)
                {
                    price = data.Price;
                }
            }

            return Mathf.CeilToInt(price * mult);
        }

        /// <summary>
        /// Crystals are bought in the store, which answers through InAppPurchases; only the debug
        /// open bank asks the server directly, as SpecialPropositionController does.
        /// </summary>
        public static void AddCurrency(BankData data)
        {
            if (Config.DebugMode && Config.OpenBank)
            {
                ServerRequest.AddCurrency(data.Id);
            }
            else
            {
                InAppPurchases.Purchase(data.Sku);
            }
        }

        public static List<BankData> GetBankData()
        {
            return AppData.BankList["donate"];
        }

        /// <summary>
        /// The offers of every bank category: the store products to look up.
        /// </summary>
        public static List<BankData> GetMappingBankData()
        {
            List<BankData> list = new List<BankData>();
            foreach (List<BankData> category in AppData.BankList.Values)
            {
                list.AddRange(category);
            }

            return list;
        }

        public static BankData GetSpecialBankDataById(int id)
        {
            if (!AppData.BankList.ContainsKey("special"))
            {
                return null;
            }

            foreach (BankData data in AppData.BankList["special"])
            {
                if (data.Id == id)
                {
                    return data;
                }
            }

            return null;
        }

        public static int GetDonateInUser()
        {
            return AppData.User.Donate.Value;
        }

        private static int GetCount(CurrencyData currency)
        {
            if (currency.IsGold())
            {
                return AppData.User.Gold.Value;
            }

            if (currency.IsDonate())
            {
                return AppData.User.Donate.Value;
            }

            return 0;
        }
    }
}
