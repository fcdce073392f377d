// Stand-in for the game's server: the game content, each device's player state in memory and the
// plain effect of every player action. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using App.Server;

namespace GameServer
{
    public class Game
    {
        /// <summary>
        /// One device's account. State holds the reply sections by their reply key (user,
        /// character_list, items, quests, user_research, ...).
        /// </summary>
        class Player
        {
            public string Uid;
            public JsonObject State;
            public JsonObject Combat;
            public JsonObject Status;
            public JsonObject Boss;
            public int LastGold;
            public int NextId = 100;
            public DateTime LoginDay = DateTime.UtcNow.Date;
        }

        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        readonly JsonObject _content;
        readonly JsonObject _templates;
        readonly Dictionary<string, Player> _players = new Dictionary<string, Player>();
        readonly Random _random = new Random();
        int _nextUid = 1001;

        public Game(string content)
        {
            _content = JsonNode.Parse(content).AsObject();
            _templates = _content["templates"].AsObject();
        }

        /// <summary>
        /// The templates reply envelope, signed with key "0" as the client checks it.
        /// </summary>
        public string Templates()
        {
            return Envelope(_templates, "0");
        }

        /// <summary>
        /// Runs the action named by the form's "method" for the device named by "udid" and
        /// answers with the signed envelope; "clientError" (the client's error report) only logs.
        /// </summary>
        public string Act(JsonObject form)
        {
            string method = Str(form["method"]);
            if (method == "clientError")
            {
                Console.WriteLine("GameServer: client error " + form.ToJsonString(Options));
                return "ok";
            }
            string udid = Str(form["udid"]);
            Player p;
            if (!_players.TryGetValue(udid, out p))
            {
                p = NewPlayer((_nextUid++).ToString());
                _players[udid] = p;
            }
            JsonObject reply = Run(p, method, form);
            return Envelope(reply, p.Uid);
        }

        static string Envelope(JsonObject reply, string uid)
        {
            string content = reply.ToJsonString(Options);
            JsonObject envelope = new JsonObject();
            envelope["response"] = content;
            envelope["sig"] = Protector.GetSignature(content, uid);
            envelope["uid"] = uid;
            return envelope.ToJsonString(Options);
        }

