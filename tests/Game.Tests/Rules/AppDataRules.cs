using System;
using System.Collections.Generic;
using System.Reflection;
using App.Controller.Achievement;
using App.Controller.Characters;
using App.Controller.Combat;
using App.Controller.Currency;
using App.Controller.Items;
using App.Controller.Laboratory;
using App.Controller.Quests;
using App.Controller.Shop;
using App.Controller.User;
using App.Data;
using App.Server;
using MiniJSON;

namespace Game.Tests.Rules
{
    /// <summary>
    /// For the rules of prices, items and triggers: AppData filled by its own parse methods from the
    /// server's JSON shapes (written with ' for "), and the requests that ServerRequest queues on its
    /// TurnRequest, read there instead of being sent. Each test puts back what it touched.
    /// </summary>
    public abstract class AppDataRules : IDisposable
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        protected AppDataRules()
        {
            ServerRequest.Init("rules", false);
            AppData.AchivList = new List<AchivData>();
            AppData.UpdateAllItemsData(Parse("{" + Item(10007) + "," + Item(12001) + "," + Item(12004) + "," + Item(13001) + "," + Item(14001) + "}"));
        }

        static string Item(int tid)
        {
            return string.Format("'{0}': {{'item_tid': {0}, 'title': '', 'info': '', 'face_link': '', 'value': '0', 'sell_price': 10, 'required_level': 1, 'type': 20, 'subtype': 0, 'grade': 1, 'class_link': '', 'stack': 1, 'mod_type': ''}}", tid);
        }

        protected static object Parse(string json)
        {
            return Json.Deserialize(json.Replace('\'', '"'));
        }

        protected static void SetUser(int gold, int donate)
        {
            AppData.UpdateUser(Parse("{'uid': '1', 'sid': 's', 'serverTime': 0, 'gold': " + gold + ", 'donate': " + donate + ", 'current_battleship': 1, 'last_free_staff': 0, 'finish_tutorial': 1, 'num_login_day': 1, 'is_daily_login_reward_available': 0}"));
        }

        /// <summary>
        /// The requests queued for the server, oldest first.
        /// </summary>
        protected static List<Request> Sent()
        {
            object turn = typeof(ServerRequest).GetField("_turn", Private).GetValue(ServerRequest.Instance);
            return (List<Request>)typeof(TurnRequest).GetField("_list", Private).GetValue(turn);
        }

        public void Dispose()
        {
            ServerRequest.NewSession();
            typeof(ServerRequest).GetField("_isInit", Private).SetValue(ServerRequest.Instance, false);
            AppData.TmplItems = new Dictionary<string, object>();
            AppData.AllItemList = new List<ItemData>();
            AppData.ItemList = new List<ItemData>();
            AppData.ShopList = new Dictionary<int, ShopData>();
            AppData.AcceleratePriceList = new List<AcceleratePriceData>();
            AppData.UserResearchList = new List<ResearchData>();
            AppData.QuestList = new List<QuestData>();
            AppData.Combat = new CombatData();
            AppData.EnemyTeam = new CharTeamData();
            AppData.User = new UserData();
        }
    }
}
