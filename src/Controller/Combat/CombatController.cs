/*
 * Static entry point for combat flows: it routes missions to the team selection, combat, recharge
 * and boss screens, sends mission, PVP and boss combat requests through ServerRequest, and handles
 * boss combat invites and chat. Most state lives in the shared AppData: Combat, UserTeam,
 * EnemyTeam, BossCombatStatusList, BossCombatResult, CombatRequests and Chat. The class itself
 * keeps the pending invite list, the boss result flag and the last read chat id. The start
 * requests send both teams with maximum health and charge. AddStrike and SaveCombatStatus send
 * current values. The complete requests send per-character damage and health.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Controller.Locations;
using App.Controller.Tournament;
using App.Controller.Items;
using App.Core.EventManager;
using App.Data;
using UnityEngine;
using App.View;
using App.View.Combat;
using App.View.Messages;
using App.Server;
using App.Controller.Social;
using App.Controller.Characters;
using App.Statistic;


namespace App.Controller.Combat
{
	public static class CombatController
	{
		public static int AutoReplayMission = 0;
		public static bool IsLastCombatWin = false;

		// First we check for the combat. If we already start the combat, then we need to start the same case. 
		// If there is no combat, then start a new one

		public static void SelectMission(MissionData mission)
		{
			if (mission == null)
				return;

			GotoSelectTeam(mission);
		}
		
		
		private static void GotoSelectTeam(MissionData mission)
		{
			Gui.ShowScreen(Gui.ScreenType.TeamSelection, mission);
		}


		/// <summary>
		/// Clears the chat list first. The combat scene opens only when the user team has the
		/// mission's energy or checkEnergy is false, and only then is the mission start reported to
		/// FuseBox statistics. Otherwise the recharge screen is shown with the mission as its
		/// argument.
		/// </summary>
		public static void GotoCombat(MissionData mission, bool checkEnergy = true)
		{
			if (mission == null)
				return;
			
			bool needStartMission = false;
			
			// Chat is reset on every call, even when the energy check fails and the recharge
			// screen opens instead.
			App.Data.AppData.Chat = new List<ChatMessageData>();
			if (App.Data.AppData.UserTeam.HasRequiredEnergy(mission.Energy) || !checkEnergy)
			{
				Gui.ShowCombatScene(mission);
				needStartMission = true;
			}
			else
			{
				Gui.ShowScreen(Gui.ScreenType.RechargeTeam, mission);
			}

			if (needStartMission)
			{
				App.Statistic.FuseBox.StartMission(mission);
			}
		}

		/// <summary>
		/// Attaches the opponent to the tournament mission and sends it to team selection; nothing
		/// happens if that lookup yields null. StartPVPCombat later reads mission.TournamentUser
		/// when no matching combat is stored.
		/// </summary>
		public static void GotoCombat(TournamentUserData combatRequest)
		{
			if (combatRequest == null)
				return;
			
			var mission = LocationController.GetTournamentMission() as MissionData;
			if (mission != null)
			{
				mission.TournamentUser = combatRequest;
				
				GotoSelectTeam(mission);
			}
		}


		/// <summary>
		/// Resolves the mission of a combat still stored in AppData.Combat with a non-zero Id. A
		/// MissionId of 1000 is resolved through GetTournamentMission, and any other id through
		/// GetMissionById. A found mission is flagged IsReturnOnStartGame; with no stored combat or
		/// no match, null is returned.
		/// </summary>
		public static MissionData GetMissionOnStartGame()
		{
			MissionData mission = null;
			if (AppData.Combat != null && AppData.Combat.Id != 0)
			{
				if (AppData.Combat.MissionId == 1000)
				{
					mission = LocationController.GetTournamentMission() as MissionData;
				}
				else
				{
					mission = LocationController.GetMissionById(AppData.Combat.MissionId);
				}
			}
			if (mission != null) 
			{
				mission.IsReturnOnStartGame = true;
			}
			return mission;
		}


		/// <summary>
		/// Non-tournament missions are ignored. If AppData.Combat holds a combat for this same
		/// mission, the enemy uid comes from that stored combat and the enemy team from
		/// AppData.EnemyTeam. Otherwise both come from mission.TournamentUser.
		/// </summary>
		public static void StartPVPCombat(MissionData mission)
		{
			if (mission == null || !mission.IsTournament())
				return;

			Dictionary<string, string> charList = new Dictionary<string, string>();
			// User.CharList must hold at least three entries; slots are sent under the string keys
			// "0", "1" and "2".
			charList.Add("0", App.Data.AppData.User.CharList[0].ToString());
			charList.Add("1", App.Data.AppData.User.CharList[1].ToString());
			charList.Add("2", App.Data.AppData.User.CharList[2].ToString());

			if (AppData.Combat != null && AppData.Combat.Id != 0 && AppData.Combat.MissionId == mission.Id)
			{
				ServerRequest.StartPvpCombat(AppData.Combat.EnemyUid.ToString(), charList, SerialiseCharacterList(AppData.UserTeam.GetCharList(), true), SerialiseCharacterList(AppData.EnemyTeam.GetCharList(), true));
			}
			else
			{
				ServerRequest.StartPvpCombat(mission.TournamentUser.Uid, charList, SerialiseCharacterList(AppData.UserTeam.GetCharList(), true), SerialiseCharacterList(mission.TournamentUser.Team.GetCharList(), true));
			}
		}


		/// <summary>
		/// Collects absolute damage and current health for user slots 0 to 2, keyed by character
		/// id, and sends them. AppData.Combat is then replaced with a fresh CombatData whose Id is
		/// 0, so GetMissionOnStartGame no longer finds a combat to return to.
		/// </summary>
		public static void CompletePvpCombat(bool win, int seconds)
		{
			Dictionary<string, string> damage = new Dictionary<string, string>();
			Dictionary<string, string> hp = new Dictionary<string, string>();

			for (int i = 0; i < 3; i++)
			{
				var item = AppData.UserTeam.GetCharacterByNum(i);
				if (item != null)
				{
					// Damage is sent as an absolute value: a SetDamageValue of -35 becomes "35".
					// Two slots holding characters with the same Id would throw on Add.
					damage.Add(item.Id.ToString(), Mathf.Abs(item.SetDamageValue).ToString());
					hp.Add(item.Id.ToString(), item.Health.Value.ToString());
				}
			}

			ServerRequest.FinishPvpCombat(win, seconds, damage, hp);

			AppData.Combat = new CombatData();
		}


		/// <summary>
		/// Boss missions return without sending anything. Both teams are sent with isStart = true,
		/// so maximum health and charge are used.
		/// </summary>
		public static void StartMissionCombat(MissionData mission)
		{
			if (mission == null || mission.IsBossCombat)
				return;

			// Список юнитов в команде пользователя в формате {номер_юнита:id_юнита}
			Dictionary<string, string> charList = new Dictionary<string, string>();
			charList.Add("0", AppData.User.CharList[0].ToString());
			charList.Add("1", AppData.User.CharList[1].ToString());
			charList.Add("2", AppData.User.CharList[2].ToString());

			ServerRequest.StartMissionCombat(mission.Id, charList, 
												SerialiseCharacterList(AppData.UserTeam.GetCharList(), true), 
												SerialiseCharacterList(AppData.EnemyTeam.GetCharList(), true));
		}


		/// <summary>
		/// Builds the same damage and health payload as CompletePvpCombat and adds the point id,
		/// but leaves AppData.Combat unchanged.
		/// </summary>
		public static void CompleteMissionCombat(int pointId, bool win, int seconds)
		{
			// Список урона и жоинта на конец боя
			Dictionary<string, string> damage = new Dictionary<string, string>();
			Dictionary<string, string> hp = new Dictionary<string, string>();
			
			for (int i = 0; i < 3; i++)
			{
				var item = AppData.UserTeam.GetCharacterByNum(i);
				if (item != null)
				{
					damage.Add(item.Id.ToString(), Mathf.Abs(item.SetDamageValue).ToString());
					hp.Add(item.Id.ToString(), item.Health.Value.ToString());
				}
			}
			
			ServerRequest.FinishMissionCombat(pointId, win, seconds, damage, hp);
		}



		/// <summary>
		/// Sums every value of damageArray into one total, so {1:20, 2:15} gives 35. Unlike
		/// AddStrike, it sends even when all values are zero.
		/// </summary>
		public static void SaveCombatStatus(Team userTeam, Team enemyTeam, Dictionary<int, int> damageArray)
		{
			var totalDamage = 0;
			foreach (var item in damageArray)
			{
				totalDamage += item.Value;
			}

			var userData = SerialiseTeam(userTeam);
			var enemyData = SerialiseTeam(enemyTeam);

			ServerRequest.SaveCombatStatus(userData, enemyData, totalDamage);
		}


		/// <summary>
		/// A damage map that is empty or holds only zeros counts as no real strike, and nothing is
		/// sent. Otherwise the raw map goes out with both teams' current stats.
		/// </summary>
		public static void AddStrike(Dictionary<int, int> damageArray, Team userTeam, Team enemyTeam, bool isUserAttack)
		{
			var isNormalCombat = false;
			foreach( KeyValuePair<int, int> dataItem in damageArray )
			{
				if (dataItem.Value != 0)
				{
					isNormalCombat = true;
					break;
				}
			}

			if (!isNormalCombat)
				return;

			var userData = SerialiseTeam(userTeam);
			var enemyData = SerialiseTeam(enemyTeam);

			ServerRequest.AddStrike(damageArray, userData, enemyData, isUserAttack);
		}


		/// <summary>
		/// Builds a {health, charge, moxie} map. isStart picks maximum health and charge, otherwise
		/// the current values; moxie is always CurrentMoxie. A null character yields an empty map,
		/// not null.
		/// </summary>
		private static Dictionary<string, int> SerialiseCharacter(CharacterData characterData, bool isStart)
		{
			Dictionary<string, int> item = new Dictionary<string, int>();
			if (characterData != null)
			{
				if (isStart)
				{
					// взять максимальные хп, заряд, мощь
					item.Add("health", characterData.GetMaxHealth());
					item.Add("charge", characterData.GetMaxCharge());
					item.Add("moxie", characterData.CurrentMoxie);
				}
				else
				{
					// взять текущие хп, заряд, мощь
					item.Add("health", characterData.Health.Value);
					item.Add("charge", characterData.Charge.Value);
					item.Add("moxie", characterData.CurrentMoxie);
				}
			}
			return item;
		}


		/// <summary>
		/// Serialises the fighters' character data with current values, keyed by character id. A
		/// null team yields an empty map.
		/// </summary>
		private static Dictionary<int, object> SerialiseTeam(Team team)
		{
			Dictionary<int, object> list = new Dictionary<int, object>();
			if (team != null)
			{
				List<Fighter> fighters = team.GetFighters();
				foreach (var fighter in fighters)
				{
					var item = fighter.GetCharacterData();
					list.Add(item.Id, SerialiseCharacter(item, false));
				}
			}
			return list;
		}

		
		/// <summary>
		/// Keyed by character id with null entries skipped. The start requests call this with
		/// isStart = true.
		/// </summary>
		private static Dictionary<int, object> SerialiseCharacterList(IEnumerable<CharacterData> list, bool isStart)
		{
			Dictionary<int, object> data = new Dictionary<int, object>();
			if (list != null)
			{
				foreach (var item in list)
				{
					if (item != null)
					{
						data.Add(item.Id, SerialiseCharacter(item, isStart));
					}
				}
			}
			return data;
		}


		//////////////////////////////////////////////////////////////////////////
		// BOSS COMBAT
		//////////////////////////////////////////////////////////////////////////
		private static bool _needShowBossCombatResult = false;	// USE FOR REBOOT BOSS SUMMARY

		public static bool NeedShowBossCombatComplete()
		{
			return _needShowBossCombatResult;
		}


		public static void SetViewBossCombatComplete(bool value)
		{
			_needShowBossCombatResult = value;
		}
		

		// check friend in boss combat
		public static bool InBossCombat(FriendData friend)
		{
			// A friend counts as in the boss combat when their Uid matches a user in
			// AppData.BossCombatUsers or a friend still waiting in the local invite list.
			if (friend == null)
				return false;

			foreach (var item in AppData.BossCombatUsers) 
			{
				if (item.Uid == friend.Uid)
				{
					return true;
				}
			}

			foreach (var item in _invitedInBossCombat) 
			{
				if (item.Uid == friend.Uid)
				{
					return true;
				}
			}

			return false;
		}


		/// <summary>
		/// Invites collect here until SendInviteFriend sends them in one request and clears the
		/// list. Duplicates are not filtered.
		/// </summary>
		static List<FriendData> _invitedInBossCombat = new List<FriendData>();

		public static void CleanInviteFriend()
		{
			_invitedInBossCombat.Clear();
		}

		public static void SendInviteFriend()
		{
			// With no invites, or when AppData.Combat has Id 0, nothing is sent and the pending
			// invites are kept.
			if ((_invitedInBossCombat.Count <= 0) || (AppData.Combat.Id == 0))
				return;

			Dictionary<string, string> invitedUids = new Dictionary<string, string>();
			// Uids are keyed by list position as strings; two invites give {"0": first, "1":
			// second}.
			int index = 0;
			foreach (var item in _invitedInBossCombat)
			{
				invitedUids.Add(index.ToString(), item.Uid);
				++index;
			}
			
			ServerRequest.SendBossCombatRequest(AppData.Combat.Id, invitedUids);

			CleanInviteFriend();
		}

		
		public static void AddInviteFriend(FriendData data)
		{
			if (data == null)
				return;
			_invitedInBossCombat.Add(data);
		}



		/// <summary>
		/// Returns the combat's user items whose Tid appears in AppData.CombatItems, in that list's
		/// order. An item is added once for each occurrence of its Tid, so CombatItems [5, 5] with
		/// one item of Tid 5 returns it twice.
		/// </summary>
		public static List<ItemData> GetActiveCombatItems()
		{
			if (AppData.Combat == null)
				return new List<ItemData>();

			List<ItemData> list = new List<ItemData>();
			for (int i = 0; i < AppData.CombatItems.Count; i++)
			{
				foreach (var item in AppData.Combat.UserItems)
				{
					if (item.Tid == AppData.CombatItems[i])
					{
						list.Add(item);
					}
				}
			}
			return list;
		}


		/// <summary>
		/// Subtracts count from every combat item with the same Tid that still has at least count
		/// left. ItemController.UseItem then runs only when the reference item can be used and at
		/// least one combat item matched.
		/// </summary>
		public static void UseItem(ItemData item, int count)
		{
			if (AppData.Combat == null)
				return;

			bool hasItem = false;
			foreach (var combatItem in AppData.Combat.UserItems)
			{
				if (combatItem.Tid == item.Tid && combatItem.Count.Value >= count)
				{
					hasItem = true;
					combatItem.Count.Value -=  count;
				}
			}
			var referenceItem = ItemController.GetItemByTid(item.Tid);
			if (ItemController.CanUse(referenceItem, count) && hasItem)
			{
				ItemController.UseItem(referenceItem, count);
			}
		}





		// начать бой с владельцем со страницы бой с боссом
		public static void StartBossCombat(CombatRequestData request)
		{
			if (request == null)
				return;
			
			// Joins the combat named by the request's CombatId, but only when its mission is found
			// locally.
			var mission = LocationController.GetMissionById(request.MissionId) as MissionData;
			if (mission == null)
				return;

			// Противник - тот, кто создал бой с боссом
			// устанавливается в глобальные данные
			ServerRequest.JoinBossCombat(mission.Id, request.CombatId);
		}



		// start from a point (Boss Combat Point)
		public static void StartBossCombat(PointData point)
		{
			// Sends a request to create a boss combat for the point's base mission. Points whose
			// base mission is missing or not a boss combat are ignored.
			if (point == null)
				return;

			var mission = point.GetBossBaseMission() as MissionData;
			if ((mission == null) || (!mission.IsBossCombat))
				return;

			
			// По клику на локацию на финальной точке миссии мы должны создать
			// запрос на бой с боссом
			ServerRequest.StartBossCombat(mission.Id);
		}



		/// <summary>
		/// Sends the matching status Id to re-enter the combat; nothing is sent when no status
		/// matches the point's base mission.
		/// </summary>
		public static void ReturnBossCombat(PointData point)
		{
			var combat = GetBossCombat(point);
			if (combat != null)
			{
				ServerRequest.ReturnBossCombat(combat.Id);
			}
		}



		public static bool IsStartBossCombat(PointData point)
		{
			return GetBossCombat(point) != null;
		}



		public static BossCombatStatusData GetBossCombat(PointData point)
		{
			if (point == null)
				return null;

			var baseMission = point.GetBossBaseMission();

			return GetBossCombat(baseMission);
		}


		/// <summary>
		/// Returns the first status in AppData.BossCombatStatusList whose MissionId equals the
		/// mission's Id, or null.
		/// </summary>
		public static BossCombatStatusData GetBossCombat(MissionData mission)
		{
			if (mission == null)
				return null;

			foreach (var combat in AppData.BossCombatStatusList)
			{
				if (combat.MissionId == mission.Id)
				{
					return combat;
				}
			}
			return null;
		}



		/// <summary>
		/// Returns the first status in the list, or null when the list is empty.
		/// </summary>
		public static BossCombatStatusData GetActiveBossCombat()
		{
			foreach (var combat in AppData.BossCombatStatusList)
			{
				return combat;
			}
			return null;
		}


		/// <summary>
		/// Opens the boss screen for the point of the first status. Nothing happens when there is
		/// no status or no point is found for its mission.
		/// </summary>
		public static void GotoActiveBossCombat()
		{
			var combat = GetActiveBossCombat();
			if (combat != null)
			{
				var point = LocationController.GetPoint( LocationController.GetMissionById(combat.MissionId) );
				if (point != null)
				{
					Gui.ShowScreen(Gui.ScreenType.BossCombat, point);
				}
			}
		}


		public static List<BossCombatUserData> GetBossUserList()
		{
			return AppData.BossCombatUsers;
		}


		/// <summary>
		/// Assigns new empty lists instead of clearing, so lists returned earlier by
		/// GetBossUserList keep their old contents.
		/// </summary>
		public static void NullBossCombatData()
		{
			AppData.BossCombatUsers = new List<BossCombatUserData>();
			AppData.Chat = new List<ChatMessageData>();
		}


		// Окончание боя
		public static void CompleteBossCombat(BossCombatResultData result)
		{
			// Only an active result is processed. Setting IsActive to false below makes a repeated
			// call with the same object do nothing.
			if ((result == null) || !result.IsActive)
				return;

			// Удаляем сообщение
			AppData.BossCombatResult.RemoveAll(e => e.CombatId == result.CombatId);

			// Удаляем старые боссы
			AppData.BossCombatStatusList.RemoveAll(e => e.Id == result.CombatId);

			result.IsActive = false;
			ServerRequest.CompleteBossCombat(result.CombatId);
		}


		public static bool IsCompleteBossCombat()
		{
			return GetCompleteBossCombat() != null;
		}


		public static BossCombatResultData GetCompleteBossCombat()
		{
			foreach (var item in AppData.BossCombatResult)
			{
				if (item.IsActive)
					return item;
			}
			return null;
		}



		/// <summary>
		/// Passes the newest locally held chat id, or 0 for an empty chat, so the refresh can
		/// follow on from it.
		/// </summary>
		public static void RefreshBossCombat(BossCombatStatusData data)
		{
			if (data == null)
				return;

			// Обновить список юзеров, статистику, чат
			ServerRequest.RefreshBossCombat(data.Id, GetLastMessageId());
		}


		public static List<BossCombatUserData> GetBossCombatUsers()
		{
			return AppData.BossCombatUsers;
		}



		/// <summary>
		/// Opens the boss screen with the request only when its mission exists locally; no server
		/// call is made here.
		/// </summary>
		public static void JoinBossCombat(CombatRequestData combatRequest)
		{
			if (combatRequest == null)
				return;
			
			var mission = LocationController.GetMissionById(combatRequest.MissionId) as MissionData;
			if (mission == null)
				return;

			Gui.ShowScreen(Gui.ScreenType.BossCombat, combatRequest);
		}


		/// <summary>
		/// Disables the request and removes it locally before asking the server to remove it.
		/// IsEnable false also makes IsActive false on this object.
		/// </summary>
		public static void RemoveBossCombatRequest(CombatRequestData data)
		{
			if (data == null)
				return;

			data.IsEnable = false;

			AppData.CombatRequests.Remove(data);

			ServerRequest.RemoveBossCombatRequest(data.Id);
		}

		/// <summary>
		/// Keeps only active requests, orders them by Id and writes Number 1, 2, 3… onto the
		/// request objects in that order. Active Ids 7 and 4 get Numbers 2 and 1.
		/// </summary>
		public static List<CombatRequestData> GetBossCombatRequests()
		{
			// Без учета доступного уровня
			var list = AppData.CombatRequests.Where(e => e.IsActive()).OrderBy(e => e.Id).ToList();
			
			var count = 1;
			foreach (var item in list) 
			{
				item.Number = count++;
			}
			return list;
		}

		
		/// <summary>
		/// With isJoin set, any existing boss combat counts as another one; otherwise only a status
		/// for a different mission does. With one status for mission 3 and missionId 3, the result
		/// is false without isJoin and true with it.
		/// </summary>
		public static bool ExistOtherBossCombat(int missionId, bool isJoin = false)
		{
			if ((AppData.BossCombatStatusList.Count > 0) && isJoin)
				return true;
			
			foreach (var item in AppData.BossCombatStatusList)
			{
				if (item.MissionId != missionId)
				{
					return true;
				}
			}
			return false;
		}

		
		public static bool ExistCurrentBossCombat(int missionId)
		{
			foreach (var item in AppData.BossCombatStatusList)
			{
				if (item.MissionId == missionId)
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Joining is refused while any boss combat is in progress. Otherwise the boss screen opens
		/// after the player confirms.
		/// </summary>
		public static void ConfirmStartBossCombat(CombatRequestData request)
		{
			if (request == null)
				return;
			
			if (ExistOtherBossCombat(request.MissionId, true))
			{
				ShowMessage.Text(Localization.Lang.Transl( "Another combat with boss is in progress. You have to finish it."));
				return;
			}

			ShowMessage.ConfirmAction(Localization.Lang.Transl( "Are you ready to fight with boss?" ), ()=>{
				Gui.ShowScreen(Gui.ScreenType.BossCombat, request, true, true);// teamselection
				
			});
		}


		/// <summary>
		/// Refused when a boss combat for another mission exists. If one for this mission already
		/// exists, the screen opens directly without a prompt; otherwise it opens after
		/// confirmation.
		/// </summary>
		public static void ConfirmStartBossCombat(PointData point)
		{
			if (point == null)
				return;
			
			var missions = point.GetBossBaseMission() as MissionData;
			if (missions == null)
				return;

			if (ExistOtherBossCombat(missions.Id))
			{
				ShowMessage.Text(Localization.Lang.Transl( "Another combat with boss is in progress. You have to finish it."));
				return;
			}

			if (ExistCurrentBossCombat(missions.Id))
			{
				Gui.ShowScreen(Gui.ScreenType.BossCombat, point);
				return;
			}

			ShowMessage.ConfirmAction(Localization.Lang.Transl( "Are you ready to fight with boss?" ), ()=>{
				Gui.ShowScreen(Gui.ScreenType.BossCombat, point);
			});
		}




		// Chat _____________________________________________


		public static int CountNotReadMessages()
		{
			// LastMessageId holds the newest id seen when the chat messages were last read.
			return GetLastMessageId() - LastMessageId;
		}


		/// <summary>
		/// Returns the texts in list order, because the reverse loop and the Reverse call cancel
		/// out. It then marks the newest id as read, so CountNotReadMessages gives 0 until newer
		/// messages arrive.
		/// </summary>
		public static List<string> GetChatMessages()
		{
			List<string> messages = new List<string>();
			
			for (int i = AppData.Chat.Count - 1; i >= 0; i--)
			{
				messages.Add(AppData.Chat[i].GetText());
			}
			messages.Reverse();
			LastMessageId = GetLastMessageId();
			
			return messages;
		}
		
		/// <summary>
		/// Starts at 0 and only GetChatMessages updates it; replacing AppData.Chat does not reset
		/// it. With a stored 10 and newest id 14, the unread count is 4.
		/// </summary>
		private static int LastMessageId = 0;


		/// <summary>
		/// Reads the last element as the newest, which relies on the chat being sorted by Id; an
		/// empty chat gives 0.
		/// </summary>
		public static int GetLastMessageId()
		{
			if (AppData.Chat.Count > 0)
				return AppData.Chat[AppData.Chat.Count - 1].Id;

			return 0;
		}


		/// <summary>
		/// Adds the message locally with an id one above the newest, so 41 gives 42. It then sends
		/// the text with the previous newest id and dispatches ServerChat.
		/// </summary>
		public static void SendChatMessage(string text)
		{
			if (string.IsNullOrEmpty(text))
				return;

			int lastMessageId = GetLastMessageId();

			// Заполняем массив сообщений локальными данными
			ChatMessageData data = new ChatMessageData();
			data.Id = lastMessageId + 1;
			data.Text = text;
			data.Type = ChatMessageData.MessageType.User;
			data.Name = "you";

			AppData.Chat.Add(data);

			// Re-sorting by Id keeps the last element the newest, which GetLastMessageId relies
			// on.
			AppData.Chat = AppData.Chat.OrderBy(e => e.Id).ToList();

			// Отправляем сообщение на сервер
			ServerRequest.SendChatMessage(lastMessageId, text);
			AppEvents.Dispatch(AppEventType.ServerChat);
		}



		/// <summary>
		/// Returns the result whose CombatId equals the status Id, or null.
		/// </summary>
		public static BossCombatResultData GetCombatResult(BossCombatStatusData bossCombat)
		{
			if (bossCombat == null)
				return null;

			foreach (var result in AppData.BossCombatResult)
			{
				if (result.CombatId == bossCombat.Id)
					return result;
			}
			return null;
		}



		/// <summary>
		/// Takes one unit off the locally held item and dispatches ServerItems before the server
		/// request. Nothing happens when the status is null or ItemController has no item with that
		/// Tid.
		/// </summary>
		public static void UseItemBossCombat(BossCombatStatusData bossCombatStatusData, ItemData item)
		{
			if (bossCombatStatusData == null)
				return;

			// Проверяем, что у нас достаточно
			var present = ItemController.GetItemByTid(item.Tid);
			if (present == null)
				return;

			present.Count.Value -= 1;
			AppEvents.Dispatch(AppEventType.ServerItems);

			ServerRequest.UseItemBossCombat(bossCombatStatusData.Id, item.Tid);
		}
	}
}
