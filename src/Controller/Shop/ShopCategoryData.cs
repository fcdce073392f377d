/*
 * Describes one shop category: its display texts and the ShopItemData entries it offers, which
 * ShopController pairs into rows.
 */
using System.Collections.Generic;

namespace App.Controller.Shop
{
    public class ShopCategoryData
    {
        public int Id;
        public List<ShopItemData> Items = new List<ShopItemData>();
        public string Title = string.Empty;
        public string Description = string.Empty;
        public string Face = string.Empty;
    }
}
