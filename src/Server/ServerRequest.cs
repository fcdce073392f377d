/*
 * A single shared object turns game actions into named server commands, stamps each one with the
 * user's identity and a running query number, and queues it on a TurnRequest for sending. Init
 * must run first: it creates the turn, attaches the connection-error callback and sets the flag
 * without which SendRequest drops every request. Login, template loading and the first load then
 * run, and their responses set the public Complete flags that callers poll to follow startup.
 * Every response, XML templates included, goes through CheckData, which unwraps and verifies the
 * envelope, rejects server-side errors, then copies each section it finds into AppData and raises
 * the matching AppEvents. A failed request can be handed back to the turn, and SendErrorRequests
 * later queues it again with fresh numbering.
 */
using System.Collections.Generic;
using App.Controller.Combat;
using App.Core.EventManager;
using App.Data;
using MiniJSON;
using UnityEngine;
using System.Linq;

namespace App.Server
{
    /// <summary>
    /// The private constructor and the static readonly instance mean one object holds the identity,
    /// session and queue state. Nearly every public member is static and reaches that state through
    /// Instance, so callers never create or pass an instance.
    /// </summary>
    public class ServerRequest
    {
        /// <summary>
        /// Created during type initialization, before any static member of the class is first used,
        /// so Instance is never null.
        /// </summary>
        static readonly ServerRequest instance = new ServerRequest();

        ServerRequest()
        {
        }

        public static ServerRequest Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Set only by Init and never cleared here. Until it is true, SendRequest returns without
        /// queueing, so requests made before Init are lost without an error and without calling
        /// their response callback.
        /// </summary>
        private bool _isInit = false;
        /// <summary>
        /// Stays empty until InitUser runs. CheckData treats the empty value as "not logged in yet"
        /// and signs with the uid carried in the response envelope instead.
        /// </summary>
        private string _uid = string.Empty;
        private string _udid = string.Empty;
        /// <summary>
        /// This placeholder is sent as sid until InitUser supplies a real one. NewSession puts it
        /// back.
        /// </summary>
        private string _sid = "session_id";
        /// <summary>
        /// The outgoing queue. It is null until Init creates it, so NewSession, SendRequest and
        /// SendErrorRequests all depend on Init having run first.
        /// </summary>
        private TurnRequest _turn;

        /// <summary>
        /// Holds the template loader only while templates are loading, so that GetTemplatesResponse
        /// can destroy it afterwards. Between loads it is null.
        /// </summary>
        private static App.Data.Settings.XmlDataLoader _xmlDataLoader = null;

        /// <summary>
        /// Query number for the next request. SendRequest copies it onto each request and then
        /// increments it, and NewSession resets it to 0. SendErrorRequests replaces it with the
        /// number the turn hands back after queueing resends.
        /// </summary>
        private int _qid;

        private static int counter = 0;

        /// <summary>
        /// Each Complete flag is set to false when its call is made and set to the CheckData result
        /// when the response arrives. Callers poll these flags to know when a startup step has
        /// finished. Init and Login also clear CompleteLoadData, and only FirstRequestResponse sets
        /// it.
        /// </summary>
        public static bool CompleteLoadData = false;

        public static bool CompleteLogin = false;

        public static bool CompleteLoadTemplates = false;

        public static bool CompleteFirstRequest = false;

        /// <summary>
        /// With newSession false and a turn already present, the existing TurnRequest is kept;
        /// otherwise a new one is made for the configured server. In both cases the error callback
        /// is attached again, the udid is stored and NewSession resets numbering. _uid is not
        /// cleared, so an identity from an earlier InitUser is still sent.
        /// </summary>
        public static void Init(string udid, bool newSession)
        {
            if (newSession || Instance._turn == null)
            {
                Instance._turn = new TurnRequest(App.Config.ApplicationServer);
            }

            Instance._isInit = true;
            // This runs on every Init, not only when the turn is created, so a freshly built turn
            // also gets the connection-error handler.
            Instance._turn.SetErrorResponse(ErrorResponse);
            Instance._udid = udid;
            CompleteLoadData = false;
            // This must come after the turn is assigned, because NewSession calls into _turn.
            NewSession();
        }

        /// <summary>
        /// Restarts query numbering and puts back the placeholder sid, leaving the uid and udid
        /// unchanged. For example, after three requests numbered 0, 1 and 2, the next request after
        /// NewSession is numbered 0 again. Needs a turn, so it must follow Init.
        /// </summary>
        public static void NewSession()
        {
            Instance._qid = 0;
            Instance._sid = "session_id";
            Instance._turn.NewSession();
        }

        /// <summary>
        /// Sets the identity that SendRequest attaches to every later request and that CheckData
        /// uses as the signing key for responses.
        /// </summary>
        public static void InitUser(string uid, string sid)
        {
            Instance._uid = uid;
            Instance._sid = sid;
        }

        /// <summary>
        /// Shared path for all commands except template loading. It adds uid, udid and sid to the
        /// payload, copies the current query number and uid onto the request, then increments the
        /// counter and queues the request. The response callback given when the request was built
        /// is invoked later with the Request itself.
        /// </summary>
        private void SendRequest(Request request)
        {
            // Without Init there is no turn to queue on, so the request is dropped here. Its
            // callback never runs, and a Complete flag waiting on it stays false.
            if (!_isInit)
            {
                return;
            }

            // These read through Instance, but with a single instance they are the same fields as
            // this object's own.
            request.AddData("uid", Instance._uid);
            request.AddData("udid", Instance._udid);
            request.AddData("sid", Instance._sid);
            request.Qid = _qid;
            request.Uid = _uid;

            // The increment comes after the copy, so numbering starts at 0. For example, the first
            // request after NewSession carries Qid 0 and the second carries Qid 1.
            _qid++;

            this._turn.Add(request);
        }