        JsonObject Run(Player p, string method, JsonObject f)
        {
            JsonObject user = Sect(p, "user");
            switch (method)
            {
                case "login":
                    // A login on a new day is the next day of the daily rewards.
                    if (p.LoginDay != DateTime.UtcNow.Date)
                    {
                        p.LoginDay = DateTime.UtcNow.Date;
                        user["num_login_day"] = Int(user["num_login_day"]) % Tmpl("daily_login_reward_list").Count + 1;
                        user["is_daily_login_reward_available"] = 1;
                    }
                    return Reply(p, "user", "message");
                case "firstLoad":
                {
                    Researches(p);
                    JsonObject reply = Reply(p, "user", "character_list", "items", "quests", "user_research", "user_animation", "user_letter", "user_staff", "user_combat_item", "user_achievement_list", "user_sp_list", "friend_list", "user_pvp_arena_info", "boss_combat_request", "message");
                    Tournament(p, reply);
                    if (p.Combat != null)
                    {
                        reply["combat_list_obj"] = p.Combat.DeepClone();
                        reply["combat_status_obj"] = p.Status == null ? new JsonObject() : p.Status.DeepClone();
                    }
                    foreach (KeyValuePair<string, JsonNode> raid in BossReply(p, false))
                    {
                        reply[raid.Key] = raid.Value?.DeepClone();
                    }
                    return reply;
                }
                case "restartGame":
                {
                    Player fresh = NewPlayer(p.Uid);
                    p.State = fresh.State;
                    p.NextId = fresh.NextId;
                    p.Combat = p.Status = p.Boss = null;
                    return new JsonObject();
                }
                case "completeTutorial":
                    user["finish_tutorial"] = 1;
                    foreach (KeyValuePair<string, JsonNode> quest in Sect(p, "quests").ToList())
                    {
                        if (Int(quest.Value["tutorial"]) == 1)
                        {
                            Sect(p, "quests").Remove(quest.Key);
                        }
                    }
                    return Reply(p, "user", "quests");
                case "checkLastMessage":
                    foreach (KeyValuePair<string, JsonNode> message in Sect(p, "message").ToList())
                    {
                        if (Int(message.Value["id"]) <= Int(f["last_message_id"]))
                        {
                            Sect(p, "message").Remove(message.Key);
                        }
                    }
                    return new JsonObject();
                case "buyItem":
                {
                    JsonObject lot = Lot(Int(f["lot_id"]));
                    int count = Int(f["count"]);
                    if (lot != null && Pay(p, Int(lot["currency_id"]), Int(lot["currency_value"]) * count))
                    {
                        AddItem(p, Int(lot["item_tid"]), Int(lot["count"]) * count);
                    }
                    return Reply(p, "user", "items");
                }
                case "useItem":
                    AddItem(p, Int(f["item_tid"]), -Int(f["count"]));
                    return Reply(p, "items", "character_list");
                case "addItem":
                    AddItem(p, Int(f["tid"]), 1);
                    return Reply(p, "items");
                case "bankPurchase":
                {
                    // Gold is bought with crystals in the game; crystals only through the store.
                    string category;
                    JsonNode offer = Offer(null, Int(f["value"]), out category);
                    if (category == "gold" && Pay(p, 2, Int(offer["price"])))
                    {
                        user["gold"] = Int(user["gold"]) + Int(offer["count"]);
                    }
                    return Reply(p, "user");
                }
                case "storePurchase":
                    return StorePurchase(p, f);
                case "spPurchase":
                    Special(p, Int(f["id"]));
                    return Reply(p, "user_sp_list", "user", "items");
                case "claimDailyLoginReward":
                    if (Int(user["is_daily_login_reward_available"]) == 1)
                    {
                        foreach (JsonNode day in Tmpl("daily_login_reward_list").Select(e => e.Value))
                        {
                            if (Int(day["num"]) == Int(user["num_login_day"]))
                            {
                                Award(p, day["reward"]);
                            }
                        }
                        user["is_daily_login_reward_available"] = 0;
                    }
                    return Reply(p, "user", "items");
                case "doubleGoldForWatchingVideo":
                    user["gold"] = Int(user["gold"]) + p.LastGold;
                    p.LastGold = 0;
                    return Reply(p, "user");
                case "setCurrentCharacterArray":
                    user["current_character_array"] = Team(f["current_character_array"]);
                    return new JsonObject();
                case "createNewCharacter":
                    return NewCard(p, Int(f["character_tid"]));
                case "buyNewCharacter":
                    return BuyCard(p, Int(f["character_tid"]), Str(f["currency"]));
                case "fuseCharacter":
                {
                    JsonObject ch = Char(p, f);
                    if (ch != null && Int(ch["card_count"]) > 1 && Int(ch["rank"]) < 5)
                    {
                        ch["card_count"] = Int(ch["card_count"]) - 1;
                        ch["rank"] = Int(ch["rank"]) + 1;
                    }
                    return Reply(p, "character_list");
                }
                case "learnCharacterSkill":
                {
                    JsonObject ch = Char(p, f);
                    if (ch != null && Int(ch["skill_points"]) > 0)
                    {
                        ch["skill_points"] = Int(ch["skill_points"]) - 1;
                        ch["open_skill"][Str(f["skill_tid"])] = Int(f["skill_level"]);
                    }
                    return Reply(p, "character_list");
                }
                case "nullCharacterSkillPoints":
                {
                    JsonObject ch = Char(p, f);
                    if (ch != null)
                    {
                        ch["skill_points"] = Int(ch["level"]) - 1;
                        ch["open_skill"] = FirstSkill(Int(ch["character_tid"]));
                    }
                    return Reply(p, "character_list");
                }
                case "rechargeCharacter":
                {
                    JsonObject ch = Char(p, f);
                    if (ch != null)
                    {
                        ch["combat_energy"] = Int(ch["energy"]);
                        ch["last_update_energy"] = Now();
                    }
                    return Reply(p, "character_list", "user");
                }
                case "updateCharacterArmor":
                case "updateCharacterStats":
                    return Reply(p, "character_list");
                case "installCharacterArmor":
                {
                    JsonObject ch = Char(p, f);
                    JsonObject armor = f["armor_obj"] as JsonObject;
                    if (ch != null && armor != null)
                    {
                        JsonObject cancel = new JsonObject();
                        int time = 0;
                        foreach (KeyValuePair<string, JsonNode> slot in armor)
                        {
                            int tid = Int(slot.Value);
                            AddItem(p, tid, -1);
                            ch["armor"][slot.Key] = tid;
                            cancel[slot.Key] = tid;
                            int level = Int(Tmpl("item_template_list")[tid.ToString()]?["required_level"]);
                            time += level * level * 100;
                        }
                        ch["cancel_item_list"] = cancel;
                        ch["estimated_installation_time"] = Now() + time;
                    }
                    return Reply(p, "character_list", "items");
                }
                case "instantInstallCharacterArmor":
                {
                    JsonObject ch = Char(p, f);
                    if (ch != null && Pay(p, 2, Accelerate(Int(ch["estimated_installation_time"]) - Now())))
                    {
                        ch["estimated_installation_time"] = Now();
                        ch.Remove("cancel_item_list");
                    }
                    return Reply(p, "character_list", "user");
                }
                case "cancelInstallCharacterArmor":
                {
                    JsonObject ch = Char(p, f);
                    JsonObject cancel = ch == null ? null : ch["cancel_item_list"] as JsonObject;
                    if (cancel != null)
                    {
                        foreach (KeyValuePair<string, JsonNode> slot in cancel)
                        {
                            AddItem(p, Int(slot.Value), 1);
                            ch["armor"][slot.Key] = 0;
                        }
                        ch.Remove("cancel_item_list");
                        ch["estimated_installation_time"] = Now();
                    }
                    return Reply(p, "character_list", "items");
                }
                case "upgradeBattleship":
                {
                    JsonNode ship = Tmpl("battleship_list").Select(e => e.Value).FirstOrDefault(e => Int(e["id"]) == Int(f["value"]));
                    if (ship != null && HasItems(p, ship["items"]) && (Int(ship["donate_price"]) > 0 ? Pay(p, 2, Int(ship["donate_price"])) : Pay(p, 1, Int(ship["gold_price"]))))
                    {
                        UseItems(p, ship["items"]);
                        user["current_battleship"] = Int(ship["id"]);
                    }
                    return Reply(p, "user", "items");
                }
                case "checkCompleteQuest":
                    CompleteQuest(p, Int(f["quest_tid"]));
                    return Reply(p, "user", "quests", "items");
                case "updateQuestShow":
                {
                    JsonObject quest = Sect(p, "quests")[Str(f["quest_tid"])] as JsonObject;
                    JsonNode task = quest == null || quest["tasks"] == null ? null : quest["tasks"].AsObject().Select(e => e.Value).FirstOrDefault();
                    if (task != null)
                    {
                        task["show"] = 1;
                    }
                    return new JsonObject();
                }
                case "updateUserTask":
                    foreach (JsonNode quest in Sect(p, "quests").Select(e => e.Value))
                    {
                        foreach (JsonNode task in (quest["tasks"] as JsonObject ?? new JsonObject()).Select(e => e.Value))
                        {
                            if (Str(task["type"]) != "friends" && Str(task["type"]) != "presents" && Matches(task, f) && Int(task["cur_value"]) < Int(task["need_value"]))
                            {
                                task["cur_value"] = Math.Min(Int(task["need_value"]), Int(task["cur_value"]) + Int(f["value"]));
                            }
                        }
                    }
                    return new JsonObject();
                case "updateUserAchievement":
                    foreach (JsonNode achievement in Tmpl("achievement_template_list").Select(e => e.Value))
                    {
                        JsonNode mine = Sect(p, "user_achievement_list")[Str(achievement["atid"])];
                        if (mine != null && Matches(achievement, f))
                        {
                            mine["cur_count"] = Math.Min(Int(achievement["need_count"]), Int(mine["cur_count"]) + Int(f["value"]));
                        }
                    }
                    return Reply(p, "user_achievement_list");
                case "startNPCCombat":
                case "startBossSupportCombat":
                    return StartMission(p, f);
                case "startCombat":
                    p.Combat = new JsonObject { ["combat_id"] = p.NextId++, ["mission_id"] = Int(f["point_id"]) };
                    return new JsonObject { ["combat_list_obj"] = p.Combat.DeepClone() };
                case "finishNPCCombat":
                    return FinishMission(p, f);
                case "saveHealthCharge":
                    p.Status = Status(p, f);
                    return new JsonObject();
                case "startPVPCombat":
                    return StartPvp(p, f);
                case "finishPVPCombat":
                    return FinishPvp(p, f);
                case "refreshUserTournament":
                    return Tournament(p, Reply(p, "user_pvp_arena_info"));
                case "startBossCombat":
                case "joinBossCombat":
                case "returnBossCombat":
                    if (p.Boss == null || (method != "returnBossCombat" && Int(p.Boss["mission_id"]) != Int(f["mission_id"])))
                    {
                        StartBoss(p, Int(f["mission_id"]));
                    }
                    if (method == "joinBossCombat")
                    {
                        // A joined invite is answered: it leaves the list as a rejected one does.
                        JsonObject joined = BossReply(p, true);
                        joined["boss_combat_request"] = Run(p, "rejectBossCombatRequest", f)["boss_combat_request"].DeepClone();
                        return joined;
                    }
                    return BossReply(p, true);
                case "refreshBossCombat":
                    return BossReply(p, false, Int(f["last_chat_message_id"]));
                case "addStrike":
                {
                    int damage = 0;
                    foreach (KeyValuePair<string, JsonNode> hit in f["damage_array"] as JsonObject ?? new JsonObject())
                    {
                        damage += Int(hit.Value);
                    }
                    HitBoss(p, damage);
                    user["last_boss_combat_strike"] = Now();
                    return BossReply(p, false);
                }
                case "useItemBossCombat":
                {
                    int tid = Int(f["item_tid"]);
                    if (Count(p, tid) > 0)
                    {
                        AddItem(p, tid, -1);
                        HitBoss(p, (int)float.Parse(Str(Tmpl("item_template_list")[tid.ToString()]["value"]), System.Globalization.CultureInfo.InvariantCulture));
                    }
                    JsonObject reply = BossReply(p, false);
                    reply["items"] = Sect(p, "items").DeepClone();
                    return reply;
                }
                case "completeBossCombat":
                    return CompleteBoss(p);
                case "addMessage":
                    if (p.Boss != null)
                    {
                        JsonObject chat = p.Boss["chat"].AsObject();
                        int id = chat.Count + 1;
                        chat[id.ToString()] = new JsonObject { ["id"] = id, ["type"] = 1, ["date"] = Now(), ["name"] = "Commander", ["message"] = Str(f["message"]) };
                    }
                    return BossReply(p, false, Int(f["last_chat_message_id"]));
                case "updateUserCombatItem":
                    foreach (KeyValuePair<string, JsonNode> slot in f["user_combat_item"] as JsonObject ?? new JsonObject())
                    {
                        Sect(p, "user_combat_item")[slot.Key] = Int(slot.Value);
                    }
                    return new JsonObject();
                case "rejectBossCombatRequest":
                    foreach (KeyValuePair<string, JsonNode> request in Sect(p, "boss_combat_request").ToList())
                    {
                        // A rejection sends the invite's id as "combat_id"; a join sends the raid's combat id.
                        if (Int(request.Value[Str(f["method"]) == "joinBossCombat" ? "combat_id" : "id"]) == Int(f["combat_id"]))
                        {
                            Sect(p, "boss_combat_request").Remove(request.Key);
                        }
                    }
                    return Reply(p, "boss_combat_request");
                case "loadFriendList":
                    return Reply(p, "friend_list");
                case "acceptLetter":
                case "cancelLetter":
                {
                    JsonNode letter = Sect(p, "user_letter")[Str(f["letter_id"])];
                    if (letter != null)
                    {
                        // A gift letter's action names the item it brings.
                        if (method == "acceptLetter" && Str(letter["type"]) == "gift")
                        {
                            AddItem(p, int.Parse(Str(letter["action"])), 1);
                        }
                        Sect(p, "user_letter").Remove(Str(f["letter_id"]));
                    }
                    return Reply(p, "user_letter", "items", "user");
                }
                case "addFreeStaff":
                {
                    int id = p.NextId++;
                    Sect(p, "user_staff")[id.ToString()] = new JsonObject { ["id"] = id, ["sub_type"] = Int(f["sub_type"]), ["friend_uid"] = "", ["friend_name"] = "Engineer", ["friend_photo"] = "", ["type"] = Str(f["type"]) };
                    user["last_free_staff"] = Now();
                    return Reply(p, "user_staff", "user");
                }
                case "upgradeLaboratory":
                {
                    JsonNode lab = Tmpl("laboratory_template_list").Select(e => e.Value).FirstOrDefault(e => Int(e["lab_id"]) == Int(f["value"]));
                    if (lab != null && HasItems(p, lab["req_item"]))
                    {
                        UseItems(p, lab["req_item"]);
                        user["current_laboratory_id"] = Int(lab["lab_id"]);
                    }
                    return Reply(p, "user", "items");
                }
                case "startResearch":
                {
                    JsonNode research = Research(Int(f["research_id"]));
                    if (research != null && HasItems(p, research["req_item"]) && (Int(research["donate_price"]) > 0 ? Pay(p, 2, Int(research["donate_price"])) : Pay(p, 1, Int(research["gold_price"]))))
                    {
                        UseItems(p, research["req_item"]);
                        int id = p.NextId++;
                        Sect(p, "user_research")[id.ToString()] = new JsonObject { ["research_id"] = Int(research["research_id"]), ["id"] = id, ["estimated_complete_time"] = Now() + Int(research["duration"]), ["server_time"] = Now(), ["finish"] = 0 };
                    }
                    return Reply(p, "user_research", "user", "items");
                }
                case "instantCompleteResearch":
                {
                    JsonNode mine = Sect(p, "user_research").Select(e => e.Value).FirstOrDefault(e => Int(e["research_id"]) == Int(f["research_id"]) && Int(e["finish"]) == 0);
                    if (mine != null && Pay(p, 2, Accelerate(Int(mine["estimated_complete_time"]) - Now())))
                    {
                        mine["estimated_complete_time"] = Now();
                    }
                    return Researches(p);
                }
                case "emptyRequest":
                    return Researches(p);
                case "checkShowedResearch":
                    foreach (KeyValuePair<string, JsonNode> shown in Sect(p, "user_animation").ToList())
                    {
                        if (Int(shown.Value["letter_id"]) == Int(f["letter_id"]))
                        {
                            Sect(p, "user_animation").Remove(shown.Key);
                        }
                    }
                    return Reply(p, "user_animation");
            }
            return new JsonObject();
        }

