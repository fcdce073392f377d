using System.Collections.Generic;

namespace App.Controller.Items
{
    /// <summary>
    /// A reward (AppData.ParseAward): gold, crystals and items, each item's Count the amount.
    /// </summary>
    public class AwardData
    {
        public int Gold = 0;
        public int Donate = 0;
        public int Rating = 0;
        public List<ItemData> Items = new List<ItemData>();

        public ItemData GetFirstItem()
        {
            return Items.Count > 0 ? Items[0] : null;
        }
    }
}
