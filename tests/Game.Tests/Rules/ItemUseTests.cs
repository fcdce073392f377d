using System.Collections.Generic;
using App.Controller.Combat;
using App.Controller.Currency;
using App.Controller.Items;
using App.Controller.Laboratory;
using App.Data;
using App.Server;
using Xunit;

namespace Game.Tests.Rules
{
    // Counting the bag's items and using them: the client takes them out at once; the server,
    // told of the use, decides its effect.
    public class ItemUseTests : AppDataRules
    {
        [Fact]
        public void ACombatItemLeavesTheBagAndIsSentOnlyWhenTheBagHoldsTheCount()
        {
            // Two stacks of repair kits in the bag, four in the fight.
            AppData.UpdateItemList(Parse("{'1': {'id': 1, 'item_tid': 13001, 'count': 1}, '2': {'id': 2, 'item_tid': 13001, 'count': 2}}"));
            AppData.UpdateCombatData(Parse("{'combat_id': 1, 'mission_id': 1, 'user_combat_item': {'13001': 4}}"));
            ItemData kit = AppData.GetItemByTid(13001);
            Assert.Equal(3, ItemController.CountItems(13001));

            CombatController.UseItem(kit, 2);
            Assert.Equal(1, ItemController.CountItems(13001));
            Request use = Assert.Single(Sent());
            Assert.Equal("useItem", use.Destination);
            Assert.Equal(13001, use.Data["item_tid"]);
            Assert.Equal(2, use.Data["count"]);

            // The fight still holds two, the bag one: nothing is used.
            CombatController.UseItem(kit, 2);
            Assert.Equal(1, ItemController.CountItems(13001));
            Assert.Single(Sent());
        }

        [Fact]
        public void AResearchTakesItsItemsOnlyWhenTheBagHoldsEveryOne()
        {
            AppData.UpdateItemList(Parse("{'1': {'id': 1, 'item_tid': 14001, 'count': 2}, '2': {'id': 2, 'item_tid': 13001, 'count': 1}}"));
            SetUser(150, 0);
            ResearchData research = new ResearchData { Id = 7, Currency = new CurrencyData(CurrencyType.Gold, 100) };
            research.NeedItems = new List<ItemData> { AppData.GetItemByTid(14001), AppData.GetItemByTid(13001) };
            research.NeedItems[0].Count.Value = 2;
            research.NeedItems[1].Count.Value = 2;

            ResearchController.StartResearch(research);
            Assert.Equal(150, AppData.User.Gold.Value);
            Assert.Equal(2, ItemController.CountItems(14001));
            Assert.Empty(Sent());

            AppData.UpdateItemList(Parse("{'1': {'id': 1, 'item_tid': 14001, 'count': 3}, '2': {'id': 2, 'item_tid': 13001, 'count': 2}}"));
            ResearchController.StartResearch(research);
            Assert.Equal(50, AppData.User.Gold.Value);
            Assert.Equal(1, ItemController.CountItems(14001));
            Assert.Equal(0, ItemController.CountItems(13001));
            // The research's own request spends them on the server: no useItem.
            Assert.Equal("startResearch", Assert.Single(Sent()).Destination);
        }
    }
}
