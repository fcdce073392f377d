/*
 * Describes one shop kept in AppData.ShopList: its display texts plus an ordered list of
 * categories, whose first entry several ShopController getters read.
 */
using System.Collections.Generic;

namespace App.Controller.Shop
{
    public class ShopData
    {
        public int Id;
        public List<ShopCategoryData> Categories = new List<ShopCategoryData>();
        public string Title = string.Empty;
        public string Description = string.Empty;
        public string Face = string.Empty;
    }
}
