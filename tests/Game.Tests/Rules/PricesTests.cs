/*
 * Tests prices against the player's gold and crystals through ShopController, CurrencyController
 * and ResearchController, using a shop of three lots parsed in the constructor. Parse, SetUser and
 * Sent come from the base class AppDataRules; the tests use them to set balances and read the
 * requests sent to the server. The speed-up test reads AppMessages' private message queue by
 * reflection to see the no-money message.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using App.Controller.Currency;
using App.Controller.Items;
using App.Controller.Laboratory;
using App.Controller.Shop;
using App.Data;
using App.View;
using App.View.Messages;
using Xunit;

namespace Game.Tests.Rules
{
    // Prices against the player's gold and crystals, through the shop and the laboratory.
    public class PricesTests : AppDataRules
    {
        public PricesTests()
        {
            // Lot 101 costs 100 of currency 1, lot 104 costs 10 of currency 2, and lot 301 is
            // free. The first test shows that currency 1 is gold and currency 2 is crystals.
            AppData.UpdateShopList(Parse("{'1': {'info': {'shop_tid': 1, 'title': '', 'description': '', 'face': ''}, 'categories': {'1': {'info': {'shop_category': 1, 'title': '', 'description': '', 'face': ''}, 'content': {"
                + "'101': {'lot_id': 101, 'count': 1, 'sort_num': 1, 'currency_id': 1, 'currency_value': 100, 'item_tid': 12001}, "
                + "'104': {'lot_id': 104, 'count': 1, 'sort_num': 2, 'currency_id': 2, 'currency_value': 10, 'item_tid': 12004}, "
                + "'301': {'lot_id': 301, 'count': 1, 'sort_num': 3, 'currency_id': 1, 'currency_value': 0, 'item_tid': 10007}}}}}}"));
        }

        static ShopItemData Lot(int index)
        {
            // Indexes 0, 1 and 2 are taken as lots 101, 104 and 301; the sent lot ids confirm this
            // for the first two.
            return ShopController.GetShop(1).Categories[0].Items[index];
        }

        [Fact]
        public void ALotIsBoughtOnlyWhileTheBalanceOfItsOwnCurrencyCoversThePrice()
        {
            SetUser(100, 10);

            ShopController.BuyItem(Lot(0), 1);
            ShopController.BuyItem(Lot(1), 1);
            Assert.Equal(0, AppData.User.Gold.Value);
            Assert.Equal(0, AppData.User.Donate.Value);
            Assert.Equal(1, ItemController.CountItems(12001));
            Assert.Equal(new object[] { 101, 104 }, Sent().Select(r => r.Data["lot_id"]));

            // 99 gold is one short of lot 101, so nothing changes and no request is added, however
            // many crystals there are.
            SetUser(99, 100);
            ShopController.BuyItem(Lot(0), 1);
            Assert.Equal(99, AppData.User.Gold.Value);
            Assert.Equal(1, ItemController.CountItems(12001));
            Assert.Equal(2, Sent().Count);
        }

        [Fact]
        public void TheCountOnSaleIsTheBalanceOfTheLotsCurrencyOverItsPrice()
        {
            SetUser(1000, 29);
            // 1000 / 100 = 10, and 29 / 10 rounds down to 2. The free lot gives int.MaxValue, so
            // there is no division by a zero price.
            Assert.Equal(10, CurrencyController.MaxCountBuy(Lot(0).Currency));
            Assert.Equal(2, CurrencyController.MaxCountBuy(Lot(1).Currency));
            Assert.Equal(int.MaxValue, CurrencyController.MaxCountBuy(Lot(2).Currency));
        }

        [Fact]
        public void ASpeedUpCostsTheShortestStepThatCoversTheTimeLeft()
        {
            AppData.UpdateAcceleratePriceList(Parse("{'60': 1, '600': 5, '3600': 20, '86400': 100}"));
            ResearchData research = new ResearchData { Id = 7 };
            research.CompleteTime = research.GetServerTime() + 601;
            // The private _turnMessages list is cleared first so that messages from earlier tests
            // are not counted.
            IList messages = (IList)typeof(AppMessages).GetField("_turnMessages", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Gui.Messages);
            messages.Clear();

            // 601 seconds fall in the hour's step: 20 crystals.
            SetUser(0, 19);
            ResearchController.AccelerateResearch(research);
            Assert.Empty(Sent());
            Assert.Equal(AppMessages.MessageType.NoMoney, ((MessageData)Assert.Single(messages)).Type);
            messages.Clear();

            SetUser(0, 20);
            ResearchController.AccelerateResearch(research);
            Assert.Equal(0, research.ResearchTimeLeft());
            Assert.Equal("instantCompleteResearch", Assert.Single(Sent()).Destination);

            // Past the longest step its price holds; a multiplier rounds up; no time left is free.
            Assert.Equal(100, CurrencyController.GetAcceleratePrice(90000));
            // 60 s costs 1, times 1.5 is 1.5, which rounds up to 2.
            Assert.Equal(2, CurrencyController.GetAcceleratePrice(60, 1.5f));
            Assert.Equal(0, CurrencyController.GetAcceleratePrice(0));
        }
    }
}
