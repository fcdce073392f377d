using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using App.Controller.User;
using App.Controller.Advice;
using App.Controller.Items;
using App.Controller.Skills;
using App.Controller.Characters;
using App.Controller.Combat;
using App.Controller.Shop;
using App.Controller.Achievement;
using App.Controller.Locations;
using App.Controller.Quests;
using App.Controller.Tournament;
using App.Controller.Social;
using App.Controller.Spin;
using App.Controller.Staff;
using App.Controller.DailyReward;
using App.Controller.Currency;
using App.Controller.Laboratory;
using App.Controller.Letters;
using App.Controller.SpecialProposition;
using App.Controller.Purchases;
using KongregateApi;

namespace App.Data
{
	/// <summary>
	/// Static store read and written by controllers across the app. Most update methods assign a
	/// new list or dictionary to their field instead of clearing the old one, so a reference taken
	/// before an update keeps pointing at the stale collection.
	/// </summary>
	public static class AppData
	{
		/// <summary>
		/// ID - logic
		/// </summary>
		public static Dictionary<string, object> TmplCharacters = new Dictionary<string, object>();
		/// <summary>
		/// ID - logic
		/// </summary>
		public static Dictionary<string, object> TmplItems = new Dictionary<string, object>();

		/// <summary>
		/// ID - logic
		/// </summary>
		public static Dictionary<string, object> TmplSkills = new Dictionary<string, object>();
		
		//system messages
		public static Dictionary<string, object> MessageList = new Dictionary<string, object>();
		/// <summary>
		/// Starts as null, unlike the other fields, which start as empty instances.
		/// </summary>
		public static Dictionary<string, object> CombatWin = null;
	
		/// <summary>
		/// UpdateUser writes into this one instance rather than replacing it, so references to User
		/// stay current across updates.
		/// </summary>
		public static UserData User = new UserData();

		/// <summary>
		/// Rebuilt as a new object by UpdateCharacterInTeam each time CharacterList is refreshed.
		/// </summary>
		public static CharTeamData UserTeam = new CharTeamData();
		/// <summary>
		/// Reset by UpdateCombatData and shares its CharacterData instances with
		/// Combat.EnemyCharacters.
		/// </summary>
		public static CharTeamData EnemyTeam = new CharTeamData();
		/// <summary>
		/// Starts as an empty CharacterData and no method here writes to it.
		/// </summary>
		public static CharacterData GuestCharacter = new CharacterData();
		
		/// <summary>
		/// Characters the user owns; UpdateCharacterList marks each one with InUser.
		/// </summary>
		public static List<CharacterData> CharacterList = new List<CharacterData>();
		/// <summary>
		/// Characters offered as a first choice, parsed with every skill at its maximum level
		/// unless open_skill says otherwise.
		/// </summary>
		public static List<CharacterData> FirstChoiceList = new List<CharacterData>();

		/// <summary>
		/// Built by UpdateBattleShipData; each ship carries its own ItemData copies with counts.
		/// </summary>
		public static List<BattleShipData> BattleShipList = new List<BattleShipData>();
		
		/// <summary>
		/// One ItemData per entry in TmplItems, rebuilt by UpdateAllItemsData; counts and Id are
		/// left at their defaults.
		/// </summary>
		public static List<ItemData> AllItemList = new List<ItemData>();

		/// <summary>
		/// The user's inventory, with Id and Count taken from the server; entries whose tid is
		/// missing from TmplItems are dropped.
		/// </summary>
		public static List<ItemData> ItemList = new List<ItemData>();

		/// <summary>
		/// Sorted by Id ascending after every UpdateQuestData call.
		/// </summary>
		public static List<QuestData> QuestList = new List<QuestData>();

		/// <summary>
		/// Quest dialogue characters, keyed only by the PersTid inside each entry.
		/// </summary>
		public static List<QuestPersonageData> PersonageList = new List<QuestPersonageData>();

		/// <summary>
		/// Regular spin outcomes read from the "common_game" section.
		/// </summary>
		public static List<SpinData> SpinList = new List<SpinData>();
		/// <summary>
		/// Bonus spin outcomes read from the "bonus_game" section, without drop chance.
		/// </summary>
		public static List<SpinData> SpinBonusGameList = new List<SpinData>();

		/// <summary>
		/// Keyed by shop_tid; shops whose tid parses to 0 are not stored.
		/// </summary>
		public static Dictionary<int, ShopData> ShopList = new Dictionary<int, ShopData>();

		/// <summary>
		/// Replaced on each UpdateCombatData call, even when the argument is not a dictionary.
		/// </summary>
		public static CombatData Combat = new CombatData();
		/// <summary>
		/// Replaced on each ParseFinishCombat call before parsing, so a bad response leaves an
		/// empty result.
		/// </summary>
		public static CombatResultData CombatResult = new CombatResultData();

		/// <summary>
		/// After UpdateSpinData this is the last entry parsed, or a fresh empty SpinData when none
		/// were.
		/// </summary>
		public static SpinData Spin = new SpinData();

		/// <summary>
		/// Keyed by location id; every Open flag is false until UpdateUserPoints runs.
		/// </summary>
		public static Dictionary<int, LocationData> LocationList = new Dictionary<int, LocationData>();
		/// <summary>
		/// Sorted by Id; each galaxy's LocationsList points at the same LocationData objects held
		/// in LocationList.
		/// </summary>
		public static List<GalaxyData> GalaxyList = new List<GalaxyData>();
		
		/// <summary>
		/// Keyed by the top-level section name of the bank response; after a successful
		/// UpdateBankData the "donate", "gold" and "energy" keys are always present.
		/// </summary>
		public static Dictionary<string, List<BankData>> BankList = new Dictionary<string, List<BankData>>();

		/// <summary>
		/// Hints built by UpdateAdviceData in server order.
		/// </summary>
		public static List<AdviceData> AdviceList = new List<AdviceData>();
		
		/// <summary>
		/// Unlike most lists, UpdateChat keeps entries whose Type is nonzero across calls and only
		/// swaps out type-0 messages.
		/// </summary>
		public static List<ChatMessageData> Chat = new List<ChatMessageData>();
		/// <summary>
		/// Боевые запросы
		/// </summary>
		public static List<CombatRequestData> CombatRequests = new List<CombatRequestData>();

		/// <summary>
		/// Состояние боя
		/// </summary>
		public static CombatStatusData CombatStatus = new CombatStatusData();
		/// <summary>
		/// Список активных боссов
		/// </summary>
		public static List<BossCombatStatusData> BossCombatStatusList = new List<BossCombatStatusData>();
		/// <summary>
		/// Гости для воспроизведения
		/// </summary>
		public static List<BossCombatUserData> BossCombatUsers = new List<BossCombatUserData>();
		/// <summary>
		/// Результаты поверженных
		/// </summary>
		public static List<BossCombatResultData> BossCombatResult = new List<BossCombatResultData>();
		/// <summary>
		/// Турнир
		/// </summary>
		public static TournamentData Tournament = new TournamentData();
		
		/// <summary>
		/// Пользователь Kongregate
		/// </summary>
		public static KongUserData KongUser = new KongUserData();
		/// <summary>
		/// Friends List
		/// </summary>
		public static List<FriendData> FriendList = new List<FriendData>();

		/// <summary>
		/// Список всех исследований
		/// </summary>
		public static List<ResearchData> ResearchList = new List<ResearchData>();
		/// <summary>
		/// Исследования пользователя
		/// </summary>
		public static List<ResearchData> UserResearchList = new List<ResearchData>();
		/// <summary>
		/// Лаборатория
		/// </summary>
		public static List<LaboratoryData> LaboratoryList = new List<LaboratoryData>();
		/// <summary>
		/// Письма
		/// </summary>
		public static List<LetterData> LetterList = new List<LetterData>();
		/// <summary>
		/// Сотрудники
		/// </summary>
		public static List<StaffData> StaffList = new List<StaffData>();

		/// <summary>
		/// Item tids for five combat slots, in slot order slot_1 to slot_5.
		/// </summary>
		public static List<int> CombatItems = new List<int>();
		
		/// <summary>
		/// Definitions from UpdateAchivData; UpdateUserAchiv then writes progress into these same
		/// objects.
		/// </summary>
		public static List<AchivData> AchivList = new List<AchivData>();
		
		/// <summary>
		/// Rebuilt by UpdateSpecialProposition, with a local timestamp stored next to the server
		/// time.
		/// </summary>
		public static List<SpecialPropositionData> SpecialPropositionList = new List<SpecialPropositionData>();
		/// <summary>
		/// Награды за ежедневный вход
		/// </summary>
		public static List<DailyRewardData> DailyRewardList = new List<DailyRewardData>();
		/// <summary>
		/// Цены за ускорение
		/// </summary>
		public static List<AcceleratePriceData> AcceleratePriceList = new List<AcceleratePriceData>();
		
		/// <summary>
		/// Starts empty and is not filled by any method here.
		/// </summary>
		public static List<PurchasesData> ConsumePurchasesList = new List<PurchasesData>();

		/// <summary>
		/// Pack id mapped to a list of integer values, in the order the server sent them.
		/// </summary>
		public static Dictionary<int, List<int>> CharacterPack = new Dictionary<int, List<int>>();

		/// <summary>
		/// Zero means no new character was reported by the last SetNewCharacter call.
		/// </summary>
		public static int NewCharacterTid = 0;
		
		/// <summary>
		/// Constants used as they stand; nothing in this class reads them.
		/// </summary>
		public const int GOLD_TMPL = 11001;
		public const int DONATE_TMPL = 11002;
		
		
		/// <summary>
		/// Rebuilds the owned character list from a dictionary of character objects, then rebuilds
		/// UserTeam so the team never refers to characters from the previous list.
		/// </summary>
		public static void UpdateCharacterList(object obj)
		{
			// A new list is assigned before the null check, so a non-dictionary argument empties
			// CharacterList and the team rebuilt below is left with no characters.
			CharacterList = new List<CharacterData>();
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			if (parse != null)
			foreach (KeyValuePair<string, object> json in parse)
			{
				// ConvertToCharacterData never returns null; an entry whose template is missing
				// still gets added as an empty CharacterData.
				CharacterData character = ConvertToCharacterData(json.Value);
				character.InUser = true;
				CharacterList.Add(character);
			}
			
			// Must run after the list is filled, because team membership is resolved by matching
			// ids against CharacterList.
			UpdateCharacterInTeam();
		}
		
		/// <summary>
		/// Builds UserTeam in two passes: first the characters whose Id appears in User.CharList,
		/// in slot order, then every ally NPC in CharacterList order.
		/// </summary>
		public static void UpdateCharacterInTeam()
		{
			// A fresh team object, so characters from an earlier build do not carry over.
			UserTeam = new CharTeamData();
			
			// Outer loop follows slot order, so AddCharacter receives slot 0's character first; a
			// slot holding 0 or an id not in CharacterList adds nothing.
			foreach(int id in User.CharList)
			{
				foreach(CharacterData data in CharacterList)
				{
					if (data.Id == id)
						UserTeam.AddCharacter(data);
				}
			}
			
			// Ally NPCs are appended after the chosen slots whether or not their ids are listed in
			// User.CharList.
			foreach(CharacterData data in CharacterList)
			{
				if (data.IsAllyNpc)
					UserTeam.AddCharacter(data);
			}
		}
		
		/// <summary>
		/// Возвращает данные из шаблона
		/// </summary>
		public static CharacterData GetCharacterDataByTid(int tid)
		{
			// Template keys are strings, so the int tid is converted before lookup; for example
			// tid 205 is looked up as "205".
			if (!TmplCharacters.ContainsKey(tid.ToString()))
				return null;
			
			// A template entry that is not a dictionary also yields null, so callers see the same
			// result as for a missing tid.
			Dictionary<string, object> data = TmplCharacters[tid.ToString()] as Dictionary<string, object>;
			if (data == null)
				return null;
			
			// A new object is built on every call, so callers may change level, armor or skills
			// without touching other characters with the same tid.
			CharacterData character = new CharacterData();
			// Every key read with the indexer from here on must exist in the template, or the
			// lookup throws KeyNotFoundException.
			character.Tid.Value = ToInt(data["character_tid"]);
			character.SetId = ToInt(data["set_id"]);
            character.SetId = ToInt(data["set_id"]);
			// The gold price is paired with currency id 1 and the donate price with id 2, the same
			// pairing used for battleships and research.
			character.GoldCurrency = new CurrencyData(1, ToInt(data["gold_price"]));
            character.DonateCurrency = new CurrencyData(2, ToInt(data["donate_price"]));
			character.Animation = ToString(data["animation"]);
            character.AddMoxie = ToInt(data["moxie"]);
			character.SortNum = ToInt(data["sort_num"]);
			character.Description = ToString(data["description"]);
			character.Name = ToString(data["name"]);
			// Grade is applied through SetGrade rather than a plain field, so any values that
			// method derives from the grade are set at this point.
			character.SetGrade(ToInt(data["grade"]));
			character.CardFace = ToInt(data["card_face"]);
			character.Weapon1 = ToInt(data["weapon1"]);
			character.Weapon2 = ToInt(data["weapon2"]);
			character.Weapon3 = ToInt(data["weapon3"]);

			
			return character;
		}
		