        /// <summary>
        /// Hands the current number and sid to the turn, which queues the requests recorded as
        /// failed and returns the number to continue from. Storing that number keeps later requests
        /// from reusing numbers given to the resent ones.
        /// </summary>
        public static void SendErrorRequests()
        {
            Instance._qid = Instance._turn.AddErrorRequests(Instance._qid, Instance._sid);
        }

        /// <summary>
        /// Builds a new dictionary of readable labels to string values on each call, sent as
        /// device_info with the login command. Enum values are sent by name, and the screen is
        /// formatted as width x height, for example "1280x720".
        /// </summary>
        private static Dictionary<string, string> GetDeviceInfo()
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("Net", Application.internetReachability.ToString());
            data.Add("Device id", SystemInfo.deviceUniqueIdentifier);
            data.Add("OS", SystemInfo.operatingSystem);
            data.Add("Platform", Application.platform.ToString());
            data.Add("Model", SystemInfo.deviceModel);
            data.Add("Device name", SystemInfo.deviceName);
            data.Add("Device type", SystemInfo.deviceType.ToString());
            data.Add("System memory", SystemInfo.systemMemorySize.ToString());
            data.Add("Graphics memory", SystemInfo.graphicsMemorySize.ToString());
            data.Add("Max texture size", SystemInfo.maxTextureSize.ToString());
            data.Add("System language", Application.systemLanguage.ToString());
            data.Add("Store", Config.GetCurrentStoreName());
            data.Add("Screen", Screen.width + "x" + Screen.height);
            return data;
        }

        /// <summary>
        /// Referrer and ref_user_id are always sent empty and "0". Both flags are cleared after the
        /// request is queued, so pollers wait for LoginResponse to set CompleteLogin.
        /// </summary>
        public static void Login()
        {
            Request request = new Request("login", LoginResponse);
            request.AddData("referrer", string.Empty);
            request.AddData("ref_user_id", "0");
            request.AddData("device_info", GetDeviceInfo());
            Instance.SendRequest(request);
            CompleteLogin = false;
            CompleteLoadData = false;
        }

        /// <summary>
        /// Does not go through SendRequest, so no uid, sid or query number is attached and the Init
        /// guard does not apply. The loader is given GetTemplatesResponse, which receives raw text
        /// rather than a Request. The loader is kept in the static field until that response
        /// destroys it.
        /// </summary>
        public static void GetTemplates()
        {
            _xmlDataLoader = new App.Data.Settings.XmlDataLoader(GetTemplatesResponse);
            CompleteLoadTemplates = false;
        }

        /// <summary>
        /// Carries only the identity fields. Its response sets both CompleteFirstRequest and
        /// CompleteLoadData.
        /// </summary>
        public static void FirstRequest()
        {
            Request request = new Request("firstLoad", FirstRequestResponse);
            Instance.SendRequest(request);
            CompleteFirstRequest = false;
        }

        /// <summary>
        /// From here on, each command wrapper only builds a payload and queues it with
        /// UniversalResponse. The outcome never comes back to the caller; it shows up only as
        /// AppData updates and AppEvents raised by CheckData. Here the item tid goes out under the
        /// key lot_id.
        /// </summary>
        public static void BuyShopItem(int tid, int count)
        {
            var request = new Request("buyItem", UniversalResponse);
            request.AddData("lot_id", tid);
            request.AddData("count", count);
            Instance.SendRequest(request);
        }

        public static void UpdateCharacterArmor(object armor)
        {
            var request = new Request("updateCharacterArmor", UniversalResponse);
            request.AddData("armor", armor);
            Instance.SendRequest(request);
        }

        public static void UpdateCharacterStats(int pointsAttack, int pointsDefense, int pointsStamina, int pointsEnergy)
        {
            var request = new Request("updateCharacterStats", UniversalResponse);
            request.AddData("attack_inc", pointsAttack);
            request.AddData("defense_inc", pointsDefense);
            request.AddData("stamina_inc", pointsStamina);
            request.AddData("energy_inc", pointsEnergy);
            Instance.SendRequest(request);
        }

