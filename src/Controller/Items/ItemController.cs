using System.Collections.Generic;
using UnityEngine;
using App.Controller.Characters;
using App.Controller.Laboratory;
using App.Core.EventManager;
using App.Data;
using App.Server;

namespace App.Controller.Items
{
    /// <summary>
    /// The player's items (AppData.ItemList): faces, counts and use, bought items, armor for
    /// dressing and the combat item slots (AppData.CombatItems: an item tid a slot, 0 for an empty
    /// one). Counts change here at once; the server's items reply then replaces the list.
    /// </summary>
    public static class ItemController
    {
        private static bool _isChangeCombatItems = false;

        public static GameObject GetFace(ItemData item, float scale = 1f)
        {
            return ItemFace.GetSprite(item, scale);
        }

        /// <summary>
        /// face is "item:NAME" (a friend's gift), "research:NAME" or a plain item sprite name.
        /// </summary>
        public static GameObject GetUnivercalFace(string face, float scale)
        {
            string[] parts = face.Split(':');
            if (parts.Length > 1 && parts[0] == "research")
            {
                return ResearchFace.GetFace(parts[1], scale);
            }

            return ItemFace.GetSprite(parts[parts.Length - 1], scale);
        }

        /// <summary>
        /// The player's own stack of the item, else its template (a piece worn but none left in
        /// the bag, with Count 0); null for an unknown tid.
        /// </summary>
        public static ItemData GetItemByTid(int tid)
        {
            foreach (ItemData item in AppData.ItemList)
            {
                if (item.Tid == tid)
                {
                    return item;
                }
            }

            return AppData.GetItemByTid(tid);
        }

        public static ItemData CreateItemByTid(int tid)
        {
            return AppData.GetItemByTid(tid);
        }

        public static int CountItems(int tid)
        {
            int count = 0;
            foreach (ItemData item in AppData.ItemList)
            {
                if (item.Tid == tid)
                {
                    count += item.Count.Value;
                }
            }

            return count;
        }

        public static bool CanUse(ItemData item, int count)
        {
            return item != null && CountItems(item.Tid) >= count;
        }

        /// <summary>
        /// Each needed item carries the amount needed in its Count.
        /// </summary>
        public static bool CanUseItems(List<ItemData> items)
        {
            foreach (ItemData item in items)
            {
                if (!CanUse(item, item.Count.Value))
                {
                    return false;
                }
            }

            return true;
        }

        public static void UseItem(ItemData item, int count)
        {
            TakeItems(item.Tid, count);
            ServerRequest.UseItem(item.Tid, count);
        }

        /// <summary>
        /// Only takes the items out of the bag: the caller's own request (an upgrade, a research)
        /// spends them on the server.
        /// </summary>
        public static void UseItems(List<ItemData> items)
        {
            foreach (ItemData item in items)
            {
                TakeItems(item.Tid, item.Count.Value);
            }
        }

        private static void TakeItems(int tid, int count)
        {
            foreach (ItemData item in AppData.ItemList)
            {
                if (item.Tid == tid && count > 0)
                {
                    int take = Mathf.Min(item.Count.Value, count);
                    item.Count.Value -= take;
                    count -= take;
                }
            }
        }

        /// <summary>
        /// count more of the shop lot's item go into the bag; the shop's request buys them on the
        /// server. A cancelled install puts its pieces back the same way.
        /// </summary>
        public static void AddBuyItem(ItemData item, int count)
        {
            foreach (ItemData own in AppData.ItemList)
            {
                if (own.Tid == item.Tid)
                {
                    own.Count.Value += count;
                    return;
                }
            }

            ItemData bought = item.Clone();
            bought.Count.Value = count;
            AppData.ItemList.Add(bought);
        }

        /// <summary>
        /// The armor of this slot subtype in the bag, whatever level it needs.
        /// </summary>
        public static List<ItemData> GetArmorForDress(CharacterData character, int subtype)
        {
            List<ItemData> list = new List<ItemData>();
            foreach (ItemData item in AppData.ItemList)
            {
                if (item.IsArmor() && item.SubType == subtype && item.Count.Value > 0)
                {
                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// The pieces left to dress: the count in the bag less those the character has just put on
        /// (slots that differ from ArmorBackUp), which leave the bag only once installed.
        /// </summary>
        public static int GetCountArmor(CharacterData character, ItemData item)
        {
            int count = CountItems(item.Tid);
            for (int i = 0; i < character.Armor.Count; i++)
            {
                ItemData before = i < character.ArmorBackUp.Count ? character.ArmorBackUp[i] : null;
                if (character.Armor[i] != null && character.Armor[i].Tid == item.Tid && (before == null || before.Tid != item.Tid))
                {
                    count--;
                }
            }

            return count;
        }

        /// <summary>
        /// The combat items in the bag that may go into slot number: not those in another slot.
        /// </summary>
        public static List<ItemData> GetCombatItems(int number)
        {
            List<ItemData> list = new List<ItemData>();
            foreach (ItemData item in AppData.ItemList)
            {
                int slot = AppData.CombatItems.IndexOf(item.Tid);
                if (item.IsCombat() && item.Count.Value > 0 && (slot < 0 || slot == number))
                {
                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// The player's stack of the item in slot number; null for an empty slot or none left.
        /// </summary>
        public static ItemData GetCombatItemByNum(int number)
        {
            foreach (ItemData item in AppData.ItemList)
            {
                if (item.Tid == AppData.CombatItems[number] && item.Count.Value > 0)
                {
                    return item;
                }
            }

            return null;
        }

        public static void SelectCombatItem(int number, ItemData item)
        {
            AppData.CombatItems[number] = item.Tid;
            _isChangeCombatItems = true;
            AppEvents.Dispatch(AppEventType.SelectCombatItem);
        }

        /// <summary>
        /// Sends the slots as slot_1..slot_5 once they were changed since the last save.
        /// </summary>
        public static void SaveSelectCombatItem()
        {
            if (!_isChangeCombatItems)
            {
                return;
            }

            _isChangeCombatItems = false;

            Dictionary<string, int> slots = new Dictionary<string, int>();
            for (int i = 0; i < AppData.CombatItems.Count; i++)
            {
                slots.Add("slot_" + (i + 1), AppData.CombatItems[i]);
            }

            ServerRequest.SaveCombatItems(slots);
        }
    }
}