		/// <summary>
		/// Перевод в объект
		/// </summary>
		public static CharacterData ConvertToCharacterData(object obj, bool openAllSkills = false)
		{
			Dictionary<string, object> data = obj as Dictionary<string, object>;
			
			CharacterData character = null;
			
			if (data != null)
			{
				// character_tid is required; without it the indexer throws before any fallback
				// applies.
				int character_tid = ToInt(data["character_tid"]);
				
				// The template lookup comes first so that fields such as AddMoxie already hold
				// template values when the instance data is layered on.
				character = GetCharacterDataByTid(character_tid);
				if (character == null)
					return new CharacterData();
				
				// id is optional, for example in mission ally NPC entries; without it Id keeps
				// whatever default CharacterData gives it.
				if (data.ContainsKey("id"))
					character.Id = ToInt(data["id"]);
				// uid, level, exp, skill_points, stamina, defense, attack, armor and open_skill
				// are read without a ContainsKey check and must be present.
				character.Uid = ToString(data["uid"]);
				character.Level.Value = ToInt(data["level"]);
				character.Exp.Value = ToInt(data["exp"]);

				if (data.ContainsKey("start_prev_level_exp"))
					character.StartPrevLevelExp = ToInt((data["start_prev_level_exp"]));
				
				if (data.ContainsKey("start_level_exp"))
					character.StartLevelExp = ToInt(data["start_level_exp"]);
				
				if (data.ContainsKey("end_level_exp"))
					character.EndLevelExp = ToInt(data["end_level_exp"]);
				character.SkillPoints.Value = ToInt(data["skill_points"]);
				character.StaminaBase.Value = ToInt(data["stamina"]);
				character.DefenseBase.Value = ToInt(data["defense"]);
				character.AttackBase.Value = ToInt(data["attack"]);
				
				// Adds to the template moxie instead of replacing it: a template moxie of 5 and a
				// mod_moxie of 3 give AddMoxie 8.
				if (data.ContainsKey("mod_moxie"))
					character.AddMoxie += ToInt(data["mod_moxie"]);
				
				if (data.ContainsKey("combat_energy"))
					character.Energy.Value = ToInt(data["combat_energy"]);

				if (data.ContainsKey("energy"))
					character.MaxEnergy.Value = ToInt(data["energy"]);

				if (data.ContainsKey("last_update_energy"))
					character.LastUpdateEnergy = ToInt (data["last_update_energy"]);

				if (data.ContainsKey("server_time"))
					character.ServerTime = ToInt (data["server_time"]);
				
				if (data.ContainsKey("rank"))
					character.Rank = ToInt (data["rank"]);
				
				// Only the integer 1 counts as a pack; any other value, or a non-integer value
				// that ToInt turns into 0, gives false.
				if (data.ContainsKey("random_pack"))
					character.IsPack = ToInt (data["random_pack"]) == 1;
				
				if (data.ContainsKey("random_pack_num"))
					character.PackNum = ToInt (data["random_pack_num"]);
				
				
				// Local Unity time at parse, floored to whole seconds, stored next to the
				// ServerTime read above.
				character.AddServerTime = Mathf.FloorToInt(Time.time);
				
				if (data.ContainsKey("estimated_installation_time"))
					character.UpgradeCompleteTime = ToInt (data["estimated_installation_time"]);

				if (data.ContainsKey("estimated_recharge_time"))
					character.RechargeCompleteTime = ToInt (data["estimated_recharge_time"]);

				// ToFloat unboxes a double, so scale_ratio must arrive as a floating-point value.
				if (data.ContainsKey("scale_ratio"))
					character.ScaleRatio = ToFloat (data["scale_ratio"]);
				
				// ToBool unboxes directly, so is_ally must arrive as a JSON boolean rather than 0
				// or 1.
				if (data.ContainsKey("is_ally"))
					character.IsAllyNpc = ToBool (data["is_ally"]);

				if (data.ContainsKey("card_count"))
					character.CardCount = ToInt (data["card_count"]);
				
				// All three lists are recreated so a template object never shares armor lists with
				// another character; ArmorBackUp is left empty here.
				character.Armor = new List<ItemData>();
				character.ArmorBackUp = new List<ItemData>();
				character.InstallArmor = new List<ItemData>();
				
				// When armor is a dictionary, each of slot_1 to slot_5 must be present; a tid
				// missing from TmplItems puts null in that slot, so the list length stays at five.
				Dictionary<string, object> dict = data["armor"] as Dictionary<string, object>;
				if (dict != null)
				{
					for(int i = 0; i < 5; i++)
					{
						int item_tid = ToInt(dict["slot_"+(i+1)]);		
						character.Armor.Add(GetItemByTid(item_tid));
					}
				}
				else//set false data
				{
					// With no armor dictionary the list is padded with five nulls, so code
					// indexing slots 0 to 4 still finds an entry.
					for(int i = 0; i < 5; i++)
					{
						character.Armor.Add(null);		
					}
				}
				
				// cancel_item_list is optional, and unlike armor each slot key is checked
				// separately; a missing slot becomes null.
				Dictionary<string, object> install_armor = null;
				if (data.ContainsKey("cancel_item_list"))
					install_armor 	= data["cancel_item_list"] as Dictionary<string, object>;
				if (install_armor != null)
				{
					for(int i = 0; i < 5; i++)
					{
						if (install_armor.ContainsKey("slot_"+(i+1)))
						{
							int item_tid = ToInt(install_armor["slot_"+(i+1)]);		
							character.InstallArmor.Add(GetItemByTid(item_tid));
						}
						else 
						{
							character.InstallArmor.Add(null);
						}
					}
				}
				else//set false data
				{
					// Padding keeps InstallArmor at five entries, the same shape as Armor.
					for(int i = 0; i < 5; i++)
					{
						character.InstallArmor.Add(null);		
					}
				}

				//SKILLS
				GetAllSkills(character, data["open_skill"] as Dictionary<string, object>, openAllSkills);
			}
			
			// Covers the case where obj was not a dictionary and character was never assigned.
			return character ?? new CharacterData();
		}

		/// <summary>
		/// Parses the start of a combat: resets Combat and EnemyTeam, reads combat ids and options,
		/// the user's combat items and the enemy characters.
		/// </summary>
		public static void UpdateCombatData(object obj)
		{
			// Both fields are reset before the null check, so a non-dictionary response clears any
			// previous combat.
			Combat = new CombatData();
			EnemyTeam = new CharTeamData();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			if (parse == null)
				return;
			
			Combat.Continue = false;

			// combat_id and mission_id are required keys; the rest are optional.
			Combat.Id = ToInt(parse["combat_id"]);
			Combat.MissionId = ToInt(parse["mission_id"]);
			if (parse.ContainsKey("emeny_uid"))
				Combat.EnemyUid = ToInt(parse["emeny_uid"]);
			
			// Only the integer 1 sets IsReturn; missing or any other value leaves it false.
			if (parse.ContainsKey("is_return"))
				Combat.IsReturn = ToInt(parse["is_return"]) == 1;
			else Combat.IsReturn = false;

			if (parse.ContainsKey("point_bg"))
				Combat.PointBg = ToString(parse["point_bg"]);
			
			// An empty list is assigned first so UserItems is never null, even without
			// user_combat_item.
			Combat.UserItems = new List<ItemData>();
			if (parse.ContainsKey("user_combat_item"))
				Combat.UserItems = ParseNeedItems(parse["user_combat_item"]);
			
			Combat.EnemyCharacters = new List<CharacterData>();
			if (parse.ContainsKey("enemy_character_list"))
			{
				Dictionary<string, object> enemies = parse["enemy_character_list"] as Dictionary<string, object>;
				if (enemies != null)
				{
					foreach (KeyValuePair<string, object> json in enemies)
					{
						// Each enemy goes through the full character conversion, so enemy
						// templates and skills must already be loaded.
						CharacterData character = ConvertToCharacterData(json.Value);
						EnemyTeam.AddCharacter(character);
						// The same CharacterData instance goes into EnemyTeam and
						// Combat.EnemyCharacters, so a change through one is seen through the
						// other.
						Combat.EnemyCharacters.Add(character);
					}
				}
			}
		}

		
		/// <summary>
		/// Parses the end-of-combat response into CombatResult: time, reward item, award, victory
		/// flag and one result per character.
		/// </summary>
		public static void ParseFinishCombat(object obj)
		{
			// Reset before the null check, so a bad response leaves an empty result rather than
			// the previous one.
			CombatResult = new CombatResultData();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			if (parse == null)
				return;
			
			CombatResult.Time = ToInt(parse["combat_time"]);
			CombatResult.RewardItem = ToInt(parse["reward_item"]);
			// ParseAward tolerates a missing or non-dictionary value and returns an empty award;
			// the "reward" key itself must exist.
			CombatResult.Award = ParseAward(parse["reward"]);

			// Only 1 is a victory; 0 or a non-integer value gives false.
			CombatResult.IsVictory = ToInt(parse["victory"]) == 1;
			
			Dictionary<string, object> characters = parse["character_list"] as Dictionary<string, object>;
			if (characters != null)
				foreach (KeyValuePair<string, object> json in characters)
				{
					// An entry that is not a dictionary still adds a default CharacterResultData,
					// so the count of results matches the count of entries.
					CharacterResultData character = new CharacterResultData();
					Dictionary<string, object> data = json.Value as Dictionary<string, object>;
					if (data != null)
					{
						character.Id = ToInt(data["guid"]);
						character.Exp = ToInt(data["exp"]);
						// level_up equal to 1 marks a level gained during the fight.
						character.IsNewLevel = ToInt(data["level_up"]) == 1;
						character.Damage = ToInt(data["damage"]);
					}					
					CombatResult.Characters.Add(character);
				}
		}

		/// <summary>
		/// Builds an AwardData from an optional gold/donate/rating/items dictionary; the result is
		/// never null, and a non-dictionary argument gives an empty award.
		/// </summary>
		private static AwardData ParseAward(object obj)
		{
			AwardData award = new AwardData();
			Dictionary<string, object> data = obj as Dictionary<string, object>;
			if (data != null)
			{
				if (data.ContainsKey("gold"))
					award.Gold = ToInt(data["gold"]);
				if (data.ContainsKey("donate"))
					award.Donate = ToInt(data["donate"]);
				if (data.ContainsKey("rating"))
					award.Rating = ToInt(data["rating"]);
				if (data.ContainsKey("items"))
				{
					// Item keys are tids and values are counts: {"items":{"3005":2}} adds one
					// ItemData for tid 3005 with Count 2, if that tid exists in TmplItems.
					Dictionary<string, object> items = data["items"] as Dictionary<string, object>;
					if (items != null)
						foreach (KeyValuePair<string, object> json in items)
						{
							int tid = 0;
							// A key that is not a number parses to 0, which is then looked up as
							// tid "0".
							int.TryParse(json.Key, out tid);
							ItemData item = GetItemByTid(tid);
							// Unknown tids are skipped silently, so the award may list fewer items
							// than the response.
							if (item != null)
							{
								item.Count.Value = ToInt(json.Value);
								award.Items.Add(item);
							}
						}
				}
			}
			return award;
		}
		