        public static void LearnCharacterSkill(int characterId, int tid, int level)
        {
            var request = new Request("learnCharacterSkill", UniversalResponse);
            request.AddData("character_guid", characterId);
            request.AddData("skill_tid", tid);
            request.AddData("skill_level", level);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// The same missionId is sent as both mission_id and combat_id. The two health maps are
        /// keyed by int and go to the user and npc info keys.
        /// </summary>
        public static void StartMissionCombat(int missionId, Dictionary<string, string> data, Dictionary<int, object> characterHealth, Dictionary<int, object> enemiesHealth)
        {
            var request = new Request("startNPCCombat", UniversalResponse);
            request.AddData("mission_id", missionId);
            request.AddData("combat_id", missionId);
            request.AddData("current_character_array", data);
            request.AddData("user_character_info", characterHealth);
            request.AddData("npc_character_info", enemiesHealth);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// This overload sends startBossSupportCombat and links the new fight to an existing boss
        /// fight through related_boss_combat_id. The one-argument overload below sends a different
        /// command.
        /// </summary>
        public static void StartBossCombat(int missionId, int baseBossMissionId, Dictionary<string, string> data, Dictionary<int, object> characterHealth, Dictionary<int, object> enemiesHealth)
        {
            var request = new Request("startBossSupportCombat", UniversalResponse);
            request.AddData("mission_id", missionId);
            request.AddData("related_boss_combat_id", baseBossMissionId);
            request.AddData("current_character_array", data);
            request.AddData("user_character_info", characterHealth);
            request.AddData("npc_character_info", enemiesHealth);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// pointId goes out under mission_id, and the result is sent as the integer 1 or 0.
        /// </summary>
        public static void FinishMissionCombat(int pointId, bool isVictory, int time, Dictionary<string, string> damage, Dictionary<string, string> health)
        {
            var request = new Request("finishNPCCombat", UniversalResponse);
            request.AddData("mission_id", pointId);
            request.AddData("victory", isVictory ? 1 : 0);
            request.AddData("combat_time", time);
            request.AddData("character_damage_array", damage);
            request.AddData("character_health_array", health);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// Starts a boss combat from the mission id alone, with no team or health data, unlike the
        /// five-argument overload.
        /// </summary>
        public static void StartBossCombat(int missionId)
        {
            var request = new Request("startBossCombat", UniversalResponse);
            request.AddData("mission_id", missionId);
            Instance.SendRequest(request);
        }

        public static void SendBossCombatRequest(int combatId, Dictionary<string, string> friends)
        {
            var request = new Request("sendBossCombatRequest", UniversalResponse);
            request.AddData("combat_id", combatId);
            request.AddData("friends", friends);
            Instance.SendRequest(request);
        }

        public static void JoinBossCombat(int missionId, int combatId)
        {
            var request = new Request("joinBossCombat", UniversalResponse);
            request.AddData("mission_id", missionId);
            request.AddData("combat_id", combatId);
            Instance.SendRequest(request);
        }

        public static void ReturnBossCombat(int id)
        {
            var request = new Request("returnBossCombat", UniversalResponse);
            request.AddData("combat_id", id);
            Instance.SendRequest(request);
        }

        public static void StartCombat(int pointId, int enemyUid, int enemyCharacterGuid)
        {
            var request = new Request("startCombat", UniversalResponse);
            request.AddData("point_id", pointId);
            request.AddData("enemy_uid", enemyUid);
            request.AddData("enemy_character_guid", enemyCharacterGuid);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// The enemy uid is a string here, unlike the int in StartCombat. The opponent's health
        /// still goes under npc_character_info.
        /// </summary>
        public static void StartPvpCombat(string enemyUid, Dictionary<string, string> data, Dictionary<int, object> characterHealth, Dictionary<int, object> enemiesHealth)
        {
            var request = new Request("startPVPCombat", UniversalResponse);
            request.AddData("enemy_uid", enemyUid);
            request.AddData("current_character_array", data);
            request.AddData("user_character_info", characterHealth);
            request.AddData("npc_character_info", enemiesHealth);

            Instance.SendRequest(request);
        }

        /// <summary>
        /// Carries no enemy or mission id. The result is sent as 1 or 0 and the time as given.
        /// </summary>
        public static void FinishPvpCombat(bool isVictory, int time, Dictionary<string, string> damage, Dictionary<string, string> health)
        {
            var request = new Request("finishPVPCombat", UniversalResponse);
            request.AddData("victory", isVictory ? 1 : 0);
            request.AddData("combat_time", time);
            request.AddData("character_damage_array", damage);
            request.AddData("character_health_array", health);
            Instance.SendRequest(request);
        }

        public static void CheckLastMessage(int lastId)
        {
            var request = new Request("checkLastMessage", UniversalResponse);
            request.AddData("last_message_id", lastId);
            Instance.SendRequest(request);
        }

        public static void CompleteTutorial()
        {
            var request = new Request("completeTutorial", UniversalResponse);
            Instance.SendRequest(request);
        }

        public static void CreateCharacter(int characterTid)
        {
            var request = new Request("createNewCharacter", UniversalResponse);
            request.AddData("character_tid", characterTid);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// A currency value of 1 is sent as "gold", and any other value, including 0 or 2, is sent
        /// as "donate".
        /// </summary>
        public static void BuyNewCharacter(int characterTid, int currency)
        {
            var request = new Request("buyNewCharacter", UniversalResponse);
            request.AddData("character_tid", characterTid);
            request.AddData("currency", currency == 1 ? "gold" : "donate");
            Instance.SendRequest(request);
        }

        public static void CheckCompleteQuest(int questId)
        {
            var request = new Request("checkCompleteQuest", UniversalResponse);
            request.AddData("quest_tid", questId);
            Instance.SendRequest(request);
        }

        public static void SetQuestShowed(int questId)
        {
            var request = new Request("updateQuestShow", UniversalResponse);
            request.AddData("quest_tid", questId);
            Instance.SendRequest(request);
        }

        public static void UpdateUserTask(string type, string value, int addValue)
        {
            var request = new Request("updateUserTask", UniversalResponse);
            request.AddData("trigger_type", type);
            request.AddData("trigger_value", value);
            request.AddData("value", addValue);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// Sends restartGame with no payload beyond identity.
        /// </summary>
        public static void NullGame()
        {
            var request = new Request("restartGame", UniversalResponse);
            Instance.SendRequest(request);
        }

        public static void SaveTeam(Dictionary<string, string> data)
        {
            var request = new Request("setCurrentCharacterArray", UniversalResponse);
            request.AddData("current_character_array", data);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// Sends nullCharacterSkillPoints for the given character guid.
        /// </summary>
        public static void ResetSkills(int id)
        {
            var request = new Request("nullCharacterSkillPoints", UniversalResponse);
            request.AddData("character_guid", id);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// The id is sent under the generic key value, as in UpgradeLaboratory and AddCurrency.
        /// </summary>
        public static void UpgradeBattleShip(int id)
        {
            var request = new Request("upgradeBattleship", UniversalResponse);
            request.AddData("value", id);
            Instance.SendRequest(request);
        }

        public static void UseItem(int tid, int count)
        {
            var request = new Request("useItem", UniversalResponse);
            request.AddData("item_tid", tid);
            request.AddData("count", count);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// Sends bankPurchase with the given id under value. Any currency change arrives later
        /// through the currency or user sections of the response.
        /// </summary>
        public static void AddCurrency(int id)
        {
            var request = new Request("bankPurchase", UniversalResponse);
            request.AddData("value", id);
            Instance.SendRequest(request);
        }

        public static void RechargeEnergy(int characterId)
        {
            var request = new Request("rechargeCharacter", UniversalResponse);
            request.AddData("character_guid", characterId);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// The total damage is sent alongside both team maps in a single saveHealthCharge command.
        /// </summary>
        public static void SaveCombatStatus(Dictionary<int, object> userTeam, Dictionary<int, object> enemyTeam, int totalDamage)
        {
            var request = new Request("saveHealthCharge", UniversalResponse);
            request.AddData("user_character_info", userTeam);
            request.AddData("npc_character_info", enemyTeam);
            request.AddData("total_damage", totalDamage);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// Unlike the combat finish calls, user_strike is sent as the string "1" or "0" rather than
        /// an integer. The enemy team goes under boss_character_info.
        /// </summary>
        public static void AddStrike(Dictionary<int, int> damageArray, Dictionary<int, object> userTeam, Dictionary<int, object> enemyTeam, bool isUserAttack)
        {
            var request = new Request("addStrike", UniversalResponse);
            request.AddData("damage_array", damageArray);
            request.AddData("user_character_info", userTeam);
            request.AddData("boss_character_info", enemyTeam);
            request.AddData("user_strike", isUserAttack ? "1" : "0");
            Instance.SendRequest(request);
        }

        public static void CompleteBossCombat(int combatId)
        {
            var request = new Request("completeBossCombat", UniversalResponse);
            request.AddData("combat_id", combatId);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// The last seen chat id is sent along with the text, and the reply's chat section is
        /// applied by CheckData.
        /// </summary>
        public static void SendChatMessage(int lastChatMessageId, string text)
        {
            var request = new Request("addMessage", UniversalResponse);
            request.AddData("last_chat_message_id", lastChatMessageId);
            request.AddData("message", text);
            Instance.SendRequest(request);
        }

        public static void RefreshBossCombat(int combatId, int lastId)
        {
            var request = new Request("refreshBossCombat", UniversalResponse);
            request.AddData("combat_id", combatId);
            request.AddData("last_chat_message_id", lastId);
            Instance.SendRequest(request);
        }

        public static void FacebookConnect(string uid, string name, string photo, string photoBig)
        {
            var request = new Request("facebookConnect", UniversalResponse);
            request.AddData("facebook_uid", uid);
            request.AddData("facebook_name", name);
            request.AddData("facebook_photo", photo);
            request.AddData("facebook_photo_big", photoBig);
            Instance.SendRequest(request);
        }

        public static void GamecenterConnect(string uid)
        {
            var request = new Request("gamecenterConnect", UniversalResponse);
            request.AddData("gamecenter_uid", uid);
            Instance.SendRequest(request);
        }

        public static void InstallCharacterArmor(int characterId, Dictionary<string, string> armor)
        {
            var request = new Request("installCharacterArmor", UniversalResponse);
            request.AddData("character_guid", characterId);
            request.AddData("armor_obj", armor);
            Instance.SendRequest(request);
        }

        public static void InstantInstallCharacterArmor(int characterId)
        {
            var request = new Request("instantInstallCharacterArmor", UniversalResponse);
            request.AddData("character_guid", characterId);
            Instance.SendRequest(request);
        }

        public static void CancelInstallCharacterArmor(int characterId)
        {
            var request = new Request("cancelInstallCharacterArmor", UniversalResponse);
            request.AddData("character_guid", characterId);
            Instance.SendRequest(request);
        }

        public static void StartResearch(int id)
        {
            var request = new Request("startResearch", UniversalResponse);
            request.AddData("research_id", id);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// Sends instantCompleteResearch for the research id.
        /// </summary>
        public static void AccelerateResearch(int id)
        {
            var request = new Request("instantCompleteResearch", UniversalResponse);
            request.AddData("research_id", id);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// The research id goes out under the key letter_id.
        /// </summary>
        public static void CheckShowedResearch(int id)
        {
            var request = new Request("checkShowedResearch", UniversalResponse);
            request.AddData("letter_id", id);
            Instance.SendRequest(request);
        }

        public static void EmptyRequest()
        {
            var request = new Request("emptyRequest", UniversalResponse);
            Instance.SendRequest(request);
        }

        public static void UpgradeLaboratory(int id)
        {
            var request = new Request("upgradeLaboratory", UniversalResponse);
            request.AddData("value", id);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// Sends addFreeStaff with the type string and a numeric sub_type.
        /// </summary>
        public static void AddFreeman(string type, int subtype)
        {
            var request = new Request("addFreeStaff", UniversalResponse);
            request.AddData("type", type);
            request.AddData("sub_type", subtype);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// Every argument is passed through under its own key. friends is a string map like the one
        /// used by SendBossCombatRequest.
        /// </summary>
        public static void SendLetter(Dictionary<string, string> friends, string action, string type, int subtype, string info, string face)
        {
            var request = new Request("sendLetter", UniversalResponse);
            request.AddData("friends", friends);
            request.AddData("action", action);
            request.AddData("type", type);
            request.AddData("sub_type", subtype);
            request.AddData("info", info);
            request.AddData("face", face);
            Instance.SendRequest(request);
        }

        public static void AcceptLetter(int id)
        {
            var request = new Request("acceptLetter", UniversalResponse);
            request.AddData("letter_id", id);
            Instance.SendRequest(request);
        }
        
        public static void CancelLetter(int id)
        {
            var request = new Request("cancelLetter", UniversalResponse);
            request.AddData("letter_id", id);
            Instance.SendRequest(request);
        }

        public static void SaveCombatItems(Dictionary<string, int> data)
        {
            var request = new Request("updateUserCombatItem", UniversalResponse);
            request.AddData("user_combat_item", data);
            Instance.SendRequest(request);
        }

        public static void UpdateUserAchievement(string type, string value, int addValue)
        {
            var request = new Request("updateUserAchievement", UniversalResponse);
            request.AddData("trigger_type", type);
            request.AddData("trigger_value", value);
            request.AddData("value", addValue);
            Instance.SendRequest(request);
        }

        public static void SpecialPropositionPurchase(int id)
        {
            var request = new Request("spPurchase", UniversalResponse);
            request.AddData("id", id);
            Instance.SendRequest(request);
            // Logs after queueing, which happens even when the request was dropped because Init
            // had not run.
            Debug.Log("Send Request");
        }

        public static void ClaimDailyReward()
        {
            var request = new Request("claimDailyLoginReward", UniversalResponse);
            Instance.SendRequest(request);
        }

        public static void FuseCharacter(int characterId)
        {
            var request = new Request("fuseCharacter", UniversalResponse);
            request.AddData("character_guid", characterId);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// The store payload and its signature are passed to the server unchanged under data and
        /// sig.
        /// </summary>
        public static void StorePurchase(string data, string sig, string store)
        {
            var request = new Request("storePurchase", UniversalResponse);
            request.AddData("data", data);
            request.AddData("sig", sig);
            request.AddData("store", store);
            Instance.SendRequest(request);
        }

        public static void AddItem(int tid)
        {
            var request = new Request("addItem", UniversalResponse);
            request.AddData("tid", tid);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// Visible only within the assembly, unlike the other command wrappers.
        /// </summary>
        internal static void LoadFriendList(Dictionary<string, string> uids)
        {
            var request = new Request("loadFriendList", UniversalResponse);
            request.AddData("uids", uids);
            Instance.SendRequest(request);
        }

        public static void RefreshUserTournament()
        {
            // Logs before the request is built.
            Debug.Log("RefreshUserTournamentRefreshUserTournament");
            var request = new Request("refreshUserTournament", UniversalResponse);
            Instance.SendRequest(request);
        }

        public static void UseItemBossCombat(int id, int tid)
        {
            var request = new Request("useItemBossCombat", UniversalResponse);
            request.AddData("combat_id", id);
            request.AddData("item_tid", tid);
            Instance.SendRequest(request);
        }

        public static void RemoveBossCombatRequest(int id)
        {
            // Sends rejectBossCombatRequest for the combat id.
            var request = new Request("rejectBossCombatRequest", UniversalResponse);
            request.AddData("combat_id", id);
            Instance.SendRequest(request);
        }

        public static void DoubleGold()
        {
            var request = new Request("doubleGoldForWatchingVideo", UniversalResponse);
            Instance.SendRequest(request);
        }

        /// <summary>
        /// A failed check leaves CompleteLogin false, and any earlier value has already been
        /// cleared by Login.
        /// </summary>
        private static void LoginResponse(object obj)
        {
            CompleteLogin = CheckData(obj);
        }

        /// <summary>
        /// The argument is raw text, so CheckData runs in XML mode and signs with uid "0". The
        /// loader is destroyed whether or not the check passed, so another attempt needs a new
        /// GetTemplates call.
        /// </summary>
        private static void GetTemplatesResponse(string obj)
        {
            CompleteLoadTemplates = CheckData(obj, true);
            if (_xmlDataLoader != null)
            {
                _xmlDataLoader.Destruct();
                _xmlDataLoader = null;
            }
        }

        /// <summary>
        /// Both flags receive the same result. The boss-combat view state is then recomputed from
        /// CombatController after CheckData, whatever the result was.
        /// </summary>
        private static void FirstRequestResponse(object obj)
        {
            CompleteFirstRequest = CompleteLoadData = CheckData(obj);
            CombatController.SetViewBossCombatComplete(CombatController.IsCompleteBossCombat());
        }

        /// <summary>
        /// The boolean result is discarded. Any effect comes from CheckData's AppData updates and
        /// events.
        /// </summary>
        private static void UniversalResponse(object obj)
        {
            CheckData(obj);
        }

        /// <summary>
        /// The argument is ignored. Every error reported by the turn shows the same translated
        /// connection error with BAD_REQUEST.
        /// </summary>
        private static void ErrorResponse(object obj)
        {
            App.Errors.Error.ConnectionError(Localization.Lang.Transl("Connection error"), App.Errors.ErrorCode.BAD_REQUEST);
        }

        #region Temporary functions

        /// <summary>
        /// Shows the translated error with the given code. Only when a Request is supplied is it
        /// recorded on the turn, which SendErrorRequests then resends. Signature and null-data
        /// failures pass null, so they are shown but never resent.
        /// </summary>
        private static void ShowError(int errorCode, Request request)
        {
            // show window with error
            App.Errors.Error.ConnectionError(Localization.Lang.Transl("Server request error!"), errorCode);
            if (request != null)
            {
                // add last failed request to cache
                Instance._turn.AddRequestWithError(request);
            }
        }

        /// <summary>
        /// Returns true only after a response passes every check. The steps run in order: get the
        /// text, reject an empty one, parse the outer JSON, require a response field, optionally
        /// un-gzip, verify the signature, reject a null inner body, check both server result flags.
        /// Only then are the data sections applied, so a failure at any step leaves AppData
        /// untouched. isXml switches the text source and the signing uid.
        /// </summary>
        private static bool CheckData(object result, bool isXml = false)
        {
            Request request = null;
            string requestResult = string.Empty;
            if (isXml)
            {
                // In XML mode there is no Request, so any failure below passes null to ShowError
                // and nothing is recorded for a resend.
                requestResult = (string)result;
            }
            else
            {
                // Anything that is not a Request, including null, becomes null through as and is
                // reported as REQUEST_IS_NULL.
                request = result as Request;
                if (request == null)
                {
                    ShowError(App.Errors.ErrorCode.REQUEST_IS_NULL, null);
                    return false;
                }
                requestResult = request.Result;
            }

            // Null and "" are both rejected, and the request is recorded for a resend.
            if (string.IsNullOrEmpty(requestResult))
            {
                ShowError(App.Errors.ErrorCode.SERVER_DATA_IS_EMPTY, request);
                return false;
            }

            Dictionary<string, object> mediumData = null;

            // deserialize server request in list
            Dictionary<string, object> data = Json.Deserialize(requestResult) as Dictionary<string, object>;
            // Valid JSON whose top level is not an object, such as an array, also ends up null
            // here.
            if (data == null)
            {
                ShowError(App.Errors.ErrorCode.SERVER_DATA_NOT_DESERIALIZE, request);
                return false;
            }

            // get response from data
            if (!data.ContainsKey("response"))
            {
                ShowError(App.Errors.ErrorCode.SERVER_DATA_NOT_RESPONSE, request);
                return false;
            }

            // The response field is turned into a string. With gzip enabled it is treated as
            // compressed text and expanded before it is parsed and signed.
            string content = data["response"].ToString();
            if (Config.GzipServerResponse)
            {
                content = GZip.UnGZip(content);
            }

            // Parsed before the signature check, but a null result is reported only after the
            // signature passes. A tampered body therefore reports the signature error first.
            mediumData = Json.Deserialize(content) as Dictionary<string, object>;

            // Example: before InitUser, _uid is "", so an envelope uid of "42" is used as the key.
            // Once InitUser has run, the envelope uid is ignored. XML mode always uses "0".
            string uidString = instance._uid;
            if (instance._uid == string.Empty && data.ContainsKey("uid"))
            {
                uidString = data["uid"].ToString();
            }
            if (isXml)
            {
                uidString = "0";
            }

            // The envelope must carry sig. It is compared with a signature computed over the inner
            // content, after decompression, and the signing uid.
            if (Protector.GetSignature(content, uidString) != data["sig"].ToString())
            {
                ShowError(App.Errors.ErrorCode.SERVER_DATA_INCORRECT_SIGNATURE, null);
                return false;
            }
            
            if (mediumData == null)
            {
                ShowError(App.Errors.ErrorCode.SERVER_DATA_IS_NULL, null);
                return false;
            }

            // A response_result of the string "false" stops processing. The request is recorded
            // for a resend and the server's own error text is shown, so none of the sections below
            // are applied.
            if (mediumData.ContainsKey("response") && mediumData["response"] != null)
            {
                Dictionary<string, object> responseDict =
                    mediumData["response"] as Dictionary<string, object>;
                if (responseDict != null)
                {
                    if ((string)responseDict["response_result"] == "false")
                    {
                        Instance._turn.AddRequestWithError(request);
                        App.Errors.Error.ConnectionError((string)responseDict["response_error_data"], App.Errors.ErrorCode.INTERNAL_SERVER_ERROR);
                        return false;
                    }
                }
            }

            // Session failures are handled the same way as the general response check above, using
            // the session dictionary's error text.
            if (mediumData.ContainsKey("user_session_response") && mediumData["user_session_response"] != null)
            {
                Dictionary<string, object> responseSessionDict =
                    mediumData["user_session_response"] as Dictionary<string, object>;
                if (responseSessionDict != null)
                {
                    if ((string)responseSessionDict["response_result"] == "false")
                    {
                        Instance._turn.AddRequestWithError(request);
                        App.Errors.Error.ConnectionError((string)responseSessionDict["response_error_data"], App.Errors.ErrorCode.INTERNAL_SERVER_ERROR);
                        return false;
                    }
                }
            }

            // From here each section is applied only when its key is present and non-null, so a
            // reply holds just the sections that changed. Template and settings sections come
            // first, followed by user and combat state. Sections with listeners raise their event
            // right after the data is stored, so handlers read updated AppData.
            if (mediumData.ContainsKey("item_template_list") && mediumData["item_template_list"] != null)
            {
                App.Data.AppData.UpdateAllItemsData(mediumData["item_template_list"]);
            }

            if (mediumData.ContainsKey("character_skill_template") && mediumData["character_skill_template"] != null)
            {
                App.Data.AppData.TmplSkills = mediumData["character_skill_template"] as Dictionary<string, object>;
            }

            if (mediumData.ContainsKey("character_template_list") && mediumData["character_template_list"] != null)
            {
                App.Data.AppData.TmplCharacters = mediumData["character_template_list"] as Dictionary<string, object>;
            }

            if (mediumData.ContainsKey("settings") && mediumData["settings"] != null)
            {
                App.Data.AppData.UpdateSettings(mediumData["settings"]);
            }

            // The message list is replaced as a whole, not merged, before ServerMessages is
            // raised.
            if (mediumData.ContainsKey("message") && mediumData["message"] != null)
            {
                App.Data.AppData.MessageList = mediumData["message"] as Dictionary<string, object>;
                AppEvents.Dispatch(AppEventType.ServerMessages);
            }

            // Updates the user and raises ServerUser, which runs before the character list and
            // items that follow in this same pass.
            if (mediumData.ContainsKey("user") && mediumData["user"] != null)
            {
                App.Data.AppData.UpdateUser(mediumData["user"]);
                AppEvents.Dispatch(AppEventType.ServerUser);
            }

            if (mediumData.ContainsKey("character_list") && mediumData["character_list"] != null)
            {
                App.Data.AppData.UpdateCharacterList(mediumData["character_list"]);
                AppEvents.Dispatch(AppEventType.ServerCharacters);
            }

            if (mediumData.ContainsKey("items") && mediumData["items"] != null)
            {
                App.Data.AppData.UpdateItemList(mediumData["items"]);
                AppEvents.Dispatch(AppEventType.ServerItems);
            }

            if (mediumData.ContainsKey("shop_list") && mediumData["shop_list"] != null)
            {
                App.Data.AppData.UpdateShopList(mediumData["shop_list"]);
            }

            if (mediumData.ContainsKey("battleship_list") && mediumData["battleship_list"] != null)
            {
                App.Data.AppData.UpdateBattleShipData(mediumData["battleship_list"]);
            }

            if (mediumData.ContainsKey("campaign_list") && mediumData["campaign_list"] != null)
            {
                App.Data.AppData.UpdateLocationData(mediumData["campaign_list"]);
            }

            if (mediumData.ContainsKey("campaign_galaxy_list") && mediumData["campaign_galaxy_list"] != null)
            {
                App.Data.AppData.UpdateGalaxyList(mediumData["campaign_galaxy_list"]);
            }

            if (mediumData.ContainsKey("slot_mashine_template_list") && mediumData["slot_mashine_template_list"] != null)
            {
                App.Data.AppData.UpdateSpinData(mediumData["slot_mashine_template_list"]);
            }

            if (mediumData.ContainsKey("personage_template_list") && mediumData["personage_template_list"] != null)
            {
                App.Data.AppData.UpdatePersonageListData(mediumData["personage_template_list"]);
            }

            if (mediumData.ContainsKey("character_first_choice") && mediumData["character_first_choice"] != null)
            {
                App.Data.AppData.UpdateFirstChoiceData(mediumData["character_first_choice"]);
            }

            // Combat data is stored before ServerCombat is raised. The unexpected-finish step near
            // the end can replace it again within the same response.
            if (mediumData.ContainsKey("combat_list_obj") && mediumData["combat_list_obj"] != null)
            {
                App.Data.AppData.UpdateCombatData(mediumData["combat_list_obj"]);
                AppEvents.Dispatch(AppEventType.ServerCombat);
            }

            if (mediumData.ContainsKey("quests") && mediumData["quests"] != null)
            {
                App.Data.AppData.UpdateQuestData(mediumData["quests"]);
                AppEvents.Dispatch(AppEventType.ServerQuests);
            }

            if (mediumData.ContainsKey("combat_finish_obj") && mediumData["combat_finish_obj"] != null)
            {
                App.Data.AppData.ParseFinishCombat(mediumData["combat_finish_obj"]);
                AppEvents.Dispatch(AppEventType.ServerFinishCombat);
            }

            if (mediumData.ContainsKey("currency") && mediumData["currency"] != null)
            {
                App.Data.AppData.UpdateBankData(mediumData["currency"]);
            }

            if (mediumData.ContainsKey("advice_template_list") && mediumData["advice_template_list"] != null)
            {
                App.Data.AppData.UpdateAdviceData(mediumData["advice_template_list"]);
            }

            if (mediumData.ContainsKey("combat_status_obj") && mediumData["combat_status_obj"] != null)
            {
                App.Data.AppData.UpdateCombatStatus(mediumData["combat_status_obj"]);
                AppEvents.Dispatch(AppEventType.ServerCombatStatus);
            }

            if (mediumData.ContainsKey("boss_combat_status_obj") && mediumData["boss_combat_status_obj"] != null)
            {
                App.Data.AppData.UpdateBossCombatStatus(mediumData["boss_combat_status_obj"]);
                AppEvents.Dispatch(AppEventType.ServerBossCombatStatus);
            }

            if (mediumData.ContainsKey("boss_combat_request") && mediumData["boss_combat_request"] != null)
            {
                App.Data.AppData.UpdateCombatRequest(mediumData["boss_combat_request"]);
                AppEvents.Dispatch(AppEventType.ServerCombatRequest);
            }

            if (mediumData.ContainsKey("boss_combat_result") && mediumData["boss_combat_result"] != null)
            {
                App.Data.AppData.UpdateBossCombatResult(mediumData["boss_combat_result"]);
                AppEvents.Dispatch(AppEventType.ServerCombatResult);
            }

            if (mediumData.ContainsKey("boss_combat_user_list") && mediumData["boss_combat_user_list"] != null)
            {
                App.Data.AppData.UpdateBossCombatUserList(mediumData["boss_combat_user_list"]);
                AppEvents.Dispatch(AppEventType.ServerBossCombatUsers);
            }

            if (mediumData.ContainsKey("tournament_list") && mediumData["tournament_list"] != null)
            {
                App.Data.AppData.UpdateTournamentRating(mediumData["tournament_list"]);
            }

            if (mediumData.ContainsKey("arena_enemy_list") && mediumData["arena_enemy_list"] != null)
            {
                App.Data.AppData.UpdateTournamentEnemies(mediumData["arena_enemy_list"]);
            }

            // The tournament rating and enemy sections above raise no event of their own.
            // ServerTournament is raised only when the league templates arrive.
            if (mediumData.ContainsKey("league_template_list") && mediumData["league_template_list"] != null)
            {
                App.Data.AppData.UpdateLeagueData(mediumData["league_template_list"]);
                AppEvents.Dispatch(AppEventType.ServerTournament);
            }

            if (mediumData.ContainsKey("user_pvp_arena_info") && mediumData["user_pvp_arena_info"] != null)
            {
                App.Data.AppData.UpdateUserTournament(mediumData["user_pvp_arena_info"]);
            }

            if (mediumData.ContainsKey("friend_list") && mediumData["friend_list"] != null)
            {
                App.Data.AppData.UpdateFriendList(mediumData["friend_list"]);
            }

            if (mediumData.ContainsKey("instant_complete_price_template_list") && mediumData["instant_complete_price_template_list"] != null)
            {
                App.Data.AppData.UpdateAcceleratePriceList(mediumData["instant_complete_price_template_list"]);
            }

            if (mediumData.ContainsKey("research_template_list") && mediumData["research_template_list"] != null)
            {
                App.Data.AppData.UpdateResearchList(mediumData["research_template_list"]);
            }

            if (mediumData.ContainsKey("user_research") && mediumData["user_research"] != null)
            {
                App.Data.AppData.UpdateResearchData(mediumData["user_research"]);
                AppEvents.Dispatch(AppEventType.ServerResearch);
            }

            // Animation updates raise ServerResearch, the same event as user_research, so research
            // listeners also run for them.
            if (mediumData.ContainsKey("user_animation") && mediumData["user_animation"] != null)
            {
                App.Data.AppData.UpdateUserAnimations(mediumData["user_animation"]);
                AppEvents.Dispatch(AppEventType.ServerResearch);
            }

            if (mediumData.ContainsKey("chat") && mediumData["chat"] != null)
            {
                App.Data.AppData.UpdateChat(mediumData["chat"]);
                AppEvents.Dispatch(AppEventType.ServerChat);
            }

            if (mediumData.ContainsKey("laboratory_template_list") && mediumData["laboratory_template_list"] != null)
            {
                App.Data.AppData.UpdateLaboratoryData(mediumData["laboratory_template_list"]);
            }

            if (mediumData.ContainsKey("user_letter") && mediumData["user_letter"] != null)
            {
                App.Data.AppData.UpdateLetterData(mediumData["user_letter"]);
            }

            if (mediumData.ContainsKey("user_staff") && mediumData["user_staff"] != null)
            {
                App.Data.AppData.UpdateStaffData(mediumData["user_staff"]);
            }

            if (mediumData.ContainsKey("user_combat_item") && mediumData["user_combat_item"] != null)
            {
                App.Data.AppData.UpdateCombatItem(mediumData["user_combat_item"]);
            }

            if (mediumData.ContainsKey("achievement_template_list") && mediumData["achievement_template_list"] != null)
            {
                App.Data.AppData.UpdateAchivData(mediumData["achievement_template_list"]);
            }

            if (mediumData.ContainsKey("user_achievement_list") && mediumData["user_achievement_list"] != null)
            {
                App.Data.AppData.UpdateUserAchiv(mediumData["user_achievement_list"]);
                AppEvents.Dispatch(AppEventType.ServerAchiv);
            }

            if (mediumData.ContainsKey("new_character_tid") && mediumData["new_character_tid"] != null)
            {
                App.Data.AppData.SetNewCharacter(mediumData["new_character_tid"]);
                AppEvents.Dispatch(AppEventType.ServerNewCharacter);
            }

            if (mediumData.ContainsKey("research_complete") && mediumData["research_complete"] != null)
            {
                App.Data.AppData.UpdateResearchComplete(mediumData["research_complete"]);
                AppEvents.Dispatch(AppEventType.ServerResearchComplete);
            }

            if (mediumData.ContainsKey("user_sp_list") && mediumData["user_sp_list"] != null)
            {
                App.Data.AppData.UpdateSpecialProposition(mediumData["user_sp_list"]);
                AppEvents.Dispatch(AppEventType.ServerSpecialProposition);
            }

            if (mediumData.ContainsKey("daily_login_reward_list") && mediumData["daily_login_reward_list"] != null)
            {
                App.Data.AppData.UpdateDailyReward(mediumData["daily_login_reward_list"]);
            }

            // The purchase list is passed to the statistics code rather than stored in AppData.
            if (mediumData.ContainsKey("successful_purchase_list") && mediumData["successful_purchase_list"] != null)
            {
                App.Statistic.FuseBox.IosPurchase(mediumData["successful_purchase_list"]);
            }

            if (mediumData.ContainsKey("character_first_choice_pack") && mediumData["character_first_choice_pack"] != null)
            {
                App.Data.AppData.UpdateCharacterPack(mediumData["character_first_choice_pack"]);
            }

            // CAUTION: should be last because it clear combat data
            if (mediumData.ContainsKey("unexpected_finish_combat") && mediumData["unexpected_finish_combat"] != null)
            {
                // The event is raised before the combat, result and status objects are replaced
                // with new empty ones.
                AppEvents.Dispatch(AppEventType.ServerUnexpectedFinishCombat);
                App.Data.AppData.Combat = new CombatData();
                App.Data.AppData.CombatResult = new CombatResultData();
                App.Data.AppData.CombatStatus = new CombatStatusData();
            }

            // This signature section is a control message, unrelated to the envelope sig checked
            // above. Only type "event" with value "hide_shadow" has an effect, raising HideShadow.
            // Any other type or value is ignored.
            if (mediumData.ContainsKey("signature") && mediumData["signature"] != null)
            {
                var s = mediumData["signature"] as Dictionary<string, object>;
                if (s.ContainsKey("type") && (string)s["type"] == "event")
                {
                    if (s.ContainsKey("value") && (string)s["value"] == "hide_shadow")
                    {
                        AppEvents.Dispatch(AppEventType.HideShadow);
                    }
                }
            }

            // Reached only when every check above passed and all sections present have been
            // applied.
            return true;
        }
        #endregion
    }
}