        // ---- the player ----

        Player NewPlayer(string uid)
        {
            Player p = new Player();
            p.Uid = uid;
            JsonObject start = _content["player"].AsObject();
            p.State = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> section in start)
            {
                p.State[section.Key] = section.Value.DeepClone();
            }
            JsonObject user = p.State["user"].AsObject();
            user["uid"] = uid;
            user["sid"] = "sid" + uid;
            JsonObject team = new JsonObject();
            JsonObject characters = new JsonObject();
            foreach (JsonNode tid in start["characters"].AsArray())
            {
                JsonObject ch = Character(p, Int(tid), 1, 1);
                characters[Str(ch["id"])] = ch;
                if (team.Count < 3)
                {
                    team[team.Count.ToString()] = Int(ch["id"]);
                }
            }
            user["current_character_array"] = team;
            p.State["character_list"] = characters;
            p.State.Remove("characters");
            JsonObject items = p.State["items"].AsObject();
            p.State["items"] = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> item in items)
            {
                AddItem(p, int.Parse(item.Key), Int(item.Value));
            }
            JsonObject quests = new JsonObject();
            foreach (JsonNode id in start["quests"].AsArray())
            {
                quests[Str(id)] = _content["quests"][Str(id)].DeepClone();
            }
            p.State["quests"] = quests;
            JsonObject achievements = new JsonObject();
            foreach (JsonNode achievement in Tmpl("achievement_template_list").Select(e => e.Value))
            {
                achievements[Str(achievement["atid"])] = new JsonObject { ["atid"] = Int(achievement["atid"]), ["cur_count"] = 0 };
            }
            p.State["user_achievement_list"] = achievements;
            foreach (JsonNode offer in Sect(p, "user_sp_list").Select(e => e.Value))
            {
                offer["expires_date"] = Now() + Int(offer["expires_date"]);
            }
            return p;
        }

        static JsonObject Sect(Player p, string key)
        {
            return p.State[key].AsObject();
        }

        /// <summary>
        /// Copies the named sections, with the times brought up to now: the server time and each
        /// robot's energy as it stands (energy comes back one point every 96 seconds).
        /// </summary>
        JsonObject Reply(Player p, params string[] keys)
        {
            long now = Now();
            Sect(p, "user")["serverTime"] = now;
            Sect(p, "user_pvp_arena_info")["server_time"] = now;
            foreach (JsonNode ch in Sect(p, "character_list").Select(e => e.Value))
            {
                int gained = (int)(now - Int(ch["last_update_energy"])) / 96;
                if (gained > 0)
                {
                    ch["combat_energy"] = Math.Min(Int(ch["energy"]), Int(ch["combat_energy"]) + gained);
                    ch["last_update_energy"] = Int(ch["last_update_energy"]) + gained * 96;
                }
                ch["server_time"] = now;
            }
            foreach (string section in new[] { "user_research", "user_sp_list", "boss_combat_request" })
            {
                foreach (JsonNode entry in Sect(p, section).Select(e => e.Value))
                {
                    entry["server_time"] = now;
                }
            }
            JsonObject reply = new JsonObject();
            foreach (string key in keys)
            {
                reply[key] = p.State[key].DeepClone();
            }
            return reply;
        }

        // ---- items and money ----

        bool Pay(Player p, int currency, int price)
        {
            string key = currency == 2 ? "donate" : "gold";
            JsonObject user = Sect(p, "user");
            if (Int(user[key]) < price)
            {
                return false;
            }
            user[key] = Int(user[key]) - price;
            return true;
        }

        void AddItem(Player p, int tid, int count)
        {
            JsonObject user = Sect(p, "user");
            if (tid == 11001 || tid == 11002)
            {
                string key = tid == 11001 ? "gold" : "donate";
                user[key] = Int(user[key]) + count;
                return;
            }
            JsonObject items = Sect(p, "items");
            JsonNode item = items.Select(e => e.Value).FirstOrDefault(e => Int(e["item_tid"]) == tid);
            if (item == null)
            {
                int id = p.NextId++;
                item = new JsonObject { ["id"] = id, ["item_tid"] = tid, ["count"] = 0 };
                items[id.ToString()] = item;
            }
            item["count"] = Int(item["count"]) + count;
            if (Int(item["count"]) <= 0)
            {
                items.Remove(Str(item["id"]));
            }
        }

        static int Count(Player p, int tid)
        {
            return Sect(p, "items").Select(e => e.Value).Where(e => Int(e["item_tid"]) == tid).Sum(e => Int(e["count"]));
        }

        /// <summary>
        /// The items of the player's combat slots that the bag holds, as {tid: count}, for a fight:
        /// at most the item's stack of each, as the team selection's slot shows.
        /// </summary>
        JsonObject CombatItems(Player p)
        {
            JsonObject items = new JsonObject();
            foreach (JsonNode slot in Sect(p, "user_combat_item").Select(e => e.Value))
            {
                if (Count(p, Int(slot)) > 0)
                {
                    items[Str(slot)] = Math.Min(Count(p, Int(slot)), Int(Tmpl("item_template_list")[Str(slot)]["stack"]));
                }
            }
            return items;
        }

        static bool HasItems(Player p, JsonNode need)
        {
            return (need as JsonObject ?? new JsonObject()).All(e => Count(p, int.Parse(e.Key)) >= Int(e.Value));
        }

        void UseItems(Player p, JsonNode need)
        {
            foreach (KeyValuePair<string, JsonNode> item in need as JsonObject ?? new JsonObject())
            {
                AddItem(p, int.Parse(item.Key), -Int(item.Value));
            }
        }

        /// <summary>
        /// Award {gold, donate, items{tid:count}}; counts may be numbers or strings.
        /// </summary>
        void Award(Player p, JsonNode award)
        {
            if (award == null)
            {
                return;
            }
            AddItem(p, 11001, Int(award["gold"]));
            AddItem(p, 11002, Int(award["donate"]));
            foreach (KeyValuePair<string, JsonNode> item in award["items"] as JsonObject ?? new JsonObject())
            {
                AddItem(p, int.Parse(item.Key), Int(item.Value));
            }
        }

        /// <summary>
        /// The crystal price of the remaining seconds: the price of the shortest step of
        /// instant_complete_price_template_list that covers them.
        /// </summary>
        int Accelerate(long seconds)
        {
            if (seconds <= 0)
            {
                return 0;
            }
            KeyValuePair<string, JsonNode>[] steps = Tmpl("instant_complete_price_template_list").OrderBy(e => int.Parse(e.Key)).ToArray();
            foreach (KeyValuePair<string, JsonNode> step in steps)
            {
                if (seconds <= int.Parse(step.Key))
                {
                    return Int(step.Value);
                }
            }
            return Int(steps[steps.Length - 1].Value);
        }

        JsonObject Lot(int lotId)
        {
            foreach (JsonNode shop in Tmpl("shop_list").Select(e => e.Value))
            {
                foreach (JsonNode category in shop["categories"].AsObject().Select(e => e.Value))
                {
                    foreach (JsonNode lot in category["content"].AsObject().Select(e => e.Value))
                    {
                        if (Int(lot["lot_id"]) == lotId)
                        {
                            return lot.AsObject();
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A bank offer (currency) by its id or by a store product id, with its category.
        /// </summary>
        JsonNode Offer(string product, int id, out string category)
        {
            foreach (KeyValuePair<string, JsonNode> group in Tmpl("currency"))
            {
                category = group.Key;
                foreach (JsonNode offer in group.Value.AsObject().Select(e => e.Value))
                {
                    if (product == null ? Int(offer["id"]) == id : product.Length > 0 && (Str(offer["sku"]) == product || Str(offer["googleplay_product_id"]) == product || Str(offer["appstore_product_id"]) == product))
                    {
                        return offer;
                    }
                }
            }
            category = null;
            return null;
        }

        /// <summary>
        /// A store receipt is the store's JSON with the bought "productId" (the billing stand-ins
        /// never produce one; only a test's own call does). Crystals, gold or energy are added,
        /// or the special offer linked to that bank offer is granted.
        /// </summary>
        JsonObject StorePurchase(Player p, JsonObject f)
        {
            JsonObject receipt = null;
            try
            {
                receipt = JsonNode.Parse(Str(f["data"])) as JsonObject;
            }
            catch (JsonException)
            {
            }
            string category = null;
            JsonNode offer = receipt == null ? null : Offer(Str(receipt["productId"]), 0, out category);
            if (offer != null)
            {
                JsonNode special = Sect(p, "user_sp_list").Select(e => e.Value).FirstOrDefault(e => Int(e["link_id"]) == Int(offer["id"]) && Int(e["finish"]) == 0);
                if (special != null)
                {
                    Special(p, Int(special["sp_id"]));
                }
                else if (category == "energy")
                {
                    AddItem(p, 10007, Int(offer["count"]));
                }
                else
                {
                    AddItem(p, category == "gold" ? 11001 : 11002, Int(offer["count"]));
                }
            }
            return Reply(p, "user", "items", "user_sp_list");
        }

        void Special(Player p, int id)
        {
            JsonNode offer = Sect(p, "user_sp_list").Select(e => e.Value).FirstOrDefault(e => Int(e["sp_id"]) == id);
            if (offer != null && Int(offer["finish"]) == 0)
            {
                Award(p, offer["reward"]);
                offer["finish"] = 1;
            }
        }

        // ---- robots ----

        /// <summary>
        /// A robot of the template at a level: stats grow by a fifth of the template's per
        /// level, and a level needs 100 experience more than the one before.
        /// </summary>
        JsonObject Character(Player p, int tid, int level, int rank)
        {
            JsonNode t = Tmpl("character_template_list")[tid.ToString()];
            long now = Now();
            JsonObject ch = new JsonObject
            {
                ["id"] = p.NextId++, ["character_tid"] = tid, ["uid"] = p.Uid, ["level"] = level, ["exp"] = 50 * level * (level - 1),
                ["start_prev_level_exp"] = 50 * (level - 1) * (level - 2), ["start_level_exp"] = 50 * level * (level - 1), ["end_level_exp"] = 50 * level * (level + 1),
                ["skill_points"] = level - 1, ["rank"] = rank, ["card_count"] = 1,
                ["combat_energy"] = 100, ["energy"] = 100, ["last_update_energy"] = now, ["server_time"] = now
            };
            foreach (string stat in new[] { "stamina", "defense", "attack" })
            {
                ch[stat] = Int(t[stat]) + Int(t[stat]) * (level - 1) / 5;
            }
            ch["armor"] = new JsonObject { ["slot_1"] = 0, ["slot_2"] = 0, ["slot_3"] = 0, ["slot_4"] = 0, ["slot_5"] = 0 };
            ch["open_skill"] = FirstSkill(tid);
            return ch;
        }

        /// <summary>
        /// A robot starts with its first skill learned.
        /// </summary>
        JsonObject FirstSkill(int tid)
        {
            JsonObject open = new JsonObject();
            JsonObject groups = Tmpl("character_skill_template")[tid.ToString()] as JsonObject;
            JsonNode first = groups == null ? null : groups.First().Value.AsObject().First().Value;
            if (first != null)
            {
                open[Str(first["tid"])] = 1;
            }
            return open;
        }

        static JsonObject Char(Player p, JsonObject f)
        {
            return Sect(p, "character_list")[Str(f["character_guid"])] as JsonObject;
        }

        /// <summary>
        /// A second card of a robot the player has goes to its card count (for fusing).
        /// </summary>
        JsonObject AddCard(Player p, int tid)
        {
            JsonObject characters = Sect(p, "character_list");
            JsonObject ch = characters.Select(e => e.Value).FirstOrDefault(e => Int(e["character_tid"]) == tid) as JsonObject;
            if (ch != null)
            {
                ch["card_count"] = Int(ch["card_count"]) + 1;
            }
            else
            {
                ch = Character(p, tid, 1, 1);
                characters[Str(ch["id"])] = ch;
            }
            return ch;
        }

        JsonObject NewCard(Player p, int tid)
        {
            if (Tmpl("character_template_list")[tid.ToString()] != null)
            {
                AddCard(p, tid);
            }
            JsonObject reply = Reply(p, "character_list", "user");
            reply["new_character_tid"] = tid;
            return reply;
        }

        /// <summary>
        /// Buys a card of the shop (character_first_choice); a pack card gives a random robot of
        /// its pack.
        /// </summary>
        JsonObject BuyCard(Player p, int tid, string currency)
        {
            JsonNode card = Tmpl("character_first_choice").Select(e => e.Value).FirstOrDefault(e => Int(e["character_tid"]) == tid);
            JsonNode t = Tmpl("character_template_list")[tid.ToString()];
            if (card == null || t == null || !(currency == "gold" ? Pay(p, 1, Int(t["gold_price"])) : Pay(p, 2, Int(t["donate_price"]))))
            {
                return Reply(p, "character_list", "user");
            }
            if (Int(card["random_pack"]) == 1)
            {
                JsonNode[] pack = Tmpl("character_first_choice_pack")[Str(card["random_pack_num"])].AsObject().Select(e => e.Value).ToArray();
                tid = Int(pack[_random.Next(pack.Length)]);
            }
            return NewCard(p, tid);
        }

        static JsonObject Team(JsonNode array)
        {
            JsonObject team = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> slot in array as JsonObject ?? new JsonObject())
            {
                team[slot.Key] = Int(slot.Value);
            }
            return team;
        }

        /// <summary>
        /// Adds experience; each level reached gives a skill point and raises the stats.
        /// </summary>
        void AddExp(JsonNode ch, int exp, out bool levelUp)
        {
            levelUp = false;
            ch["exp"] = Int(ch["exp"]) + exp;
            JsonNode t = Tmpl("character_template_list")[Str(ch["character_tid"])];
            while (Int(ch["exp"]) >= Int(ch["end_level_exp"]))
            {
                int level = Int(ch["level"]) + 1;
                levelUp = true;
                ch["level"] = level;
                ch["skill_points"] = Int(ch["skill_points"]) + 1;
                ch["start_prev_level_exp"] = Int(ch["start_level_exp"]);
                ch["start_level_exp"] = Int(ch["end_level_exp"]);
                ch["end_level_exp"] = 50 * level * (level + 1);
                foreach (string stat in new[] { "stamina", "defense", "attack" })
                {
                    ch[stat] = Int(ch[stat]) + Int(t[stat]) / 5;
                }
            }
        }

        // ---- missions and fights ----

        IEnumerable<JsonNode> Missions()
        {
            foreach (JsonNode location in Tmpl("campaign_list").Select(e => e.Value))
            {
                foreach (JsonNode point in location["points"].AsObject().Select(e => e.Value))
                {
                    foreach (JsonNode mission in point["missions"].AsObject().Select(e => e.Value))
                    {
                        yield return mission;
                    }
                }
            }
        }

        JsonNode Mission(int id, out JsonNode point, out int location)
        {
            point = null;
            location = 0;
            foreach (JsonNode loc in Tmpl("campaign_list").Select(e => e.Value))
            {
                foreach (JsonNode pt in loc["points"].AsObject().Select(e => e.Value))
                {
                    JsonNode mission = pt["missions"].AsObject().Select(e => e.Value).FirstOrDefault(e => Int(e["id"]) == id);
                    if (mission != null)
                    {
                        point = pt;
                        location = Int(loc["id"]);
                        return mission;
                    }
                }
            }
            return null;
        }

        JsonObject Enemies(Player p, JsonNode enemyList)
        {
            JsonObject enemies = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> slot in enemyList as JsonObject ?? new JsonObject())
            {
                JsonObject enemy = Character(p, Int(slot.Value["character_tid"]), Math.Max(1, Int(slot.Value["level"])), Int(slot.Value["rank"]));
                enemy["uid"] = "";
                enemies[slot.Key] = enemy;
            }
            return enemies;
        }

        /// <summary>
        /// Starts a mission fight: the team pays the mission's energy (ten points a unit) and
        /// meets the mission's enemies.
        /// </summary>
        JsonObject StartMission(Player p, JsonObject f)
        {
            JsonNode point;
            int location;
            JsonNode mission = Mission(Int(f["mission_id"]), out point, out location);
            if (mission == null)
            {
                return new JsonObject { ["unexpected_finish_combat"] = 1 };
            }
            Sect(p, "user")["current_character_array"] = Team(f["current_character_array"]);
            int energy = 10 * int.Parse(Str(mission["require_value"]));
            foreach (JsonNode id in Sect(p, "user")["current_character_array"].AsObject().Select(e => e.Value))
            {
                JsonNode ch = Sect(p, "character_list")[Str(id)];
                if (ch != null)
                {
                    ch["combat_energy"] = Math.Max(0, Int(ch["combat_energy"]) - energy);
                    ch["last_update_energy"] = Now();
                }
            }
            p.Combat = new JsonObject
            {
                ["combat_id"] = p.NextId++, ["mission_id"] = Int(mission["id"]), ["point_bg"] = Str(point["combat_bg"]),
                ["enemy_character_list"] = Enemies(p, mission["enemy_list"]), ["user_combat_item"] = CombatItems(p)
            };
            p.Status = null;
            JsonObject reply = Reply(p, "character_list");
            reply["combat_list_obj"] = p.Combat.DeepClone();
            return reply;
        }

        /// <summary>
        /// Ends a mission fight. A victory counts for the mission, opens the missions that
        /// require it, and gives the mission's gold, items and experience to each robot of the
        /// team.
        /// </summary>
        JsonObject FinishMission(Player p, JsonObject f)
        {
            JsonNode point;
            int location;
            int missionId = Int(f["mission_id"]);
            JsonNode mission = Mission(missionId, out point, out location);
            bool victory = Int(f["victory"]) == 1 && mission != null;
            JsonObject reward = new JsonObject();
            JsonObject results = new JsonObject();
            p.Combat = null;
            p.Status = null;
            if (victory)
            {
                JsonObject points = Sect(p, "user")["user_points"].AsObject();
                if (points[location.ToString()] == null)
                {
                    points[location.ToString()] = new JsonObject();
                }
                points[location.ToString()][missionId.ToString()] = Int(points[location.ToString()][missionId.ToString()]) + 1;
                foreach (JsonNode next in Missions().Where(e => Str(e["req_open_type"]) == "mission" && e["req_open_value"] is JsonObject open && open.ContainsKey(missionId.ToString())))
                {
                    Open(p, Int(next["id"]));
                }
                reward["gold"] = Int(mission["bonus"]?["gold"]);
                reward["items"] = mission["items"] == null ? new JsonObject() : mission["items"].DeepClone();
                Award(p, reward);
                p.LastGold = Int(reward["gold"]);
            }
            foreach (KeyValuePair<string, JsonNode> damage in f["character_damage_array"] as JsonObject ?? new JsonObject())
            {
                JsonNode ch = Sect(p, "character_list")[damage.Key];
                if (ch != null)
                {
                    int exp = victory ? Int(mission["bonus"]?["exp"]) : 0;
                    bool levelUp;
                    AddExp(ch, exp, out levelUp);
                    results[damage.Key] = new JsonObject { ["guid"] = Int(ch["id"]), ["exp"] = exp, ["level_up"] = levelUp ? 1 : 0, ["damage"] = Int(damage.Value) };
                }
            }
            JsonObject reply = Reply(p, "user", "character_list", "items");
            reply["combat_finish_obj"] = new JsonObject { ["combat_time"] = Int(f["combat_time"]), ["reward_item"] = 0, ["victory"] = victory ? 1 : 0, ["reward"] = reward, ["character_list"] = results };
            return reply;
        }

        /// <summary>
        /// Opens a mission (count 0) in the player's points, under its location.
        /// </summary>
        void Open(Player p, int missionId)
        {
            JsonNode point;
            int location;
            Mission(missionId, out point, out location);
            JsonObject points = Sect(p, "user")["user_points"].AsObject();
            if (points[location.ToString()] == null)
            {
                points[location.ToString()] = new JsonObject();
            }
            if (points[location.ToString()][missionId.ToString()] == null)
            {
                points[location.ToString()][missionId.ToString()] = 0;
            }
        }

        JsonObject Status(Player p, JsonObject f)
        {
            JsonObject status = new JsonObject { ["combat_id"] = Int(p.Combat?["combat_id"]), ["start_combat"] = Now(), ["finish_combat"] = 0, ["server_time"] = Now(), ["mission_id"] = Int(p.Combat?["mission_id"]) };
            JsonObject users = new JsonObject();
            JsonObject enemies = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> ch in f["user_character_info"] as JsonObject ?? new JsonObject())
            {
                users[users.Count.ToString()] = new JsonObject { ["character_guid"] = int.Parse(ch.Key), ["cur_charge"] = Int(ch.Value["charge"]), ["cur_health"] = Int(ch.Value["health"]), ["cur_moxie"] = Int(ch.Value["moxie"]) };
            }
            foreach (KeyValuePair<string, JsonNode> ch in f["npc_character_info"] as JsonObject ?? new JsonObject())
            {
                enemies[enemies.Count.ToString()] = new JsonObject { ["id"] = int.Parse(ch.Key), ["cur_health"] = Int(ch.Value["health"]), ["max_health"] = -1, ["cur_moxie"] = Int(ch.Value["moxie"]) };
            }
            status["user_character_list"] = users;
            status["enemy_character_list"] = enemies;
            return status;
        }

        JsonObject StartPvp(Player p, JsonObject f)
        {
            JsonNode enemy = _content["arena"].AsObject().Select(e => e.Value).FirstOrDefault(e => Str(e["uid"]) == Str(f["enemy_uid"]));
            if (enemy == null)
            {
                return new JsonObject { ["unexpected_finish_combat"] = 1 };
            }
            Sect(p, "user")["current_character_array"] = Team(f["current_character_array"]);
            JsonObject enemies = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> ch in enemy["character_list"].AsObject())
            {
                JsonObject copy = ch.Value.DeepClone().AsObject();
                copy["uid"] = Str(enemy["uid"]);
                enemies[ch.Key] = copy;
            }
            p.Combat = new JsonObject { ["combat_id"] = p.NextId++, ["mission_id"] = 1000, ["emeny_uid"] = int.Parse(Str(enemy["uid"])), ["point_bg"] = "space_1", ["enemy_character_list"] = enemies, ["user_combat_item"] = CombatItems(p) };
            return new JsonObject { ["combat_list_obj"] = p.Combat.DeepClone() };
        }

        /// <summary>
        /// A tournament fight moves the rating by 10 and counts the game; a victory pays the
        /// gold of the content's "pvp_gold". The reward names the rating change.
        /// </summary>
        JsonObject FinishPvp(Player p, JsonObject f)
        {
            bool victory = Int(f["victory"]) == 1;
            JsonObject arena = Sect(p, "user_pvp_arena_info");
            int rating = Int(arena["pvp_rating"]);
            arena["pvp_rating"] = Math.Max(0, rating + (victory ? 10 : -10));
            arena["count_all_game"] = Int(arena["count_all_game"]) + 1;
            JsonObject reward = new JsonObject { ["gold"] = victory ? Int(_content["pvp_gold"]) : 0, ["rating"] = Int(arena["pvp_rating"]) - rating };
            if (victory)
            {
                arena["win_count"] = Int(arena["win_count"]) + 1;
                arena["count_all_win"] = Int(arena["count_all_win"]) + 1;
                arena["count_best_week_win"] = Math.Max(Int(arena["count_best_week_win"]), Int(arena["win_count"]));
                Award(p, reward);
                p.LastGold = Int(reward["gold"]);
            }
            foreach (JsonNode division in Tmpl("league_template_list").Select(e => e.Value).SelectMany(e => e["division_list"].AsObject().Select(d => d.Value)))
            {
                if (Int(arena["pvp_rating"]) >= Int(division["req_pvp_rating"]) && Int(arena["pvp_rating"]) < Int(division["end_pvp_rating"]))
                {
                    arena["cur_division"] = Int(division["id"]);
                }
            }
            p.Combat = null;
            JsonObject results = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> damage in f["character_damage_array"] as JsonObject ?? new JsonObject())
            {
                results[damage.Key] = new JsonObject { ["guid"] = int.Parse(damage.Key), ["exp"] = 0, ["level_up"] = 0, ["damage"] = Int(damage.Value) };
            }
            JsonObject reply = Reply(p, "user", "user_pvp_arena_info");
            reply["combat_finish_obj"] = new JsonObject { ["combat_time"] = Int(f["combat_time"]), ["reward_item"] = 0, ["victory"] = victory ? 1 : 0, ["reward"] = reward, ["character_list"] = results };
            return reply;
        }

        /// <summary>
        /// The player's tournament, added to the reply: the rating, the rivals and the leagues.
        /// </summary>
        JsonObject Tournament(Player p, JsonObject reply)
        {
            reply["tournament_list"] = Rating(p);
            reply["arena_enemy_list"] = _content["arena"].DeepClone();
            reply["league_template_list"] = Tmpl("league_template_list").DeepClone();
            return reply;
        }

        /// <summary>
        /// The arena's players and this one, by rating, listed from 0 as the client numbers them;
        /// the player's place counts from 1.
        /// </summary>
        JsonObject Rating(Player p)
        {
            List<JsonObject> players = _content["arena"].AsObject().Select(e => new JsonObject { ["uid"] = Str(e.Value["uid"]), ["name"] = Str(e.Value["name"]), ["photo"] = Str(e.Value["photo"]), ["pvp_rating"] = Int(e.Value["pvp_rating"]), ["win_count"] = Int(e.Value["win_count"]) }).ToList();
            JsonObject arena = Sect(p, "user_pvp_arena_info");
            players.Add(new JsonObject { ["uid"] = p.Uid, ["name"] = "Commander", ["photo"] = "", ["pvp_rating"] = Int(arena["pvp_rating"]), ["win_count"] = Int(arena["win_count"]) });
            JsonObject list = new JsonObject();
            int position = 0;
            foreach (JsonObject player in players.OrderByDescending(e => Int(e["pvp_rating"])))
            {
                list[(position++).ToString()] = player;
                if (Str(player["uid"]) == p.Uid)
                {
                    arena["position"] = position;
                }
            }
            return new JsonObject { ["position"] = Int(arena["position"]), ["list"] = list };
        }

        // ---- boss raids ----

        /// <summary>
        /// A raid on a boss point lasts the point's duration; the boss is the mission's first
        /// enemy, with the health the mission names ("boss_health").
        /// </summary>
        void StartBoss(Player p, int missionId)
        {
            JsonNode point;
            int location;
            JsonNode mission = Mission(missionId, out point, out location);
            if (mission == null)
            {
                return;
            }
            long now = Now();
            int health = Int(mission["boss_health"]);
            p.Boss = new JsonObject
            {
                ["combat_id"] = p.NextId++, ["mission_id"] = missionId, ["start_combat"] = now, ["finish_combat"] = now + Int(point["point_boss_combat"]["duration"]),
                ["max_health"] = health, ["cur_health"] = health, ["damage"] = 0, ["chat"] = new JsonObject(),
                ["enemy_character_list"] = Enemies(p, mission["enemy_list"])
            };
        }

        void HitBoss(Player p, int damage)
        {
            if (p.Boss != null)
            {
                p.Boss["cur_health"] = Math.Max(0, Int(p.Boss["cur_health"]) - damage);
                p.Boss["damage"] = Int(p.Boss["damage"]) + damage;
            }
        }

        /// <summary>
        /// The raid as the client shows it; the chat carries the messages after lastChat.
        /// </summary>
        JsonObject BossReply(Player p, bool withCombat, int lastChat = 0)
        {
            JsonObject reply = new JsonObject();
            if (p.Boss == null)
            {
                reply["boss_combat_status_obj"] = new JsonObject();
                return reply;
            }
            JsonObject b = p.Boss;
            reply["boss_combat_status_obj"] = new JsonObject
            {
                ["0"] = new JsonObject
                {
                    ["combat_id"] = Int(b["combat_id"]), ["start_combat"] = Int(b["start_combat"]), ["finish_combat"] = Int(b["finish_combat"]), ["server_time"] = Now(), ["mission_id"] = Int(b["mission_id"]),
                    ["enemy_character_list"] = new JsonObject { ["0"] = new JsonObject { ["max_health"] = Int(b["max_health"]), ["cur_health"] = Int(b["cur_health"]) } }
                }
            };
            reply["boss_combat_user_list"] = new JsonObject { ["0"] = new JsonObject { ["name"] = "Commander", ["photo"] = "", ["damage"] = Int(b["damage"]) } };
            JsonObject chat = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> message in b["chat"].AsObject().Where(e => Int(e.Value["id"]) > lastChat))
            {
                chat[message.Key] = message.Value.DeepClone();
            }
            reply["chat"] = chat;
            reply["boss_combat_result"] = BossResult(p);
            if (withCombat)
            {
                reply["combat_list_obj"] = new JsonObject { ["combat_id"] = Int(b["combat_id"]), ["mission_id"] = Int(b["mission_id"]), ["enemy_character_list"] = b["enemy_character_list"].DeepClone() };
            }
            return reply;
        }

        /// <summary>
        /// The result of a raid that is over (boss destroyed or time up), as the client claims it;
        /// null while it goes on. A defeated boss pays the mission's bonus gold and items.
        /// </summary>
        JsonObject BossResult(Player p)
        {
            JsonObject b = p.Boss;
            bool victory = Int(b["cur_health"]) == 0;
            if (!victory && Int(b["finish_combat"]) > Now())
            {
                return null;
            }
            JsonNode point;
            int location;
            JsonNode mission = Mission(Int(b["mission_id"]), out point, out location);
            JsonObject reward = new JsonObject();
            if (victory)
            {
                reward["gold"] = Int(mission["bonus"]?["gold"]);
                reward["items"] = mission["items"] == null ? new JsonObject() : mission["items"].DeepClone();
            }
            return new JsonObject
            {
                ["0"] = new JsonObject
                {
                    ["boss_id"] = Int(b["combat_id"]), ["boss_character_tid"] = Int(b["enemy_character_list"]["0"]?["character_tid"]), ["combat_id"] = Int(b["combat_id"]), ["mission_id"] = Int(b["mission_id"]), ["victory"] = victory ? 1 : 0,
                    ["user_list"] = new JsonObject { ["0"] = new JsonObject { ["uid"] = p.Uid, ["name"] = "Commander", ["photo"] = "", ["damage"] = Int(b["damage"]), ["reward"] = reward } }
                }
            };
        }

        /// <summary>
        /// Closes a raid that is over and pays its reward; the claimed result is gone.
        /// </summary>
        JsonObject CompleteBoss(Player p)
        {
            JsonObject result = p.Boss == null ? null : BossResult(p);
            if (result == null)
            {
                return new JsonObject();
            }
            p.Boss = null;
            Award(p, result["0"]["user_list"]["0"]["reward"].AsObject());
            JsonObject reply = Reply(p, "user", "items");
            reply["boss_combat_result"] = new JsonObject();
            return reply;
        }

        // ---- quests, researches ----

        /// <summary>
        /// The quest trigger rule of the client: the type must match; a value "0" or "" matches
        /// any value, "less:N" and "greater:N" compare numbers, any other must be equal.
        /// </summary>
        static bool Matches(JsonNode entry, JsonObject f)
        {
            string[] trigger = Str(entry["trigger_value"]).Split(':');
            string value = Str(f["trigger_value"]);
            if (Str(entry["trigger_type"]) != Str(f["trigger_type"]))
            {
                return false;
            }
            if (trigger.Length > 1)
            {
                float have, need;
                return float.TryParse(value, out have) && float.TryParse(trigger[1], out need) && (trigger[0] == "less" ? have < need : trigger[0] == "greater" && have > need);
            }
            return trigger[0] == "0" || trigger[0] == string.Empty || trigger[0] == value;
        }

        /// <summary>
        /// A quest whose tasks are done pays its bonus and gives way to the quests it names in
        /// "next".
        /// </summary>
        void CompleteQuest(Player p, int questTid)
        {
            JsonObject quests = Sect(p, "quests");
            foreach (KeyValuePair<string, JsonNode> quest in quests.ToList())
            {
                JsonObject tasks = quest.Value["tasks"] as JsonObject ?? new JsonObject();
                if (Int(quest.Value["quest_tid"]) != questTid || tasks.Any(e => Str(e.Value["type"]) != "presents" && Int(e.Value["cur_value"]) < Int(e.Value["need_value"])))
                {
                    continue;
                }
                foreach (JsonNode task in tasks.Select(e => e.Value).Where(e => Str(e["type"]) == "presents"))
                {
                    if (Count(p, int.Parse(Str(task["trigger_value"]))) < Int(task["need_value"]))
                    {
                        return;
                    }
                }
                Award(p, quest.Value["bonus"]);
                quests.Remove(quest.Key);
                foreach (JsonNode next in quest.Value["next"] as JsonArray ?? new JsonArray())
                {
                    quests[Str(next)] = _content["quests"][Str(next)].DeepClone();
                }
            }
        }

        JsonNode Research(int id)
        {
            return Tmpl("research_template_list").Select(e => e.Value).FirstOrDefault(e => Int(e["research_id"]) == id);
        }

        /// <summary>
        /// Finishes the researches whose time is up: each is shown once as a new research
        /// (user_animation) and opens the missions that wait for it.
        /// </summary>
        JsonObject Researches(Player p)
        {
            JsonObject complete = new JsonObject();
            foreach (JsonNode mine in Sect(p, "user_research").Select(e => e.Value))
            {
                if (Int(mine["finish"]) == 0 && Int(mine["estimated_complete_time"]) <= Now())
                {
                    int researchId = Int(mine["research_id"]);
                    mine["finish"] = 1;
                    int letter = p.NextId++;
                    Sect(p, "user_animation")[letter.ToString()] = new JsonObject { ["research_id"] = researchId, ["letter_id"] = letter };
                    complete[researchId.ToString()] = new JsonObject { ["research_id"] = researchId, ["face"] = Str(Research(researchId)["face"]) };
                    foreach (JsonNode mission in Missions().Where(e => Str(e["req_open_type"]) == "research" && e["req_open_value"] is JsonObject open && open.ContainsKey(researchId.ToString())))
                    {
                        Open(p, Int(mission["id"]));
                    }
                }
            }
            JsonObject reply = Reply(p, "user_research", "user_animation", "user");
            if (complete.Count > 0)
            {
                reply["research_complete"] = complete;
            }
            return reply;
        }

        // ---- values ----

        JsonObject Tmpl(string key)
        {
            return _templates[key].AsObject();
        }

        static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        static string Str(JsonNode node)
        {
            return node == null ? string.Empty : node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
        }

        /// <summary>
        /// A number, or a string holding one (form fields are strings).
        /// </summary>
        static int Int(JsonNode node)
        {
            if (node == null)
            {
                return 0;
            }
            int value;
            int.TryParse(Str(node), out value);
            return value;
        }
    }
}