		/// <summary>
		/// Builds one SkillData level entry from a skill template dictionary and sets its Level
		/// from the character's open skills. obj must be a dictionary with every key read below
		/// present.
		/// </summary>
		public static SkillData ObjectToSkillData(CharacterData character, object obj, bool openAllSkills = false)
		{
			Dictionary<string, object> data = obj as Dictionary<string, object>;
			SkillData skill = new SkillData();
			skill.Character = character;
			skill.Id 	= ToInt(data["id"]);
			skill.Tid 	= ToInt(data["tid"]);
			skill.Title	= ToString(data["title"]);
			skill.Info 	= ToString(data["info"]);
			skill.NextLevelInfo = ToString(data["next_level_info"]);
			// Prefixes the numeric face id: effect_face 7 gives "effect-7".
			skill.EffectFace = "effect-" + ToInt(data["effect_face"]);
			skill.Face 	= ToInt(data["face"]);
			skill.Type 	= ToString(data["type"]);
			skill.Num	= ToInt(data["num"]);
			skill.CombatNum = ToInt(data["combat_num"]);
			skill.Anim = ToInt(data["anim"]);
			skill.DistanceType = ToInt(data["distance_type"]);
			skill.RequiredLevel = ToInt(data["req_level"]);
			skill.RequiredSkill = ToInt(data["req_skill"]);
			skill.Duration = ToInt(data["duration"]);
			// Cooldown arrives as a double and is rounded up, so 2.3 becomes 3 and 2.0 stays 2.
			skill.CoolDown = Mathf.CeilToInt((float)ToDouble(data["cooldown"]));
			skill.StartWithCoolDown = ToInt(data["start_cooldown"]) == 1;
			// Debug-only switch that removes all cooldowns from skills parsed while both flags are
			// on.
			if (Config.DebugMode && Config.SkillsNoCooldown)
			{
				skill.CoolDown = 0;
				skill.StartWithCoolDown = false;
			}
			skill.CritChanse = ToInt(data["crit_chance"]);
			skill.HitChance = ToInt(data["hit_chance"]);
			skill.SetShutDown(ToString(data["shutdown_type"]));
			
			Dictionary<string, object> skillLevels;
			// Each per-level list is created fresh so every SkillData owns its own values.
			skill.EnergyList = new LevelValue<int>();
			skill.StatMod1List = new LevelValue<float>();
			skill.StatMod2List = new LevelValue<float>();
			skill.StatMod3List = new LevelValue<float>();
			// Values are appended in the dictionary's enumeration order, which becomes the level
			// order; missing or non-dictionary sections leave that list empty.
			skillLevels = data["energy_price_obj"] as Dictionary<string, object>;
			if (skillLevels != null)
			foreach (KeyValuePair<string, object> json in skillLevels)
			{
				skill.EnergyList.Add(ToInt(json.Value));
			}
			skillLevels = data["stat_mod1_obj"] as Dictionary<string, object>;
			if (skillLevels != null)
			foreach (KeyValuePair<string, object> json in skillLevels)
			{
				skill.StatMod1List.Add(ToFloat(json.Value));
			}
			skillLevels = data["stat_mod2_obj"] as Dictionary<string, object>;
			if (skillLevels != null)
			foreach (KeyValuePair<string, object> json in skillLevels)
			{
				skill.StatMod2List.Add(ToFloat(json.Value));
			}
			skillLevels = data["stat_mod3_obj"] as Dictionary<string, object>;
			if (skillLevels != null)
			foreach (KeyValuePair<string, object> json in skillLevels)
			{
				skill.StatMod3List.Add(ToFloat(json.Value));
			}
			
			// MaxLevel comes from the template, not from the number of values in the per-level
			// lists.
			skill.MaxLevel = ToInt(data["max_level"]);
			skill.IsStaticMod = ToInt(data["static_damage"]) == 1;
			
			
			// When Level reads 1 and Num is below 2 it stays at 1; otherwise openAllSkills raises
			// it to MaxLevel. Whatever this picks, a matching open-skill entry below takes
			// priority.
			if (skill.Level == 1 && skill.Num < 2)
				skill.Level = 1;
			else
			if (openAllSkills)
				skill.Level = skill.MaxLevel;
			
			// character.OpenSkills is set by GetAllSkills before it calls this method, so open
			// levels are available here.
			if (character != null && character.OpenSkills != null)
			foreach (KeyValuePair<string, object> json in character.OpenSkills)
			{
				int id =  0;
				int.TryParse(json.Key, out id);
				// Keys of OpenSkills are skill tids and values are levels: with {"12":3}, a skill
				// whose Tid is 12 gets Level 3.
				if (id == skill.Tid)
				{
					skill.Level = ToInt(json.Value);
				}
			}
			
			skill.SetTarget(ToString(data["target"]));
			skill.SetDamageTypes(ToString(data["damage_type"]));
			skill.TriggerSkill = ToInt(data["trigger_skill"]);
			
			// tclass and effect_anim are read last but are as required as the other keys.
			skill.Class = ToString(data["tclass"]);
			skill.EffectAnim = ToString(data["effect_anim"]);
			
			return skill;
		}
		
		/// <summary>
		/// Returns the skill-group dictionary for a character template, keyed by the tid as a
		/// string, or null when the tid has no skills.
		/// </summary>
		public static Dictionary<string, object> GetSkillsByCharacter (int characterTid)
		{
			if (TmplSkills.ContainsKey(characterTid.ToString()))
				return TmplSkills[characterTid.ToString()] as Dictionary<string, object>;
			return null;
		}
		
		/// <summary>
		/// Формирует навыки персонажа
		/// </summary>
		private static void GetAllSkills(CharacterData character, Dictionary<string, object> openSkills, bool openAllSkills = false)
		{
			Dictionary<int, List<SkillData>> skillsByType = new Dictionary<int, List<SkillData>>();

			// With no character or no open_skill data the method leaves the character untouched,
			// including OpenSkills.
			if (character == null || openSkills == null)
				return;
			
			// Stored before building skills because ObjectToSkillData reads character.OpenSkills
			// to assign levels.
			character.OpenSkills = openSkills;
			
			Dictionary<string, object> skills = GetSkillsByCharacter(character.Tid.Value);
			if (skills == null)
				return;
			
			// Each value of the per-character table is a group of level entries for one skill;
			// each group must be a dictionary.
			foreach (KeyValuePair<string, object> json in skills)
			{
				Dictionary<string, object> data = json.Value as Dictionary<string, object>;
				List<SkillData> skillContainer = new List<SkillData>();
				
				foreach (KeyValuePair<string, object> json2 in data)
				{
					Dictionary<string, object> data2 = json2.Value as Dictionary<string, object>;
					// The first non-dictionary entry ends that group, so entries after it are not
					// read.
					if (data2 == null)
						break;
					skillContainer.Add(ObjectToSkillData(character, data2, openAllSkills));
				}
				if (skillContainer.Count > 0)
				{
					// The group is keyed by the Tid of its first parsed entry; two groups whose
					// first entries share a Tid make Dictionary.Add throw.
					SkillData container = skillContainer[0];
					skillsByType.Add(container.Tid, skillContainer);
				}
			}
			// Only reached when the character has a skill table; characters without one keep the
			// skills they had.
			character.SetSkills(skillsByType);
		}
			
		/// <summary>
		/// Picks one template entry per skill group and returns them keyed by entry id. With
		/// characterLevel above zero, the chosen entry is the highest-level one whose "level" is
		/// below characterLevel; otherwise it is the highest-level one whose id appears among the
		/// values of openSkills. If neither gives one, the level-1 entry is used.
		/// </summary>
		private static Dictionary<string, object> GetCharacterSkills(int characterTid, Dictionary<string, object> openSkills, int characterLevel = -1)
		{
			Dictionary<string, object> skills = GetSkillsByCharacter(characterTid);
			Dictionary<string, object> characterSkills = new Dictionary<string, object>();
			
			if (skills != null)
			{
				foreach (KeyValuePair<string, object> json in skills)
				{
					Dictionary<string, object> firstBase = null;
					Dictionary<string, object> lastBase = null;
					int lastSkillLevel = 0;
					
					Dictionary<string, object> data = json.Value as Dictionary<string, object>;
					// Counts every entry in the group, including ones that are not dictionaries,
					// and is written into entries as max_level.
					int maxLevel = data.Count;
					
					foreach (KeyValuePair<string, object> json2 in data)
					{
						Dictionary<string, object> data2 = json2.Value as Dictionary<string, object>;
						
						if (data2 == null)
							break;
						
						if (!data2.ContainsKey("max_level"))
						{
							// Writes into the shared TmplSkills dictionaries, so the added
							// max_level stays on the template for later readers.
							data2.Add("max_level", maxLevel);
						}
						
						int skillLevel = ToInt(data2["level"]);
						// Both values come from "level", so the test below compares characterLevel
						// against the entry's own level.
						int requiredLevel = ToInt(data2["level"]);
						int skillId = ToInt(data2["id"]);
						
						if (skillLevel == 1)
						{
							firstBase = data2;
							// Also written into the shared template: the level-1 entry is marked
							// open only when its num is below 2.
							firstBase["open"] = (ToInt(data2["num"]) < 2)? 1 : 0;
						}
						
						if (characterLevel > 0)
						{
							// Example with levels 1, 2, 3 and characterLevel 3: levels 1 and 2
							// pass (3 > 1, 3 > 2), level 3 does not, so level 2 is chosen; the
							// lastSkillLevel test picks the highest whatever the order.
							if (lastSkillLevel < skillLevel && characterLevel > requiredLevel)
							{
								lastBase = data2;
								// Every entry that passes is marked open in the template, not only
								// the one finally chosen.
								lastBase["open"] = 1;
								lastSkillLevel = skillLevel;
							}
						}
						else
						{
							// Here openSkills values are compared with entry ids, unlike
							// ObjectToSkillData, which reads its keys as tids.
							foreach (KeyValuePair<string, object> json3 in openSkills)
							{
								if (ToInt(json3.Value) == skillId)
								{
									if (lastSkillLevel < skillLevel)
									{
										lastBase = data2;
										lastBase["open"] = 1;
										lastSkillLevel = skillLevel;
									}
								}
							}
						}
					}
					
					// Falls back to the level-1 entry, which may carry open 0, so the result
					// always has one entry per group that had a level-1 or qualifying entry.
					if (lastBase != null)
						characterSkills[ToInt(lastBase["id"]).ToString()] = lastBase;
					else
					if (firstBase != null)
						characterSkills[ToInt(firstBase["id"]).ToString()] = firstBase;
				}
			}
			
			return characterSkills;
					
		}
		
		/// <summary>
		/// Replaces the item template table with the argument and rebuilds AllItemList from it;
		/// callers must pass a dictionary, since GetItemByTid reads TmplItems directly.
		/// </summary>
		public static void UpdateAllItemsData(object obj)
		{
			TmplItems = obj as Dictionary<string, object>;
			
			AllItemList = new List<ItemData>();
			
			if (TmplItems != null)
			foreach (KeyValuePair<string, object> json in TmplItems)
			{
				Dictionary<string, object> item = json.Value as Dictionary<string, object>;
				// Each entry needs an item_tid that is a key of the same table, or GetItemByTid
				// returns null and a null lands in AllItemList.
				AllItemList.Add(GetItemByTid(ToInt(item["item_tid"])));
			}
		}

		/// <summary>
		/// Builds a new ItemData from the item template for tid, or returns null when TmplItems has
		/// no such key. Each call returns a separate object, so callers can set Count and Id
		/// without affecting other copies.
		/// </summary>
		public static ItemData GetItemByTid(int tid)
		{
			ItemData data = null;
			if (TmplItems.ContainsKey(tid.ToString()))
			{
				Dictionary<string, object> json = TmplItems[tid.ToString()] as Dictionary<string, object>;
				data = new ItemData();
				// Id 0 marks a template copy; UpdateItemList writes the inventory id afterwards.
				data.Id = 0;
				data.Tid = ToInt(json["item_tid"]);
				data.Title = ToString(json["title"]);
				data.Info = ToString(json["info"]);
				data.Face = ToString(json["face_link"]);
				float f;
				// value must be a string or null, because ToString casts; null or text that
				// float.TryParse rejects under the current culture gives 0.
				float.TryParse(ToString(json["value"]), out f);
				data.Value = f;
				
				data.SellPrice.Value = ToInt(json["sell_price"]);
				data.RequiredLevel.Value = ToInt(json["required_level"]);
				data.Type = ToInt(json["type"]);
				data.SubType = ToInt(json["subtype"]);
				data.Grade = ToInt(json["grade"]);
				data.SkillClass = ToString(json["class_link"]);
				data.Stack = ToInt(json["stack"]);
                data.Tag = ToString(json["mod_type"]);
			}
			return data;
		}
		
		/// <summary>
		/// Reads the optional server settings; only world_open_laboratory_mission is used and it is
		/// written into Config.
		/// </summary>
		public static void UpdateSettings(object obj)
		{
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;
      		
			if (parse.ContainsKey("world_open_laboratory_mission"))
			{
				Config.WorldOpenLaboratoryMission = ToInt(parse["world_open_laboratory_mission"]);
			}
		}
		
