/*
 * Reads shops from AppData.ShopList by integer key and shapes their items for display and
 * purchase. GetShopItems lays a category out in rows of two. The fixed-key getters return the
 * first category of one shop, and GetArmorForBuy filters one shop by subtype and character level.
 * BuyItem charges the item's currency first, and only then records the items locally and notifies
 * the server.
 */
using System;
using System.Collections.Generic;
using App.Controller.Characters;
using App.Controller.Currency;
using App.Controller.Items;
using App.Core;
using App.Core.EventManager;
using App.Data;
using App.Localization;
using App.Server;
using App.View.Screens;
using Holoville.HOTween;
using UnityEngine;
using App.View.Windows.Quests;
using App.View.Windows;
using Facebook;
using Holoville.HOTween.Core;
using App.Controller.Locations;
using App.Controller.Messages;
using App.Controller.Quests;
using App.Core.PurchasesManager;
using System.Linq;

namespace App.Controller.Shop
{
    public static class ShopController
    {
        public static ShopData GetShop(int shopId)
        {
            // A missing key yields null.
            if (AppData.ShopList.ContainsKey(shopId))
            {
                return AppData.ShopList[shopId];
            }
            return null;
        }

        public static List<ShopItemData[]> GetShopItems(this ShopCategoryData category)
        {
            var list = category.Items;
            var rows = new List<ShopItemData[]> ();
            // The row count is the item count divided by 2, rounded up. For example, 5 items give
            // 3 rows with the last row [item 4, null], and an empty category gives no rows.
            for (var i = 0; i < Mathf.CeilToInt(list.Count / 2f); i++)
            {
                var newItemsRow = new ShopItemData[2];

                newItemsRow[0] = list.Count > i * 2 ? list[i*2] : null;
                newItemsRow[1] = list.Count > (i*2) + 1 ? list[(i*2) + 1] : null;

                rows.Add(newItemsRow);
            }
            return rows;
        }

        public static void BuyItem(ShopItemData item, int count = 0)
        {
            // If the currency step returns false, nothing else happens. With the default count of
            // 0, the currency step still runs, but no items are added and no request is sent.
            if (!CurrencyController.Buy(item.Currency)) return;
            if (count > 0)
            {
                ItemController.AddBuyItem(item.Item, count);
                ServerRequest.BuyShopItem(item.Id, count);
            }
        }

        public static List<ShopItemData> GetEnergyItems()
        {
            var shopData = GetShop(3);
            // Only the first category's items are returned, and a shop without categories gives a
            // new empty list.
            return shopData.Categories.Count > 0 ? shopData.Categories[0].Items : new List<ShopItemData>();
        }

        public static List<ShopItemData> GetGoldItems()
        {
            var shopData = GetShop(4);
            return shopData.Categories.Count > 0 ? shopData.Categories[0].Items : new List<ShopItemData>();
        }

        public static List<ShopItemData> GetBossDamageItems()
        {
            var shopData = GetShop(6);
            return shopData.Categories.Count > 0 ? shopData.Categories[0].Items : new List<ShopItemData>();
        }

        public static List<ShopItemData> GetArmorForBuy(CharacterData character, int subtype)
        {
            var list = new List<ShopItemData>();

            var cLevel = character.Level.Value;

            var shopData = GetShop(1);
            foreach (var category in shopData.Categories)
            {
                foreach (var item in category.Items)
                {
                    // Keeps items of the requested subtype whose required level is at or below the
                    // character's level.
                    if (item.Item.SubType == subtype && item.Item.RequiredLevel.Value <= cLevel)
                    {
                        list.Add(item);
                    }
                }
            }
            // The sort by Sort is ascending and stable, so equal keys keep category order.
            list = list.OrderBy(e => e.Sort).ToList();
            return list;
        }
    }
}