		/// <summary>
		/// Copies the user profile into the existing User object: session, time, currencies, ship,
		/// tutorial and daily-reward state, then open missions and team slots when present.
		/// </summary>
		public static void UpdateUser(object obj)
		{
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			if (parse != null) 
			{		              
				// uid, sid, serverTime, gold, donate, current_battleship, last_free_staff,
				// finish_tutorial, num_login_day and is_daily_login_reward_available must all be
				// present.
				User.Uid = ToString(parse["uid"]);
				User.SessionId = ToString(parse["sid"]);
				User.ServerTime = ToInt(parse["serverTime"]);				
				if (parse.ContainsKey("last_boss_combat_strike"))
					User.LastBossCombatStrike = ToInt(parse["last_boss_combat_strike"]);				
				// Local Unity time in whole seconds at the moment of parsing, paired with
				// ServerTime above.
				User.UpdateTime = Mathf.FloorToInt(Time.time);
				
				User.Gold.Value = ToInt(parse["gold"]);
				User.Donate.Value = ToInt(parse["donate"]);
				
                User.ShipId = ToInt(parse["current_battleship"]);
				
				User.LastFreeStaff = ToInt(parse["last_free_staff"]);

				User.FinishTutorial = ToInt(parse["finish_tutorial"]) == 1;
                Debug.Log("is finish tutorial:" + User.FinishTutorial);
				
				User.DailyRewardDay = ToInt(parse["num_login_day"]);
				User.AvailableDailyReward = ToInt(parse["is_daily_login_reward_available"]) == 1;
				
				// UpdateUserPoints marks entries of LocationList and GalaxyList, so locations and
				// galaxies must be loaded before this for the marks to apply.
				if (parse.ContainsKey("user_points"))
					UpdateUserPoints(parse["user_points"]);
				
				if (parse.ContainsKey("current_character_array"))
				{
					Dictionary<string, object> characters = parse["current_character_array"] as Dictionary<string, object>;
					// User.CharList must already hold at least three entries; all three are zeroed
					// so a slot missing from the response ends up empty.
					User.CharList[0] = 0;
					User.CharList[1] = 0;
					User.CharList[2] = 0;
					for(int i = 0; i < 3; i++)
					{
						// Keys are slot indexes as strings: {"0":15,"2":22} gives [15, 0, 22];
						// characters must be a dictionary when the key exists.
						if (characters.ContainsKey(i.ToString()))
						User.CharList[i] = ToInt(characters[i.ToString()]);
					}
				}
				
				if (parse.ContainsKey("current_laboratory_id"))
				{
					User.CurrentLaboratoryId = ToInt(parse["current_laboratory_id"]);
				}
			}
		}
		
		/// <summary>
		/// Rebuilds the inventory: each entry's item_tid becomes a template copy, with the server's
		/// id and count written onto it.
		/// </summary>
		public static void UpdateItemList(object obj)
		{
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			ItemList = new List<ItemData>();
			
			if (parse != null)
			{
				foreach (KeyValuePair<string, object> json in parse)
				{
					Dictionary<string, object> item = json.Value as Dictionary<string, object>;
					if (item != null)
					{
						ItemData itemData = GetItemByTid(ToInt(item["item_tid"]));
						// Entries whose tid is not in TmplItems are dropped, so load item
						// templates before the inventory.
						if (itemData != null)
						{
							itemData.Id = ToInt(item["id"]);
							itemData.Count.Value = ToInt(item["count"]);
							ItemList.Add(itemData);
						}
					}
				}
			}
		}
		
		
		/// <summary>
		/// Rebuilds ShopList from shop → categories → content lots. Missing sections are skipped;
		/// categories and shops whose ids parse to 0 are dropped, and lots whose item tid is
		/// unknown are left out.
		/// </summary>
		public static void UpdateShopList(object obj)
		{
			ShopList = new Dictionary<int, ShopData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse != null)
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> shop = json.Value as Dictionary<string, object>;
				// A ShopData is created for every entry, but only one with a nonzero id is stored.
				ShopData data = new ShopData();
				
				if (shop != null)
				{
					if (shop.ContainsKey("info"))
					{
						Dictionary<string, object> info = shop["info"] as Dictionary<string, object>;
						if (info != null)
						{
							data.Id = ToInt(info["shop_tid"]);
							data.Title = ToString(info["title"]);
							data.Description = ToString(info["description"]);
							data.Face = ToString(info["face"]);
						}
					}
					
					if (shop.ContainsKey("categories"))
					{
						Dictionary<string, object> categories = shop["categories"] as Dictionary<string, object>;
						if (categories != null)
						{
							foreach (KeyValuePair<string, object> category_json in categories)
							{
								Dictionary<string, object> category = category_json.Value as Dictionary<string, object>;
								if (category != null)
								{
									ShopCategoryData ctgDat = new ShopCategoryData();

									if (category.ContainsKey("info"))
									{
										Dictionary<string, object> info = category["info"] as Dictionary<string, object>;
										if (info != null)
										{
											ctgDat.Id = ToInt(info["shop_category"]);
											ctgDat.Title = ToString(info["title"]);
											ctgDat.Description = ToString(info["description"]);
											ctgDat.Face = ToString(info["face"]);
										}
									}
				
									if (category.ContainsKey("content"))
									{
										Dictionary<string, object> content = category["content"] as Dictionary<string, object>;
										
										if (content != null)
										{
											foreach (KeyValuePair<string, object> content_json in content)
											{
												ShopItemData item = new ShopItemData();
												
												Dictionary<string, object> lot = content_json.Value as Dictionary<string, object>;
											
												if (lot != null)
												{
													item.Id = ToInt(lot["lot_id"]);
													item.Count = ToInt(lot["count"]);
													item.Sort = ToInt(lot["sort_num"]);
													// The lot's own currency id and value are used as
													// sent, not a fixed gold/donate pairing.
													item.Currency = new CurrencyData(ToInt(lot["currency_id"]), ToInt(lot["currency_value"]));
													item.Item = GetItemByTid(ToInt(lot["item_tid"]));
													if (item.Item != null)
													ctgDat.Items.Add(item);
											
												}
											}
										}
									}
									
									if (ctgDat.Id > 0)
									{
										// Lots are ordered by sort_num ascending; equal values
										// keep their order because OrderBy is stable.
										ctgDat.Items = ctgDat.Items.OrderBy(e => e.Sort).ToList();
										data.Categories.Add (ctgDat);
									}
								}
								
							}
						}
					}
					
					// Dictionary.Add throws if two shops share a shop_tid.
					if (data.Id > 0)
						ShopList.Add(data.Id, data);
					
				}
			}
		}
		
		/// <summary>
		/// Rebuilds the battleship list; each ship's items map tid keys to counts, and unknown tids
		/// are skipped.
		/// </summary>
		public static void UpdateBattleShipData(object obj)
		{
			BattleShipList = new List<BattleShipData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse != null)
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> ship = json.Value as Dictionary<string, object>;
				if (ship != null)
				{
					BattleShipData itemData = new BattleShipData();
					itemData.Id = ToInt(ship["id"]);
					itemData.Title = ToString(ship["title"]);
					itemData.Description = ToString(ship["description"]);
					itemData.FaceActive = ToString(ship["face_active"]);
					itemData.FacePassive = ToString(ship["face_passive"]);
					// Same currency pairing as characters: donate price under id 2, gold price
					// under id 1.
					itemData.DonatePrice = new CurrencyData(2, ToInt(ship["donate_price"]));
					itemData.GoldPrice = new CurrencyData(1, ToInt(ship["gold_price"]));
					itemData.Items = new List<ItemData>();

					
					Dictionary<string, object> dict = ship["items"] as Dictionary<string, object>;

					
					if (dict != null)
					{
						foreach (KeyValuePair<string, object> json2 in dict)
						{
							int item_tid = 0;
							// Item keys that are not numbers parse to 0 and are looked up as tid
							// "0".
							int.TryParse(json2.Key, out item_tid);
							ItemData item = GetItemByTid(item_tid);

							if (item != null)
							{
								item.Count.Value = ToInt(json2.Value);
								itemData.Items.Add (item);
							}
						}
					}
					
					BattleShipList.Add(itemData);
				}
			}
		}
		
		/// <summary>
		/// Rebuilds LocationList from location → points → missions. Every location, point and
		/// mission starts closed; UpdateUserPoints opens them later. Points and missions are sorted
		/// by Id.
		/// </summary>
		public static void UpdateLocationData(object obj)
		{
			LocationList = new Dictionary<int, LocationData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;
			
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> location = json.Value as Dictionary<string, object>;
				if (location != null)
				{	
					int id = ToInt(location["id"]);
					
					LocationData locData = new LocationData();
					locData.Id = id;
					// Level is set equal to the location id.
					locData.Level = id;
					locData.Title = ToString(location["title"]);
					locData.Face = ToString(location["face"]);
					locData.Destription = ToString(location["description"]);
					locData.NeedLevel = ToInt(location["required_level"]);
					locData.Open = false;
					locData.CanOpen = ToInt(location["can_open"]) == 1;

					// The unlock data for the location is read into a local here and nowhere else
					// in this method.
					Dictionary<string, object> unlock = location["req_open_value"] as Dictionary<string, object>;

					// points must be a dictionary; the loop below does not check for null.
					Dictionary<string, object> points = location["points"] as Dictionary<string, object>;
					
					locData.PointsList = new List<PointData>();
					
					foreach (KeyValuePair<string, object> json_point in points)
					{
						Dictionary<string, object> point = json_point.Value as Dictionary<string, object>;
						PointData pointData = new PointData();
						int.TryParse(json_point.Key, out pointData.Id);
						pointData.Id = ToInt(point["id"]);
						pointData.Title = ToString(point["title"]);
						pointData.Description = ToString(point["description"]);
						pointData.Open = false;
						
						if (point.ContainsKey("point_boss_combat"))
						{
							Dictionary<string, object> combat_point = point["point_boss_combat"] as Dictionary<string, object>;
							// Boss-combat fields are read only when boss_combat_face is present
							// inside point_boss_combat.
							if (combat_point.ContainsKey("boss_combat_face"))
							{
								pointData.Face = ToString(combat_point["boss_combat_face"]);
								pointData.SpaceBg = ToString(combat_point["combat_bg"]);
								pointData.CombatDuration = ToInt(combat_point["duration"]);
								pointData.StrikeCooldown = ToInt(combat_point["strike_cooldown"]);
							}
						}
						
						
						
						
						if (point != null)
						{
							Dictionary<string, object> missions = point["missions"] as Dictionary<string, object>;
							pointData.MissionList = new List<MissionData>();
							
							foreach (KeyValuePair<string, object> json_mission in missions)
							{
								Dictionary<string, object> mission = json_mission.Value as Dictionary<string, object>;

								MissionData missionData = new MissionData();
								
								missionData.Id = ToInt(mission["id"]);
								missionData.Progress = ToInt(mission["progress"]);
								missionData.Difficulty = ToInt(mission["difficulty"]);
								missionData.LocationId = locData.Id;
								missionData.Title = ToString(mission["title"]);
								missionData.Face = ToString(mission["face"]);
								missionData.ReqDescription = ToString(mission["req_description"]);
								missionData.ReqDescription = missionData.ReqDescription.Replace("\\n", "\n");
								// require_value goes through ToString, so it must arrive as a
								// string; null or non-numeric text leaves Energy at 0.
								int.TryParse(ToString(mission["require_value"]), out missionData.Energy);
								missionData.RequiredOpenType = ToString(mission["req_open_type"]);
								
								missionData.RequiredOpenValues = new Dictionary<int, int>();

								// Opening requirements map a tid key to a required value and stay
								// empty when the section is missing.
								Dictionary<string, object> opens = mission["req_open_value"] as Dictionary<string, object>;

								if (opens != null)
								foreach(KeyValuePair<string, object> open_json in opens)
								{
									int tid = -1;
									
									int.TryParse(open_json.Key, out tid);
									if (tid >= 0)
										missionData.RequiredOpenValues.Add(tid, ToInt(open_json.Value));
								}
								
								Dictionary<string, object> dictItems = mission["items"] as Dictionary<string, object>;
								
								
								if (dictItems != null)
								{
									foreach (KeyValuePair<string, object> json_item in dictItems)
									{
										int tid = 0;
										int.TryParse(json_item.Key, out tid);
										ItemData item = GetItemByTid(tid);
										if (item != null)
										{
											// The count is wrapped in a new SecretInt instead of
											// setting Value on the existing one.
											item.Count = new SecretInt(ToInt(json_item.Value));
											missionData.ListItems.Add (item);
										}
										else Debug.Log("null item: "+tid);
									}
								}
								
								
								Dictionary<string, object> bonus = mission["bonus"] as Dictionary<string, object>;
								if (bonus != null)
								{
									if (bonus.ContainsKey("gold"))
									{
										// Gold and exp bonuses are also string-parsed; an absent
										// key leaves the field at its default.
										int.TryParse(ToString(bonus["gold"]), out missionData.Gold);
									}
									if (bonus.ContainsKey("exp"))
									{
										int.TryParse(ToString(bonus["exp"]), out missionData.Exp);
									}
								}
								
								missionData.Open = false;
								missionData.IsSupport = ToInt(mission["boss_support"]) == 1;
								missionData.IsBossCombat = ToInt(mission["boss_combat"]) == 1;
								
								// An ally NPC goes through the full character conversion, so
								// character templates must be loaded before locations.
								if (mission.ContainsKey("ally_npc") && mission["ally_npc"] != null)
								{
									Dictionary<string, object> npcJson = mission["ally_npc"] as Dictionary<string, object>;
									if (npcJson.ContainsKey("character_tid"))
									{
										missionData.AllyNpc =  ConvertToCharacterData(mission["ally_npc"]);
										// Flagged after conversion, so the mission's NPC counts as
										// an ally even when is_ally is absent from its data.
										missionData.AllyNpc.IsAllyNpc = true;
									}
								}
								
								Dictionary<string, object> dictEnemies = mission["enemy_list"] as Dictionary<string, object>;
								missionData.EnemyList = new Dictionary<int, int[]>();
								
								if (dictEnemies != null)
								{
									foreach (KeyValuePair<string, object> json_enemy in dictEnemies)
									{
										Dictionary<string, object> enemy = json_enemy.Value as Dictionary<string, object>;
										
										int key = 0;
										int.TryParse(json_enemy.Key, out key);
										// Each enemy is stored as [character_tid, rank, level]
										// under its numeric key:
										// {"1":{"character_tid":301,"rank":2,"level":5}} gives
										// EnemyList[1] = [301, 2, 5].
										int[] val = new int[3];
										val[0] = ToInt(enemy["character_tid"]);
										val[1] = ToInt(enemy["rank"]);
										val[2] = ToInt(enemy["level"]);
										missionData.EnemyList[key] = val;
										
									}
								}
								
								
								
								pointData.MissionList.Add(missionData);
							}
							
							// Missions are ordered by Id after all are added, so UI order does not
							// depend on the response order.
							pointData.MissionList = pointData.MissionList.OrderBy(e => e.Id).ToList();
							
						}
						
						
						
						
						
						locData.PointsList.Add (pointData);
					}
					
					locData.PointsList = locData.PointsList.OrderBy(e => e.Id).ToList();

					// Dictionary.Add throws if two locations share an id.
					LocationList.Add (id, locData);
				}
			}
		}
		
		/// <summary>
		/// Rebuilds the first-choice list with openAllSkills set, so skills not named in open_skill
		/// start at their maximum level.
		/// </summary>
		public static void UpdateFirstChoiceData(object obj)
		{
			FirstChoiceList = new List<CharacterData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;

			if (parse != null)
				foreach (KeyValuePair<string, object> json in parse)
			{
				FirstChoiceList.Add(ConvertToCharacterData(json.Value, true));
			}
		}

		/// <summary>
		/// Applies the user's progress: the argument maps location ids to dictionaries of mission
		/// id → count. Matching missions, their points and their locations are marked open, then
		/// galaxies containing an open location are marked open.
		/// </summary>
		public static void UpdateUserPoints(object obj)
		{
			// User.OpenMission is rebuilt from scratch and collects mission ids from every
			// location.
			User.OpenMission = new List<int>();
			
			// Only location flags are cleared here; point and mission flags set by earlier calls
			// keep their values.
			foreach(KeyValuePair<int, LocationData> data in LocationList)
			{
				data.Value.Open = false;
			}
			
			Dictionary<string, object> dictLocations = obj as Dictionary<string, object>;
			
			if (dictLocations == null)
				return;
			
			foreach (KeyValuePair<string, object> json_location in dictLocations)
			{
				Dictionary<int, int> allOpenMissions = new Dictionary<int, int>();
				
				Dictionary<string, object> dictMissions = json_location.Value as Dictionary<string, object>;
				// Each location value must be a dictionary; the loop does not check for null.
				foreach (KeyValuePair<string, object> json_mission in dictMissions)
				{
					int key = 0;
					int.TryParse(json_mission.Key, out key);
					allOpenMissions.Add(key, ToInt(json_mission.Value));
					
					User.OpenMission.Add(key);
				}
				
				int id = 0;
				int.TryParse(json_location.Key, out id);
				
				// Progress for a location that is not in LocationList is recorded in
				// User.OpenMission but opens nothing.
				if (LocationList.ContainsKey(id))
				{
					LocationList[id].Open = true;
					
					foreach(PointData point in LocationList[id].PointsList)
					{
						foreach(MissionData mission in point.MissionList)
						{
							if (allOpenMissions.ContainsKey(mission.Id))
							{
								// A point opens as soon as any one of its missions is open.
								point.Open = true;
								mission.Open = true;
								// The per-mission value from the response becomes mission.Count.
								mission.Count = allOpenMissions[mission.Id];
							}
						}
					}
				}

			}
			
			// Debug-only switch that opens everything and gives each mission a count of at least
			// 1.
			if (Config.DebugMode && Config.OpenAllMissions)
			{
				
				foreach(KeyValuePair<int, LocationData> data in LocationList)
				{
					data.Value.Open = true;
					foreach(PointData point in data.Value.PointsList)
					{
						foreach(MissionData mission in point.MissionList)
						{
							point.Open = true;
							mission.Open = true;
							if (mission.Count < 1)
								mission.Count = 1;
						}
					}
				}
				
				
			}
			
			// Galaxies are only ever switched on here, never off; they rely on LocationsList,
			// which UpdateGalaxyList fills.
			foreach(GalaxyData galaxy in GalaxyList)
			{
				foreach(LocationData location in galaxy.LocationsList)
				{
					if (location.Open)
					{
						galaxy.IsOpen = true;
					}
				}
			}
			
		}
		
		/// <summary>
		/// SpinList and SpinBonusGameList are rebuilt on each call. Spin ends up as the last entry
		/// parsed.
		/// </summary>
		public static void UpdateSpinData(object obj)
		{
			Spin = new SpinData();
			SpinList = new List<SpinData>();
			SpinBonusGameList = new List<SpinData>();

			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;
			
			if (parse.ContainsKey("common_game"))
			{
				Dictionary<string, object> game = parse["common_game"] as Dictionary<string, object>;
				// i counts iterations and is used as a key, so only keys "0" up to count-1 are
				// read: in a three-entry dictionary with keys "0", "1", "5", the "5" entry is
				// skipped.
				int i = 0;
				
				foreach (KeyValuePair<string, object> json in game)
				{
					if (game.ContainsKey(""+i))
					{
						Dictionary<string, object> spin = game[""+i] as Dictionary<string, object>;
						Spin = new SpinData();
						// The inner loop repeats the same assignments once per field of the entry,
						// so the fields read are the same whatever their order.
						foreach (KeyValuePair<string, object> json2 in spin)
						{
							int.TryParse(json2.Key, out Spin.Id);
							Spin.Item = GetItemByTid(ToInt(spin["item_id"]));
							Spin.Count = ToInt(spin["count"]);
							// drop_chance must be a string for ToString; null or unparseable text
							// leaves DropChance at 0.
							float.TryParse(ToString(spin["drop_chance"]), out Spin.DropChance);
						}
						
						SpinList.Add(Spin);
					}
					
					i++;
				}
			}
			
			if (parse.ContainsKey("bonus_game"))
			{
				Dictionary<string, object> bonus = parse["bonus_game"] as Dictionary<string, object>;
				int i = 0;
				
				foreach (KeyValuePair<string, object> json in bonus)
				{
					if (bonus.ContainsKey(""+i))
					{
						Dictionary<string, object> spin = bonus[""+i] as Dictionary<string, object>;
						Spin = new SpinData();
						foreach (KeyValuePair<string, object> json2 in spin)
						{
							int.TryParse(json2.Key, out Spin.Id);
							// Bonus entries read no drop chance, so DropChance keeps its default.
							Spin.Item = GetItemByTid(ToInt(spin["item_id"]));
							Spin.Count = ToInt(spin["count"]);
						}
						
						SpinBonusGameList.Add(Spin);
					}
					
					i++;
				}
			}
		}
		
		/// <summary>
		/// Rebuilds the quest personage list in response order; each entry must carry face, name,
		/// bg_type, relation and tid.
		/// </summary>
		public static void UpdatePersonageListData (object obj)
		{
			PersonageList = new List<QuestPersonageData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;
			
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> pers = json.Value as Dictionary<string, object>;
				if (pers != null)
				{
					QuestPersonageData data = new QuestPersonageData();
					
					data.Face = ToString(pers["face"]);
					data.Name = ToString(pers["name"]);
					data.BgType = ToString(pers["bg_type"]);
					data.PersRelation = ToString(pers["relation"]);
					data.PersTid = ToInt(pers["tid"]);
					PersonageList.Add(data);
				}
			}
		}
		
		/// <summary>
		/// Rebuilds QuestList: per quest its tasks, steps and bonus, then sorts by the numeric key.
		/// Trigger values of the form "compare:value" are split into TriggerCompare and
		/// TriggerValue.
		/// </summary>
		public static void UpdateQuestData(object obj)
		{
			QuestList = new List<QuestData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;			
			
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> quest = json.Value as Dictionary<string, object>;
				if (quest != null)
				{
					QuestData data = new QuestData();
					// The quest Id comes from the response key, while QuestTid comes from the
					// quest_tid field.
					int.TryParse(json.Key, out data.Id);
					data.Title = ToString(quest["title"]);
					data.Description = ToString(quest["description"]);
					data.Face = ToString(quest["face"]);
					data.IsVisible = ToInt(quest["visible"]) == 1;
					data.QuestTid = ToInt(quest["quest_tid"]);

					if (quest.ContainsKey("tasks"))
					foreach (KeyValuePair<string, object> task_json in quest["tasks"] as Dictionary<string, object>)
					{
						Dictionary<string, object> task = task_json.Value as Dictionary<string, object>;
						
						if (task != null)
						{
							QuestTaskData taskData = new QuestTaskData();
							taskData.Id = ToInt(task["task_tid"]);
							taskData.QuestId = data.QuestTid;
							taskData.Title = ToString(task["task_title"]);
							taskData.Description = ToString(task["task_description"]);
							taskData.Face = ToString(task["task_face"]);																				
							taskData.TriggerType = ToString(task["trigger_type"]).Trim();
							
							string val = ToString(task["trigger_value"]).Trim();
							
							// "gt:5" gives TriggerCompare "gt" and TriggerValue "5"; "5" gives
							// only TriggerValue; with more than one colon, parts after the second
							// are dropped.
							string[] splt = val.Split(':');
							
							if (splt.Length > 1)
							{
								taskData.TriggerCompare = splt[0];
								taskData.TriggerValue = splt[1];
							}
							else
							taskData.TriggerValue = splt[0];
							
							taskData.Num = ToInt(task["num"]);
							taskData.CurrValue = ToInt(task["cur_value"]);
							taskData.NeedValue = ToInt(task["need_value"]);
							taskData.IsShowed = ToInt(task["show"]) == 1;
							taskData.StartStep = ToInt(task["start_step"]);
							
							string type = ToString(task["type"]);
							// Any type other than "friends" or "presents" becomes Action.
							if (type == "friends")
								taskData.Type = QuestTaskData.TaskType.Friends;
							else if (type == "presents")
								taskData.Type = QuestTaskData.TaskType.Presents;
							else taskData.Type = QuestTaskData.TaskType.Action;
							
							data.TaskList.Add(taskData);
						}
						
					}
					
					if (quest.ContainsKey("steps"))
					foreach (KeyValuePair<string, object> step_json in quest["steps"] as Dictionary<string, object>)
					{
						Dictionary<string, object> step = step_json.Value as Dictionary<string, object>;
						if (step != null)
						{
							QuestStepData stepData = new QuestStepData();
							int.TryParse(step_json.Key, out stepData.Id);
							stepData.TriggerType = ToString(step["trigger_type"]).Trim(); 
							
							// Unlike task values, step trigger values are not trimmed before
							// splitting.
							string val = ToString(step["trigger_value"]);
							
							string[] splt = val.Split(':');
							
							if (splt.Length > 1)
							{
								stepData.TriggerCompare = splt[0];
								stepData.TriggerValue = splt[1];
							}
							else
							stepData.TriggerValue = splt[0];
							
							stepData.Text = ToString(step["text"]);
							stepData.Dx = ToInt(step["dx"]);
							stepData.Dy = ToInt(step["dy"]);
							stepData.PointerAlignType = ToString(step["pointer_align"]);
							stepData.PointerTarget = ToString(step["pointer_target"]);	
							stepData.PrevId = ToInt(step["prev_id"]);
							// Convert.ToBoolean on an int is true for any nonzero value, so 2 also
							// makes a step skippable.
							stepData.Skippable = System.Convert.ToBoolean(ToInt(step["skippable"]));
							stepData.Num = ToInt(step["num"]); 
							stepData.DialogInfo = ToInt(step["dialog_info_type"]);
							stepData.Width = ToInt(step["width"]);
							stepData.QuestTid = ToInt(step["quest_tid"]);
							stepData.Height = ToInt(step["height"]);
							stepData.ArrowType = ToInt(step["arrow_type"]);
							stepData.PersonageId = ToInt(step["personage_tid"]);
							stepData.ActionType = ToString(step["action_type"]);
							stepData.ActionValue = ToString(step["action_value"]);
                            stepData.PersonageAlign = ToString(step["personage_align"]);
							data.StepList.Add(stepData);
						}
					}
					
					
					if (quest.ContainsKey("bonus"))
					{
						Dictionary<string, object> bonus = quest["bonus"] as Dictionary<string, object>;
						if (bonus != null)
						{
							if (bonus.ContainsKey("gold"))
							{
								data.Gold = ToInt(bonus["gold"]);
							}
							if (bonus.ContainsKey("donate"))
							{
								data.Donate = ToInt(bonus["donate"]);
							}
							
							if (bonus.ContainsKey("items"))
							{
								Dictionary<string, object> items = bonus["items"] as Dictionary<string, object>;
								
								foreach (KeyValuePair<string, object> jsonbon in items)
								{
									int item_tid = 0;
									int.TryParse(jsonbon.Key, out item_tid);
									ItemData item = GetItemByTid(item_tid);
									
									if (item != null)
									{
										int temp = 0;
										// Item counts in quest bonuses go through ToString, so
										// they must be strings; unparseable text gives 0.
										int.TryParse(ToString(jsonbon.Value), out temp);
										item.Count.Value = temp;
										data.ItemList.Add(item);
									}
								}
							}
						
						}
						
					}
					
					QuestList.Add(data);
				}
			}
			
			// Sorting by Id happens after all quests are parsed, so QuestList order does not
			// depend on response order.
			QuestList = QuestList.OrderBy(foo => foo.Id).ToList();
			
		}

		/// <summary>
		/// Rebuilds BankList with one list per section key of the response and types each offer by
		/// that section name.
		/// </summary>
		public static void UpdateBankData(object obj)
		{
			BankList = new Dictionary<string, List<BankData>>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;

			if (parse == null)
				return;

			foreach (KeyValuePair<string, object> json in parse)
			{
				string key = json.Key;
				List<BankData> list = new List<BankData>();
				
				Dictionary<string, object> parse2 = json.Value as Dictionary<string, object>;
				
				
				// Each section value must be a dictionary; null or non-dictionary offers inside it
				// are skipped.
				foreach (KeyValuePair<string, object> json2 in parse2)
				{
					if (json2.Value == null)
						continue;

					Dictionary<string, object> parse3 = json2.Value as Dictionary<string, object>;
					if (parse3 == null)
						continue;
					
					BankData data = new BankData();
					data.Id = ToInt(parse3["id"]);
					data.Text = ToString(parse3["text"]);
					data.Price = ToInt(parse3["price"]);
					data.Count = ToInt(parse3["count"]);
					data.Sku = ToString(parse3["sku"]);
					data.GooglePlaySku = ToString(parse3["googleplay_product_id"]);
					data.AppStoreSku = ToString(parse3["appstore_product_id"]);
					
					
					// Only "donate", "energy" and "special" set a Type; offers in any other
					// section keep BankData's default type.
					if (key.Equals("donate"))
						data.Type = BankData.ItemType.Donate;
					else if (key.Equals("energy"))
						data.Type = BankData.ItemType.Energy;		
					else if (key.Equals("special"))
						data.Type = BankData.ItemType.Special;		
					
					list.Add (data);
				}
				
				BankList.Add(key, list);
				
			}
			
			// These keys are added empty when missing so lookups by "donate", "gold" or "energy"
			// do not throw; this step is skipped when the argument was not a dictionary.
			if (!BankList.ContainsKey("donate"))
				BankList.Add("donate", new List<BankData>());
			if (!BankList.ContainsKey("gold"))
				BankList.Add("gold", new List<BankData>());
			
			if (!BankList.ContainsKey("energy"))
				BankList.Add("energy", new List<BankData>());
		}
		
		/// <summary>
		/// Rebuilds the advice list; the displayed text comes from the "advice" key.
		/// </summary>
		public static void UpdateAdviceData(object obj)
		{
			AdviceList = new List<AdviceData>();
			Dictionary<string, object> parse = obj as Dictionary<string, object>;

			if (parse == null)
				return;	
				
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> advice = json.Value as Dictionary<string, object>;
				if (advice != null)
				{
					AdviceData data = new AdviceData();
					
					data.Id = ToInt(advice["id"]);
					data.Type = ToString(advice["type"]);
					data.Face = ToString(advice["face"]);
					data.Text = ToString(advice["advice"]);
					
					AdviceList.Add(data);
				}
			}
		}

		/// <summary>
		/// Rebuilds the list of active boss fights with their times, mission and boss health.
		/// </summary>
		public static void UpdateBossCombatStatus(object obj)
		{
			BossCombatStatusList = new List<BossCombatStatusData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			if (parse == null)
				return;
			
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> response = json.Value as Dictionary<string, object>;
				if (response == null)
					continue;

				Dictionary<string, object> status = json.Value as Dictionary<string, object>;
				if (status != null)
				{
					BossCombatStatusData data = new BossCombatStatusData();
					
					data.Id = ToInt(status["combat_id"]);
					data.StartTime = ToInt(status["start_combat"]);
					data.EndTime = ToInt(status["finish_combat"]);
					data.ServerTime = ToInt(status["server_time"]);
					data.MissionId = ToInt(status["mission_id"]);
					data.AddServerTime = Mathf.FloorToInt(Time.time);
					
					Dictionary<string, object> enemies = status["enemy_character_list"] as Dictionary<string, object>;
					if (enemies != null)
					foreach (KeyValuePair<string, object> json2 in enemies)
					{
						Dictionary<string, object> en = json2.Value as Dictionary<string, object>;
						if (en != null)
						{
							data.MaxHealth = ToInt(en["max_health"]);
							data.CurrHealth = ToInt(en["cur_health"]);
						}
					}
					
					BossCombatStatusList.Add(data);
				}
			}
		}

		/// <summary>
		/// Parses the running combat's snapshot for both sides; without combat_id the fresh empty
		/// CombatStatus is kept.
		/// </summary>
		public static void UpdateCombatStatus(object obj)
		{
			CombatStatus = new CombatStatusData();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null || !parse.ContainsKey("combat_id"))
				return;
			
			CombatStatus.Id = ToInt(parse["combat_id"]);
			CombatStatus.StartTime = ToInt(parse["start_combat"]);
			CombatStatus.EndTime = ToInt(parse["finish_combat"]);
			CombatStatus.ServerTime = ToInt(parse["server_time"]);
			CombatStatus.MissionId = ToInt(parse["mission_id"]);

			
			CombatStatus.AddServerTime = Mathf.FloorToInt(Time.time);
			
			CombatStatus.UserCharacters = new List<CombatCharacterData>();
			CombatStatus.EnemyCharacters = new List<CombatCharacterData>();
			
			Dictionary<string, object> userChars = parse["user_character_list"] as Dictionary<string, object>;
			if (userChars != null)
			foreach (KeyValuePair<string, object> json in userChars)
			{
				CombatCharacterData charData = new CombatCharacterData();
				// Number comes from the response key, the character's position in the list.
				int.TryParse(json.Key, out charData.Number);
				Dictionary<string, object> userChar = json.Value as Dictionary<string, object>;
				if (userChar != null)
				{
					charData.Id = ToInt(userChar["character_guid"]);
					charData.Charge = ToInt(userChar["cur_charge"]);
					charData.Health = ToInt(userChar["cur_health"]);
					// The user side has no max_health read and the enemy side no cur_charge; -1 is
					// stored in those fields instead.
					charData.MaxHealth = -1;
					charData.Moxie = ToInt(userChar["cur_moxie"]);
					CombatStatus.UserCharacters.Add(charData);
				}
			}
			userChars = parse["enemy_character_list"] as Dictionary<string, object>;
			if (userChars != null)
			foreach (KeyValuePair<string, object> json in userChars)
			{
				CombatCharacterData charData = new CombatCharacterData();
				int.TryParse(json.Key, out charData.Number);
				Dictionary<string, object> userChar = json.Value as Dictionary<string, object>;
				if (userChar != null)
				{
					// Enemy ids come from "id", while user characters use "character_guid".
					charData.Id = ToInt(userChar["id"]);
					charData.Charge = -1;
					charData.Health = ToInt(userChar["cur_health"]);
					charData.MaxHealth = ToInt(userChar["max_health"]);
					charData.Moxie = ToInt(userChar["cur_moxie"]);
					CombatStatus.EnemyCharacters.Add(charData);
				}
			}
		}
		
		/// <summary>
		/// Rebuilds the incoming combat requests; entries that are not dictionaries are skipped.
		/// </summary>
		public static void UpdateCombatRequest(object obj)
		{
			CombatRequests = new List<CombatRequestData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse != null)
			foreach (KeyValuePair<string, object> json in parse)
			{
				CombatRequestData data = new CombatRequestData();
				Dictionary<string, object> request = json.Value as Dictionary<string, object>;
				if (request != null)
				{
					data.Id = ToInt(request["id"]);
					data.StarterUid = ToString(request["starter_uid"]);
					data.StarterPhoto = ToString(request["starter_photo"]);
					data.StarterName = ToString(request["starter_name"]);
					data.CombatId = ToInt(request["combat_id"]);
					data.MissionId = ToInt(request["mission_id"]);
					data.RequiredLevel = ToInt(request["required_level"]);
					data.BossCharacterTid = ToInt(request["boss_character_tid"]);
					data.BossCharacterName = ToString(request["boss_character_name"]);
					data.EndTime = ToInt(request["finish_time"]);
					data.ServerTime = ToInt(request["server_time"]);
					
					// Local Unity time in whole seconds, stored next to ServerTime and EndTime
					// from the server.
					data.AddServerTime = Mathf.FloorToInt(Time.time);
					
					CombatRequests.Add(data);
				}
			}
		}
		
		/// <summary>
		/// Rebuilds the list of users who fought a boss, highest damage first.
		/// </summary>
		public static void UpdateBossCombatUserList(object obj)
		{
			BossCombatUsers = new List<BossCombatUserData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;
			
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> userParse = json.Value as Dictionary<string, object>;
				if (userParse != null)
				{
					BossCombatUserData user = new BossCombatUserData();
					user.Name = ToString(userParse["name"]);
					user.Damage = ToInt(userParse["damage"]);
					user.Photo = ToString(userParse["photo"]);
					
					BossCombatUsers.Add(user);
				}
			}
			
			BossCombatUsers = BossCombatUsers.OrderByDescending(e => e.Damage).ToList();
		}

		/// <summary>
		/// Merges chat: all stored messages of type 0 are dropped, every parsed message is
		/// appended, and the list is sorted by Id. With stored messages [type 0 id 4, type 1 id 2]
		/// and a response holding type 0 id 5, the result is [id 2, id 5].
		/// </summary>
		public static void UpdateChat(object obj)
		{
			// Runs before the null check, so a non-dictionary response still clears type-0
			// messages.
			Chat.RemoveAll(e => e.Type == 0);
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;

			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> data = json.Value as Dictionary<string, object>;
				if (data != null)
				{
					ChatMessageData chatMessage = new ChatMessageData();
					chatMessage.Id = ToInt(data["id"]);
					chatMessage.Type = ToInt(data["type"]);
					chatMessage.Date = ToInt(data["date"]);
					chatMessage.Name = ToString(data["name"]);
					chatMessage.Text = ToString(data["message"]);
					
					Chat.Add(chatMessage);
				}
			}
			Chat = Chat.OrderBy(e => e.Id).ToList();
		}
		
		/// <summary>
		/// Rebuilds boss combat results; each result is marked active and lists its users with
		/// their awards, highest damage first.
		/// </summary>
		public static void UpdateBossCombatResult(object obj)
		{
			BossCombatResult = new List<BossCombatResultData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;
			
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> status = json.Value as Dictionary<string, object>;
				if (status != null)
				{
				BossCombatResultData data = new BossCombatResultData();
				
				data.BossId = ToInt(status["boss_id"]);
				data.BossTid = ToInt(status["boss_character_tid"]);
				data.CombatId = ToInt(status["combat_id"]);
				data.MissionId = ToInt(status["mission_id"]);
				
				data.IsVictory = ToInt(status["victory"]) == 1;
				data.IsActive = true;
				
				data.Users = new List<BossCombatUserData>();

				Dictionary<string, object> userList = status["user_list"] as Dictionary<string, object>;

				if (userList != null)
				foreach (KeyValuePair<string, object> json2 in userList)
				{
					BossCombatUserData user = new BossCombatUserData();
					
					Dictionary<string, object> userParse = json2.Value as Dictionary<string, object>;
					
					if (userParse != null)
					{
						user.Uid = ToString(userParse["uid"]);
						user.Name = ToString(userParse["name"]);
						user.Photo = ToString(userParse["photo"]);
						user.Damage = ToInt(userParse["damage"]);
						// ParseAward never returns null, so each user has an award object even
						// when "reward" is not a dictionary.
						user.Award = ParseAward(userParse["reward"]);
						
						data.Users.Add(user);
					}
					
				}
				
				data.Users = data.Users.OrderByDescending(e => e.Damage).ToList();
				
				BossCombatResult.Add(data);
				}
			}
		}
		
		/// <summary>
		/// Rebuilds the tournament rating list, keyed and sorted by the position in each entry's
		/// key.
		/// </summary>
		public static void UpdateTournamentRating(object obj)
		{
			Tournament.Rating = new List<TournamentUserData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;
			
			// position is the user's own place and is required whenever the argument is a
			// dictionary.
			Tournament.Position = ToInt(parse["position"]);
			
			Dictionary<string, object> listParse = parse["list"] as Dictionary<string, object>;
			if (listParse != null)
			foreach (KeyValuePair<string, object> json in listParse)
			{
				
				TournamentUserData data = new TournamentUserData();
				
				Dictionary<string, object> status = json.Value as Dictionary<string, object>;
				if (status != null)
				{
					// A non-numeric key sets Position to 0, which sorts first.
					int.TryParse(json.Key, out data.Position);
					data.Uid = ToString(status["uid"]);
					data.Name = ToString(status["name"]);
					data.Photo = ToString(status["photo"]);
					data.PvpRating = ToInt(status["pvp_rating"]);
					data.WinCount = ToInt(status["win_count"]);
					
					Tournament.Rating.Add(data);
				}
			}
			
			Tournament.Rating = Tournament.Rating.OrderBy(e => e.Position).ToList();
		}

		/// <summary>
		/// Rebuilds tournament opponents, each with a team built from full character conversions,
		/// sorted by position.
		/// </summary>
		public static void UpdateTournamentEnemies(object obj)
		{
			Tournament.Enemies = new List<TournamentUserData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse != null)
			foreach (KeyValuePair<string, object> json in parse)
			{
				
				TournamentUserData data = new TournamentUserData();
				
				Dictionary<string, object> status = json.Value as Dictionary<string, object>;
				if (status != null)
				{
					int.TryParse(json.Key, out data.Position);
					data.Uid = ToString(status["uid"]);
					data.Name = ToString(status["name"]);
					data.Photo = ToString(status["photo"]);
					data.PvpRating = ToInt(status["pvp_rating"]);
					data.WinCount = ToInt(status["win_count"]);
					
					data.Team = new CharTeamData();
					Dictionary<string, object> chars = status["character_list"] as Dictionary<string, object>;
					if (chars != null)
					foreach (KeyValuePair<string, object> json2 in chars)
					{
						// Character templates must be loaded, since each opponent character is
						// built through ConvertToCharacterData.
						data.Team.AddCharacter(ConvertToCharacterData(json2.Value));
					}
					
					Tournament.Enemies.Add(data);
				}
			}
			
			Tournament.Enemies = Tournament.Enemies.OrderBy(e => e.Position).ToList();
		}
		
		/// <summary>
		/// Rebuilds leagues with their divisions and reward tiers; divisions are sorted by Id.
		/// </summary>
		public static void UpdateLeagueData(object obj)
		{
			Tournament.Leagues = new List<LeagueData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse != null)
			foreach (KeyValuePair<string, object> json in parse)
			{
				
				LeagueData data = new LeagueData();
				
				Dictionary<string, object> status = json.Value as Dictionary<string, object>;
				if (status != null)
				{
					int.TryParse(json.Key, out data.Number);
					data.Title = ToString(status["league_title"]);
					Dictionary<string, object> divisions = status["division_list"] as Dictionary<string, object>;
					
					data.DivisionList = new List<DivisionData>();
					
					if (divisions != null)
					foreach (KeyValuePair<string, object> json2 in divisions)
					{
						Dictionary<string, object> divis = json2.Value as Dictionary<string, object>;
						if (divis != null)
						{
							DivisionData divisData = new DivisionData();
							
							divisData.Id = ToInt(divis["id"]);
							divisData.StartPvpRating = ToInt(divis["req_pvp_rating"]);
							divisData.EndPvpRating = ToInt(divis["end_pvp_rating"]);
							divisData.Title = ToString(divis["title"]);
							divisData.Number = ToInt(divis["num"]);
							
							Dictionary<string, object> rewards = divis["reward_list"] as Dictionary<string, object>;
							if (rewards != null)
							{
								divisData.ChampionAward = ParseAward(rewards["champion_reward"]);

								// GrantedAward and GrantedAwardNeedCounts are filled in step, so
								// index i of one matches index i of the other.
								divisData.GrantedAward = new List<AwardData>();
								divisData.GrantedAwardNeedCounts = new List<int>();
								
								Dictionary<string, object> grantedRewards = rewards["granted_reward_list"] as Dictionary<string, object>;
								
								if (grantedRewards != null)
								foreach (KeyValuePair<string, object> json3 in grantedRewards)
								{
									Dictionary<string, object> temp = json3.Value as Dictionary<string, object>;
									if (temp != null)
									{
										divisData.GrantedAward.Add(ParseAward(temp["reward"]));
										divisData.GrantedAwardNeedCounts.Add(ToInt(temp["required"]));
										divisData.League = data;
									}
								}
								
							}
							
							data.DivisionList.Add(divisData);
							
						}
					}
					
					data.DivisionList = data.DivisionList.OrderBy(e => e.Id).ToList();
					
					Tournament.Leagues.Add(data);
				}
			}
		}
		
		/// <summary>
		/// Updates tournament counters on the existing Tournament object, leaving its lists as they
		/// are.
		/// </summary>
		public static void UpdateUserTournament(object obj)
		{
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse != null)
			{
				Tournament.PvpRating = ToInt(parse["pvp_rating"]);
				Tournament.CurrentDivision = ToInt(parse["cur_division"]);
				Tournament.CountWinWeek = ToInt(parse["win_count"]);
				Tournament.CountBestWinWeek = ToInt(parse["count_best_week_win"]);
				Tournament.CountAllWin = ToInt(parse["count_all_win"]);
				Tournament.CountAllGame = ToInt(parse["count_all_game"]);
				
				Tournament.EndWeekTime = ToInt(parse["end_week_time"]);

				Tournament.ServerTime = ToInt(parse["server_time"]);
				// Local time in whole seconds paired with ServerTime for this data.
				Tournament.AddServerTime = Mathf.FloorToInt(Time.time);
			}
			
			
		}
		
		/// <summary>
		/// Rebuilds the friend list with the friend's uid, name, photo and two external account
		/// ids.
		/// </summary>
		public static void UpdateFriendList(object obj)
		{
			FriendList = new List<FriendData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse != null)
			foreach (KeyValuePair<string, object> json in parse)
			{
				FriendData data = new FriendData();
			 
				Dictionary<string, object> status = json.Value as Dictionary<string, object>;
				if (status != null)
				{
					data.Uid = ToString(status["friend_uid"]);
					data.Name = ToString(status["name"]);
					data.Photo = ToString(status["photo"]);
					data.FacebookUid = ToString(status["friend_facebook_uid"]);
					data.GameCenterUid = ToString(status["friend_game_center_uid"]);
					
					FriendList.Add(data);
				}
			}
			
		}
		
		/// <summary>
		/// Rebuilds speed-up prices: each key is a time and its value the price. {"60":1,"3600":5}
		/// becomes [3600 → 5, 60 → 1], sorted by time descending.
		/// </summary>
		public static void UpdateAcceleratePriceList(object obj)
		{
			AcceleratePriceList = new List<AcceleratePriceData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse != null)
			foreach (KeyValuePair<string, object> json in parse)
			{
				int time = -1;
				int.TryParse(json.Key, out time);
				
				// Keys that fail to parse become 0, which still passes this check.
				if (time >= 0)
				{					
					AcceleratePriceData data = new AcceleratePriceData();
					data.Time = time;
					data.Price = ToInt(json.Value);
					AcceleratePriceList.Add(data);
				}
			}
			
			AcceleratePriceList = AcceleratePriceList.OrderByDescending(e => e.Time).ToList();
			
		}
		
		/// <summary>
		/// Rebuilds ResearchList and sets each entry's MaxLevel to how many rows share its Tid.
		/// Objects are new, so flags from UpdateUserAnimations, UpdateResearchData or
		/// UpdateResearchComplete must be reapplied after this runs.
		/// </summary>
		public static void UpdateResearchList(object obj)
		{
			ResearchList = new List<ResearchData>();
			
			Dictionary<int, int> max_level = new Dictionary<int, int>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;
			
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> data = json.Value as Dictionary<string, object>;
				if (data != null)
				{
					ResearchData res = new ResearchData();
					
					res.Id = ToInt(data["research_id"]);
					res.Tid = ToInt(data["research_tid"]);
					res.Title = ToString(data["title"]);
					res.Description = ToString(data["description"]);
					res.Type = ToString(data["type"]);
					res.Face = ToString(data["face"]);
					res.Tag = ToString(data["tag"]);
					res.Number = ToInt(data["num"]);
					res.Value = ToFloat(data["value"]);
					res.Level = ToInt(data["level"]);
					res.Duration = ToInt(data["duration"]);
					res.NeedLabLevel = ToInt (data["req_lab_id"]);
					res.FaceNewReserch = "research_" + ToString (data["face"]);

					res.MaxLevel = 0;

					int donate_price = ToInt (data["donate_price"]);
					int gold_price = ToInt (data["gold_price"]);


					// Any positive donate price takes precedence; otherwise the gold price is
					// used, even when it is 0.
					if (donate_price > 0)
						res.Currency = new CurrencyData (2, donate_price);
					else
						res.Currency = new CurrencyData (1, gold_price);

					// Counts rows per Tid: three rows with Tid 4 leave max_level[4] = 3, and all
					// three rows later get MaxLevel 3.
					if (max_level.ContainsKey(res.Tid))
					{
						max_level[res.Tid]++;
					} else
						max_level[res.Tid] = 1;
					
					res.PrevTids = new List<int>();
					// Only one prerequisite is read, so PrevTids always has a single entry.
					res.PrevTids.Add (ToInt(data["req_prev_id"]));
					res.NeedItems = ParseNeedItems(data["req_item"]);
					

					ResearchList.Add (res);
				}
			}
			
			// A second pass is needed because the count for a Tid is only final after every row is
			// read.
			foreach (ResearchData res in ResearchList)
			{
				res.MaxLevel = max_level[res.Tid];
			}
		}
		
		/// <summary>
		/// Clears ShowInNewResearch on all research, then sets it, with the letter id, for each
		/// research id listed.
		/// </summary>
		public static void UpdateUserAnimations(object obj)
		{
			// Runs before the null check, so a bad response still clears every flag.
			ResearchList.ForEach(e => e.ShowInNewResearch = false);
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;
			
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> data = json.Value as Dictionary<string, object>;
				if (data != null)
				{
					int res_id = ToInt(data["research_id"]);
					
					ResearchData res = GetResearchById(res_id);
					
					if (res != null)
					{
						res.LetterId = ToInt(data["letter_id"]);
						res.ShowInNewResearch = true;
					}
				}
			}
		}
		
		/// <summary>
		/// Rebuilds the user's research list from ResearchList entries, writing the user's progress
		/// onto them.
		/// </summary>
		public static void UpdateResearchData(object obj)
		{
			UserResearchList = new List<ResearchData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;
			
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> data = json.Value as Dictionary<string, object>;
				if (data != null)
				{
					int res_id = ToInt(data["research_id"]);
					
					// Unknown research ids are skipped, so ResearchList must be loaded first.
					ResearchData res = GetResearchById(res_id);
					
					if (res != null)
					{
						res.UserResearchId = ToInt(data["id"]);
						res.CompleteTime = ToInt(data["estimated_complete_time"]);
						res.ServerTime = ToInt(data["server_time"]);
						res.IsCompleteInServer = ToInt(data["finish"]) == 1;
						res.AddServerTime = Mathf.FloorToInt(Time.time);

						// The same instances stay in ResearchList, so progress written here is
						// also visible there.
						UserResearchList.Add(res);
					}
				}
			}
		}
		
		/// <summary>
		/// Linear search returning the first research with this Id, or null when none matches.
		/// </summary>
		public static ResearchData GetResearchById(int id)
		{
			return ResearchList.FirstOrDefault(research => research.Id == id);
		}
		
		/// <summary>
		/// Rebuilds the laboratory levels with required staff count and items.
		/// </summary>
		public static void UpdateLaboratoryData(object obj)
		{
			LaboratoryList = new List<LaboratoryData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;
			
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> data = json.Value as Dictionary<string, object>;
				if (data != null)
				{
					LaboratoryData lab = new LaboratoryData();
					
					lab.Id = ToInt(data["lab_id"]);
					lab.Tid = ToInt(data["lab_tid"]);
					lab.Level = ToInt(data["lab_level"]);
					lab.NeedStaffCount = ToInt(data["req_staff_count"]);
					lab.Title = ToString(data["title"]);
					lab.Description = ToString(data["description"]);
					lab.UpgradeType = ToString(data["upgrade_type"]);
					lab.UpgradeInfo = ToString(data["upgrade_info"]);
					lab.UpgradeFace = ToString(data["upgrade_face"]);
					
					lab.NeedItems = ParseNeedItems(data["req_item"]);
					
					LaboratoryList.Add(lab);
				}
			}
			
		}
		
		/// <summary>
		/// Rebuilds the letter list; Receive is true only for the integer 1.
		/// </summary>
		public static void UpdateLetterData(object obj)
		{
			
			LetterList = new List<LetterData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;
			
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> data = json.Value as Dictionary<string, object>;
				
				if (data != null)
				{
					LetterData letter = new LetterData();
				  
					letter.Id = ToInt(data["id"]);
					letter.Uid = ToString(data["sender_uid"]);
					letter.Name = ToString(data["sender_name"]);
					letter.Photo = ToString(data["sender_photo"]);
					letter.Face = ToString(data["face"]);
					letter.Info = ToString(data["info"]);
					letter.Type = ToString(data["type"]);
					letter.Subtype = ToInt(data["sub_type"]);
					letter.Action = ToString(data["action"]);
					letter.Receive = ToInt(data["receive"]) == 1;
					
					LetterList.Add(letter);
				}
			}
		}

		/// <summary>
		/// Rebuilds the staff list from friend-based entries.
		/// </summary>
		public static void UpdateStaffData(object obj)
		{
			StaffList = new List<StaffData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;
			
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> data = json.Value as Dictionary<string, object>;
				if (data != null)
				{
					StaffData staff = new StaffData();
					
					staff.Id = ToInt(data["id"]);
					staff.Uid = ToString(data["friend_uid"]);
					staff.Name = ToString(data["friend_name"]);
					staff.Photo = ToString(data["friend_photo"]);
					staff.Type = ToString(data["type"]);
					staff.Subtype = ToInt(data["sub_type"]);
					
					StaffList.Add(staff);
				}
			}
			
		}

		/// <summary>
		/// Reads exactly five slots, slot_1 to slot_5, each of which must be present; unknown or
		/// missing values fall to 0 only if the key exists.
		/// </summary>
		public static void UpdateCombatItem(object obj)
		{
			CombatItems = new List<int>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;

			if (parse == null)
				return;
			
			for (int i=0; i < 5; i++)
			{
				int tid = ToInt(parse["slot_"+(i+1)]);
				CombatItems.Add(tid);
			}
		}

		
		/// <summary>
		/// Rebuilds the achievement definitions, including store product ids and trigger settings.
		/// </summary>
		public static void UpdateAchivData (object obj)
		{
			AchivList = new List<AchivData>();

			Dictionary<string, object> parse = obj as Dictionary<string, object>;

			if (parse == null)
				return;
			
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> data = json.Value as Dictionary<string, object>;
				if (data != null)
				{
					
					AchivData achiv = new AchivData();
					achiv.Id = ToInt(data["atid"]);
					achiv.IosId = ToString(data["appstore_product_id"]);
					achiv.GoogleId = ToString(data["googleplay_product_id"]);
					achiv.Title = ToString(data["title"]);
					achiv.Description = ToString(data["description"]);
					achiv.Face = ToString(data["face"]);

					achiv.Type = ToString(data["type"]);
					achiv.TriggerType = ToString(data["trigger_type"]);
					achiv.TriggerValue = ToString(data["trigger_value"]);
					achiv.NeedValue = ToInt(data["need_count"]);
					
					AchivList.Add(achiv);
				}
			}
		}

		/// <summary>
		/// Writes progress into existing AchivList entries by atid; achievements absent from the
		/// response keep their previous CurrValue.
		/// </summary>
		public static void UpdateUserAchiv(object obj)
		{
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;
			
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> data = json.Value as Dictionary<string, object>;
				if (data != null)
				{
					int key = ToInt(data["atid"]);
					int val = ToInt(data["cur_count"]);
					
					foreach (AchivData achiv in AchivList)
					{
						if (achiv.Id == key) achiv.CurrValue = val;
					}
				}
			}
			
		}

		/// <summary>
		/// Rebuilds special offers, each with expiry, local and server time, texts and a reward.
		/// </summary>
		public static void UpdateSpecialProposition(object obj)
		{
			SpecialPropositionList = new List<SpecialPropositionData>();

			Dictionary<string, object> parse = obj as Dictionary<string, object>;

			if (parse == null)
				return;

			foreach (KeyValuePair<string, object> propose in parse)
			{
				Dictionary<string, object> data = propose.Value as Dictionary<string, object>;
				if (data != null)
				{
					SpecialPropositionData proposeData = new SpecialPropositionData();
					proposeData.Id = ToInt(data["sp_id"]);
					proposeData.IsFinish = ToInt(data["finish"]) == 1;
					proposeData.ExpiresTime = ToInt(data["expires_date"]);
					
					
					proposeData.AddServerTime = Mathf.FloorToInt(Time.time);
					proposeData.ServerTime = ToInt(data["server_time"]);
					
					proposeData.Face = ToString (data["face"]);
					proposeData.Title = ToString (data["title"]);
					proposeData.Description = ToString (data["description"]);
					proposeData.Path = ToString (data["subface"]);
					
					
					proposeData.Reward = ParseAward(data["reward"]);
					proposeData.LinkId = ToInt(data["link_id"]);

					SpecialPropositionList.Add(proposeData);
				}
			}
		}
		
		/// <summary>
		/// Rebuilds daily rewards, ordered by day number ascending.
		/// </summary>
		public static void UpdateDailyReward(object obj)
		{
			DailyRewardList = new List<DailyRewardData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;
			
			foreach (KeyValuePair<string, object> daily in parse)
			{
				Dictionary<string, object> data = daily.Value as Dictionary<string, object>;
				if (data != null)
				{
					DailyRewardData dailyData = new DailyRewardData();
					
					dailyData.Number = ToInt(data["num"]);
					dailyData.Reward = ParseAward(data["reward"]);
					
					DailyRewardList.Add (dailyData);
				}
			}
			
			DailyRewardList = DailyRewardList.OrderBy(e => e.Number).ToList();
		}
		
		
		/// <summary>
		/// Rebuilds packs: each numeric key maps to the list of its values converted by ToInt.
		/// </summary>
		public static void UpdateCharacterPack(object obj)
		{
			CharacterPack = new Dictionary<int, List<int>>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;
			
			foreach (KeyValuePair<string, object> pack in parse)
			{
				
				int id =  0;
				int.TryParse(pack.Key, out id);
				
				
				Dictionary<string, object> data = pack.Value as Dictionary<string, object>;
				if (data != null)
				{
					List<int> list = new List<int>();
					
					foreach (KeyValuePair<string, object> pack2 in data)
					{
						list.Add (ToInt(pack2.Value));
					}
					
					// The indexer overwrites, so two keys that parse to the same number keep the
					// later list.
					CharacterPack[id] = list;
				}
			}
			
		}
		
		
		/// <summary>
		/// Rebuilds galaxies from their location id lists and links them to existing LocationList
		/// entries, so locations must be loaded first.
		/// </summary>
		public static void UpdateGalaxyList (object obj)
		{
			GalaxyList = new List<GalaxyData>();
			
			Dictionary<string, object> parse = obj as Dictionary<string, object>;
			
			if (parse == null)
				return;
			
			foreach (KeyValuePair<string, object> pack in parse)
			{
				Dictionary<string, object> data = pack.Value as Dictionary<string, object>;
				if (data != null)
				{
					GalaxyData galaxy = new GalaxyData ();
					
					galaxy.Id = ToInt (data["id"]);
					galaxy.Face = ToString (data["face"]);
					galaxy.Title = ToString (data["title"]);
					
					Dictionary<string, object> locations = data["location_list"] as Dictionary<string, object>;
					if (locations != null)
					{
						foreach (KeyValuePair<string, object> json in locations)
						{
							
							galaxy.LocationsIds.Add (ToInt(json.Value));
						}
					}

					GalaxyList.Add(galaxy);
				}
			}
			
			
			// Galaxies are sorted before linking so each one's LocationsList is filled in galaxy
			// order.
			GalaxyList = GalaxyList.OrderBy(e => e.Id).ToList();
			
			foreach (GalaxyData galaxy in GalaxyList)
			{
				// Each galaxy scans all locations, and its LocationsList holds the same
				// LocationData objects as LocationList, so Open flags set later are shared.
				foreach (KeyValuePair<int, LocationData> json in LocationList)
				if (galaxy.LocationsIds.Contains (json.Value.Id))
				{
						galaxy.LocationsList.Add(json.Value);
				}
						
				galaxy.LocationsList = galaxy.LocationsList.OrderBy(e => e.Id).ToList();
			}
			
		}
		
		/// <summary>
		/// Converts only boxed Int64 values, the integer type the decoder yields here; null,
		/// doubles, strings or bools give 0. The cast to int truncates in the default unchecked
		/// context, so 4294967297 becomes 1.
		/// </summary>
		public static int ToInt(object obj)
		{
			return obj != null && obj is Int64? (int)((Int64)obj) : 0;
		}

		/// <summary>
		/// Unboxes directly: the value must be a boxed double, and a boxed Int64 or null makes the
		/// cast throw.
		/// </summary>
		public static double ToDouble(object obj)
		{
			return (double)obj;
		}

		public static float ToFloat(object obj)
		{
			return (float)((double)obj);
		}
		
		/// <summary>
		/// Casts with (string), so null passes through as null and any non-string value throws;
		/// escaped "\n" and "\'" sequences are turned into a newline and a plain quote.
		/// </summary>
		public static string ToString(object obj)
		{
      		string tmp_string;

		    tmp_string = (string)obj;
		    if(tmp_string != null)
		    {
		        // For example the six characters a\nb (with a literal backslash) become "a", a
		        // newline, then "b".
		        tmp_string = tmp_string.Replace("\\n", "\n");
		        tmp_string = tmp_string.Replace("\\'", "'");
		    }
			
			return tmp_string;
		}
		
		/// <summary>
		/// Unboxes directly, so the value must be a boxed bool; null or a number throws.
		/// </summary>
		public static bool ToBool(object obj)
		{
			return (bool)obj;
		}
		
		
		
        /// <summary>
        /// Turns a tid → count dictionary into template item copies with Count set; always returns
        /// a list, empty for a non-dictionary argument, with unknown tids left out.
        /// </summary>
        static private List<ItemData> ParseNeedItems (object obj)
        {
        	List<ItemData> need = new List<ItemData>();
			Dictionary<string, object> dictItems = obj as Dictionary<string, object>;
			if (dictItems != null)
			{
			foreach (KeyValuePair<string, object> json_item in dictItems)
			{
				int tid = 0;
				int.TryParse(json_item.Key, out tid);
				ItemData item = GetItemByTid(tid);
				if (item != null)
				{
					item.Count.Value = ToInt(json_item.Value);
					need.Add (item);
				}
			}
			}
			
			return need;
        }
		
		/// <summary>
		/// Resets NewCharacterTid to 0, then stores the tid when one is given; a non-Int64 value
		/// still gives 0 through ToInt.
		/// </summary>
		public static void SetNewCharacter(object obj)
		{
			NewCharacterTid = 0;
			
			if (obj != null)
			{
				NewCharacterTid = ToInt(obj);
				
				Debug.Log("NewCharacterTid: "+NewCharacterTid);
			}
		}
		
		
		/// <summary>
		/// Marks finished research: for each listed research id, every matching ResearchList entry
		/// gets the new face and is flagged to show as new.
		/// </summary>
		public static void UpdateResearchComplete (object obj)
		{
			Dictionary<string, object> parse = obj as Dictionary<string, object>;

			if (parse == null)
				return;
		
			foreach (KeyValuePair<string, object> json in parse)
			{
				Dictionary<string, object> data = json.Value as Dictionary<string, object>;
				if (data != null)
				{
					int key = ToInt(data["research_id"]);
					string val = ToString(data["face"]);
					foreach(ResearchData res in ResearchList)
					{
						if (res.Id == key)
						{
							res.Face = val;
							res.ShowInNewResearch = true;
						}
					}
				}
			}
		}
	}
	
}
