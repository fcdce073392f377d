/*
 * Central static switchboard for the game's UI. It holds one long-lived instance of each screen,
 * builds the GUI and screen containers from prefabs, and switches between screens by type.
 * ShowScreen finds the target through GetScreen and can run the switch under the Shadow
 * transition. ShowScreenAction hides the current screen, pushes it onto a history list and shows
 * the new one, and BackScreen pops that history. Scene changes to main or combat clear the history
 * and queue load, wait and show steps on one TaskExecutor, while every screen change reports
 * through TriggerController show and show-complete triggers.
 */
using System.Collections.Generic;
using App.Controller.Loader;
using App.View.Combat;
using App.View.Interface;
using App.View.Messages;
using App.View.Quests;
using App.View.Screens;
using App.View.Screens.Background;
using App.View.Screens.Bank;
using App.View.Screens.Boss;
using App.View.Screens.Card;
using App.View.Screens.CardShop;
using App.View.Screens.Combat.Chat;
using App.View.Screens.Energy;
using App.View.Screens.Hangar;
using App.View.Screens.Inventory;
using App.View.Screens.ItemShop;
using App.View.Screens.Letters;
using App.View.Screens.MyCollection;
using App.View.Screens.NewSpace;
using App.View.Screens.Quests;
using App.View.Screens.RetinaBorder;
using App.View.Screens.Roulette;
using App.View.Screens.Settings;
using App.View.Screens.SpaceMission;
using App.View.Screens.Tournament;
using App.View.Screens.DailyReward;
using App.View.Screens.TeamSelection;
using App.View.Screens.Workshop;
using App.View.Screens.Combat;
using App.View.Loaders;
using App.View.Screens.Recharge;
using AssetManager;
using App.Core.GameObjectManager;
using App.Core.TaskManager;
using App.Controller.Locations;
using App.Controller.Messages;
using App.Controller.Quests;
using System;
using App.Data;
using App.Data.Settings;
using UnityEngine;
using App.Controller.Combat;
using App.Controller.User;
using App.View.Screens.SpecialProposition;
using App.Controller.Achievement;
using App.View.Screens.Laboratory;
using App.Controller;
using App.Controller.DailyReward;
using App.View.Screens.NewResearch;
using App.Statistic;

namespace App.View
{
	public static class Gui
	{
		/// <summary>
		/// Keys for GetScreen. Every value except None maps to a screen instance, so None yields
		/// null and a switch to it does nothing.
		/// </summary>
		public enum ScreenType 
		{
			None,
			Interface,
			Combat,
			ShowCard,
			TeamSelection,
			RechargeTeam,
			NewSpace,
			CardShopTypes,
			CardShop,
			Quests,
			Inventory,
			Bank,
			Missions,
			ItemShop,
			MyCollection,
			Energy,
			Settings,
			BossRequest,
			BossComplete,
			Tournament,
			Workshop,
			Laboratory,
			Letter,
			Hangar,
			Research,
			SpecialProposition,
			DailyReward,
			BossCombat,
			CombatChat
		}		
		
		/// <summary>
		/// Read by CompleteLoadFunction. When true, loading finishes straight into the Combat
		/// screen instead of the main interface.
		/// </summary>
		public static bool 					IsStartCombat				= false;
		
		public static MainProgressLoader 	MainLoader					= new MainProgressLoader ();
		public static SceneLoader			SceneLoader					= new SceneLoader ();
		
		public static RetinaBorderScreen	RetinaBorder				= new RetinaBorderScreen ();
		public static AppMessages			Messages					= new AppMessages ();
		/// <summary>
		/// Transition overlay used by ShowScreen, BackScreen, CompleteLoad and ShowBlockScreen. Its
		/// AddOnComplete queue carries the show-complete triggers for switches made without
		/// starting a new ShowAndHide.
		/// </summary>
		public static GameShadow			Shadow						= new GameShadow ();
		public static GestureBlock			GestureBlock				= new GestureBlock ();
		
		private static GameObject 			_guiContainer				= null;
		private static GameObject 			_screenContainer			= null;
		private static GameObject 			_windowsContainer			= null;
		private static GameObject 			_messagesContainer			= null;
		private static GameObject 			_messagesContentContainer	= null;
		
		/// <summary>
		/// GetScreen returns these same objects on every call. DialogScrn, BackgroundScrn and
		/// RouletteScrn have no ScreenType, so ShowScreen and BackScreen never switch to them.
		/// </summary>
		public static QuestDialog			DialogScrn					= new QuestDialog ();
		public static CombatScreen 			CombatScrn					= new CombatScreen();
		public static MainInterface			Interface					= new MainInterface();
		public static InventoryScreen		InventoryScrn				= new InventoryScreen ();
		public static BankScreen			BankScrn					= new BankScreen ();
		public static BackgroundScreen		BackgroundScrn				= new BackgroundScreen();
		public static CardShopScreen		CardShopScrn				= new CardShopScreen();
		public static CardShopTypesScreen	CardShopTypesScrn			= new CardShopTypesScreen();                                     
		public static NewCardScreen			CardScrn					= new NewCardScreen();
		public static NewResearch           ResearchScrn                = new NewResearch();
		public static TeamSelectionScreen	TeamSelectionScrn			= new TeamSelectionScreen();
		public static RechargeTeamScreen	RechargeTeamScrn			= new RechargeTeamScreen();
		
		public static RouletteScreen		RouletteScrn				= new RouletteScreen();
		
		public static MissionScreen			SpaceMissionWnd				= new MissionScreen();
		
		public static QuestScreen			QuestScrn					= new QuestScreen();
		
		public static ItemShopScreen		ItemShopScrn				= new ItemShopScreen ();
		public static MyCollectionScreen	MyCollectionScrn			= new MyCollectionScreen ();
		public static EnergyScreen			EnergyScrn					= new EnergyScreen ();
		
		public static SettingsScreen		SettingsScrn				= new SettingsScreen ();
		
		public static BossRequestScreen		BossRequestScrn				= new BossRequestScreen ();
		public static BossCompleteScreen	BossCompleteScrn			= new BossCompleteScreen ();
		
		public static TournamentScreen 		TournamentScrn				= new TournamentScreen ();
		
		public static CombatChatScreen		CombatChatScrn				= new CombatChatScreen();
		public static NewSpaceScreen		NewSpaceScrn				= new NewSpaceScreen();

		public static WorkshopScreen		WorkshopScrn				= new WorkshopScreen();
		public static LaboratoryScreen		LaboratoryScrn				= new LaboratoryScreen();
		public static LettersScreen			LetterScrn					= new LettersScreen();
		public static HangarScreen			HangarScrn					= new HangarScreen ();
		public static SpecialPropositionScreen		SpecialPropositionScrn	= new SpecialPropositionScreen();
		
		public static DailyRewardScreen		DailyRewardScrn				= new DailyRewardScreen();
		public static BossCombatScreen		BossCombatScrn				= new BossCombatScreen();

		/// <summary>
		/// History of screens left by ShowScreenAction; the last entry is the one BackScreen
		/// returns to. It is replaced with an empty list on each scene change.
		/// </summary>
		private static List<ScreenType>		_prevScrens				 	= new List<ScreenType> ();
		private static List<object>			_prevData				 	= new List<object> ();
		
		/// <summary>
		/// Type of the screen currently shown. It starts as Interface, so the first switch hides
		/// the main interface.
		/// </summary>
		private static ScreenType			_screenType				 	= ScreenType.Interface;
	
		/// <summary>
		/// Shared by all three scene-change methods, each of which adds its steps to this one
		/// executor.
		/// </summary>
		private static TaskExecutor 		_loader						= new TaskExecutor();

		/// <summary>
		/// Must run before the container getters return anything; they stay null if a prefab fails
		/// to load. A non-zero zIndex moves the GUI root on z only and reuses its world x and y as
		/// local values, e.g. zIndex 5 gives (x, y, 5).
		/// </summary>
		public static void Init (int zIndex = 0)
		{
			GameObject guiPrefab = AssetLoader.LoadComponent("gui", "Gui", typeof(GameObject)) as GameObject;
			if (guiPrefab != null) {
				_guiContainer = GOManager.Instantiate(guiPrefab);
				_windowsContainer = GOManager.GetChildByName(_guiContainer, "Windows");
				_messagesContainer = GOManager.GetChildByName(_guiContainer, "Messages");
				_messagesContentContainer = GOManager.GetChildByName(_guiContainer, "MessagesContent");

				if (zIndex != 0) {
					_guiContainer.transform.localPosition = new Vector3(_guiContainer.transform.position.x, _guiContainer.transform.position.y, zIndex);
				}

			}

			// The screen container is built from its own prefab, whether or not the GUI prefab
			// loaded.
			GameObject screenPrefab = AssetLoader.LoadComponent("gui", "ScreenContainer", typeof(GameObject)) as GameObject;
			if (screenPrefab != null) {
				_screenContainer = GOManager.Instantiate(screenPrefab);
			}
		}
		
		public static GameObject WindowsContainer()
		{
			return _windowsContainer;
		}
		
		public static GameObject MessagesContainer()
		{
			return _messagesContainer;
		}
		
		public static GameObject MessagesContentContainer()
		{
			return _messagesContentContainer;
		}

		public static GameObject ScreenContainer()
		{
			return _screenContainer;
		}
		
		/// <summary>
		/// Ends the startup load under the shadow. CompleteLoadFunction does the switch, and
		/// CompleteLoadFunction2 takes the second callback slot, the same slot ShowScreen uses for
		/// its completion work. The false flag means no content load is awaited.
		/// </summary>
		public static void CompleteLoad()
		{
			Shadow.ShowAndHide(CompleteLoadFunction, CompleteLoadFunction2, false);
		}
		
		private static void CompleteLoadFunction()
		{
			// Removes the startup progress loader, then Resources.UnloadUnusedAssets releases
			// assets left unreferenced after loading.
			MainLoader.Destruct();
			
			Resources.UnloadUnusedAssets();
			
			if (!IsStartCombat) {
				Interface.Show();

				// Ads and the daily reward appear only after the tutorial is finished. The daily
				// reward opens with shadow false, so no second transition starts inside this one.
				if (AppData.User.FinishTutorial) {
					ChartboostController.ShowAds();
				}

				if (DailyRewardController.NeedShowReward() && AppData.User.FinishTutorial) {
					ShowScreen(ScreenType.DailyReward, null, false);
				}
				
			}
			else {
				// Combat start bypasses ShowScreen. With Combat as the target, ShowScreenAction
				// makes it current without calling Show or raising a show trigger, and the
				// interface is then hidden explicitly.
				ShowScreenAction(ScreenType.Combat, null);
				Interface.Hide();
			}
			
			// enter_game fires on both paths before the message system starts.
			TriggerController.Add ("enter_game", string.Empty, 1);
			
			MessagesController.Init();
		}
		
		private static void CompleteLoadFunction2()
		{
			// Achievement auth and the level 1 check wait for a finished tutorial, while the
			// session counter rises on every completed load.
			TriggerController.Add("enter_game_complete", string.Empty, 1);

			if (AppData.User.FinishTutorial) {
				AchivController.Auth();

				if (UserController.NeedLoadFirstlevel()) {
					AssetLoader.CheckLoadLevel(1);
				}
			}

            LocalSettings.IncSessionCount();
		}
		
		
		/// <summary>
		/// A request for the screen already current is ignored, except for Interface, which can be
		/// shown again. closeCurrent keeps the current screen out of the history so Back skips it.
		/// onlyHideCurrent hides it without exit, so Back later restores it with ShowWithOutExit.
		/// </summary>
		public static void ShowScreen (ScreenType nextType, object data=null, bool shadow=true, bool closeCurrent=false, bool onlyHideCurrent=false)
		{
			if (nextType == _screenType && nextType != ScreenType.Interface) {
				return;
			}
			
			// With shadow on, the target's NeedLoadContent(data) result and its
			// IsCompleteLoadContent check are passed to the shadow as its load flag and completion
			// test. A type with no screen passes neither.
			if (shadow) {
				ScreenComponent scrn = GetScreen(nextType);
		
				System.Func<bool> act = null;
				bool needLoad = false;
				
				if (scrn != null) {
					act = scrn.IsCompleteLoadContent;
					needLoad = scrn.NeedLoadContent(data);
				}
				
				Shadow.ShowAndHide(()=>{
					ShowScreenAction(nextType, data, closeCurrent, onlyHideCurrent);
				},
				()=>{
					TriggerController.Add(TriggerController.T_SHOW_SCREEN_COMPLETE, nextType.ToString().Camel2Lower(), 1);
					ScreenComponent currscrn = GetScreen(_screenType);
					if (currscrn != null) {
						currscrn.OnCompleteShow();
					}
				}, needLoad, act);
			}
			else {
				// Without shadow the switch happens at once, but the show-complete trigger is
				// still deferred to the shadow's completion queue.
				ShowScreenAction(nextType, data, closeCurrent, onlyHideCurrent);

				bool needTrigger = true;

				var scrnName = nextType.ToString().Camel2Lower();
				// While an auto-replay mission is pending, returning to the interface raises no
				// trigger. For example, AutoReplayMission 12 suppresses it until OnHideCombat
				// opens team selection and resets the id to 0.
				if (scrnName == "interface") {
					if (CombatController.AutoReplayMission > 0) {
						needTrigger = false;
					}
				}

				if (needTrigger) {
					Shadow.AddOnComplete(()=>{
						TriggerController.Add(TriggerController.T_SHOW_SCREEN_COMPLETE, scrnName, 1);
					});
				}
			}
			
		}
		
		/// <summary>
		/// Performs the switch with no transition and returns silently if the target type has no
		/// screen. History is pushed before _screenType changes, so the new entry is the screen
		/// being left.
		/// </summary>
		private static void ShowScreenAction (ScreenType nextType, object data, bool closeCurrent=false, bool onlyHideCurrent=false)
		{
			ScreenComponent prevscrn = GetScreen(_screenType);
			ScreenComponent scrn = GetScreen(nextType);
			if (scrn != null) {
				
				if (!closeCurrent) {
					_prevData.Add(data);
					_prevScrens.Add (_screenType);
				}
				
				// The flag is stored on the leaving screen so BackScreenAction knows to restore it
				// with ShowWithOutExit.
				prevscrn.OnlyHide = onlyHideCurrent;
				
				if (onlyHideCurrent) {
					prevscrn.HideWithOutExit();
				}
				else {
					prevscrn.Hide();
				}
				
				_screenType = nextType;

				// Combat only becomes the current type here; this method neither calls its Show
				// nor raises its show trigger.
				if (_screenType != ScreenType.Combat) {
					scrn.Show(data);

					bool needTrigger = true;

					var scrnName = nextType.ToString().Camel2Lower();
					if (scrnName == "interface") {
						if (CombatController.AutoReplayMission > 0) {
							needTrigger = false;
						}
					}

					if (needTrigger) {
						TriggerController.Add(TriggerController.T_SHOW_SCREEN, scrnName, 1);
					}
				}
			}
		}
		
		/// <summary>
		/// Returns at once when the history is empty. With shadow on, the screen being returned to
		/// is asked NeedLoadContent() without data.
		/// </summary>
		public static void BackScreen(bool shadow=true)
		{
			if (_prevScrens.Count == 0) {
				return;
			}
			
			if (shadow) {
				bool needLoadContent = false;
				ScreenComponent scr = null;
				if (_prevScrens.Count > 0) {
					ScreenType prevType = _prevScrens[_prevScrens.Count - 1];
					
					scr = GetScreen(prevType);
					if (scr != null) {
						needLoadContent = scr.NeedLoadContent();
					}
				}
				
				// No second callback is given; BackScreenAction itself queues the show-complete
				// trigger and OnCompleteShow on the shadow.
				Shadow.ShowAndHide(BackScreenAction, null, needLoadContent);
			}
			else {
				BackScreenAction();
			}
		}
		
		/// <summary>
		/// The history is checked again because this also runs as a shadow callback. If the top
		/// entry already equals the current screen, nothing changes and the entry is kept.
		/// </summary>
		private static void BackScreenAction()
		{
			if (_prevScrens.Count == 0) {
				return;
			}
		
			ScreenType screenType = _prevScrens[_prevScrens.Count - 1];

			if (_screenType != screenType) {
				ScreenComponent prevscrn = GetScreen(_screenType);
				ScreenComponent scrn = GetScreen(screenType);

				if (scrn != null) {
					// Drops the last history entry, the one being returned to.
					_prevScrens.RemoveAt(_prevScrens.Count - 1);
					
					_screenType = screenType;
					
					prevscrn.Hide();
					
					// A screen left with onlyHideCurrent is restored without a full Show. The flag
					// is then cleared so a later return uses Show again.
					if (scrn.OnlyHide) {
						scrn.ShowWithOutExit();
					}
					else {
						// Shown without data; the data first given to ShowScreen is not passed
						// again on return.
						scrn.Show();
					}
					
					scrn.OnlyHide = false;
					
					TriggerController.Add(TriggerController.T_SHOW_SCREEN, _screenType.ToString().Camel2Lower(), 1);
					
					// The lambda reads _screenType when the shadow completes, not at this moment.
					Shadow.AddOnComplete(()=>{
						TriggerController.Add(TriggerController.T_SHOW_SCREEN_COMPLETE, _screenType.ToString().Camel2Lower(), 1);
					});
					
					Shadow.AddOnComplete(scrn.OnCompleteShow);
				}
			}
		}
		
		/// <summary>
		/// Hides the current screen without changing _screenType or the history, so IsCurrentScreen
		/// still reports it as current.
		/// </summary>
		public static void CloseCurrentScreen()
		{
			ScreenComponent scrn = GetScreen(_screenType);
			if (scrn != null) {
				scrn.Hide();
			}
		}
		
		public static bool IsCurrentScreen(ScreenComponent screenComp){
			ScreenComponent scrn = GetScreen(_screenType);
			// The object casts force a reference comparison, so only the exact instance GetScreen
			// returns for the current type matches.
			return (object)scrn == (object)screenComp;
		}
		
		/// <summary>
		/// Linear mapping from type to static instance. A ScreenType with no branch here yields
		/// null, and ShowScreen then does nothing for it.
		/// </summary>
		private static ScreenComponent GetScreen(ScreenType type)
		{
			if (type == ScreenType.CardShop) 
				return CardShopScrn;
			if (type == ScreenType.CardShopTypes) 
				return CardShopTypesScrn;
			if (type == ScreenType.Quests) 
				return QuestScrn;
			if (type == ScreenType.TeamSelection)
				return TeamSelectionScrn; 
			if (type == ScreenType.RechargeTeam)
				return RechargeTeamScrn; 
			if (type == ScreenType.Missions)
				return SpaceMissionWnd; 
			if (type == ScreenType.Interface)
				return Interface;
			if (type == ScreenType.ShowCard)
				return CardScrn; 
			if (type == ScreenType.Research)
				return ResearchScrn; 
			if (type == ScreenType.Inventory)
				return InventoryScrn;
			if (type == ScreenType.Combat) {
				return CombatScrn;
			}
			if (type == ScreenType.Bank) {
				return BankScrn;
			}
			if (type == ScreenType.ItemShop) {
				return ItemShopScrn;
			}
			if (type == ScreenType.MyCollection) {
				return MyCollectionScrn;
			}
			if (type == ScreenType.Energy) {
				return EnergyScrn;
			}
			if (type == ScreenType.Settings) {
				return SettingsScrn;
			}
			if (type == ScreenType.BossRequest) {
				return BossRequestScrn;
			}
			if (type == ScreenType.BossComplete) {
				return BossCompleteScrn;
			}
			if (type == ScreenType.Tournament) {
				return TournamentScrn;
			}
			if (type == ScreenType.CombatChat) {
				return CombatChatScrn;
			}
			if (type == ScreenType.NewSpace) {
				return NewSpaceScrn;
			}
			if (type == ScreenType.Workshop) {
				return WorkshopScrn;
			}
			if (type == ScreenType.Laboratory) {
				return LaboratoryScrn;
			}
			if (type == ScreenType.Letter) {
				return LetterScrn;
			}
			if (type == ScreenType.Hangar) {
				return HangarScrn;
			}
			if (type == ScreenType.SpecialProposition) {
				return SpecialPropositionScrn;
			}

			if (type == ScreenType.DailyReward) {
				return DailyRewardScrn;
			}

			if (type == ScreenType.BossCombat) {
				return BossCombatScrn;
			}
			
			return null;
		}
		
		public static void ShowMainScene ()		
		{
			// Clearing the history means Back cannot return to screens from before the scene
			// change.
			_prevScrens = new List<ScreenType>();
			
			// Three queued steps: start loading the Main scene, run the IsCompleteLoad check, then
			// show Interface. The shadow is used only when SceneLoader.CanLoadScreen returns
			// false.
			_loader.AddInstantTask(new TaskAction(()=>{
				SceneLoader.LoadScene(SceneLoader.SceneType.Main);
			}));

			_loader.AddTask(new TaskFunction(SceneLoader.IsCompleteLoad));
			_loader.AddInstantTask(new TaskAction(()=>{
				ShowScreen(ScreenType.Interface, null, !SceneLoader.CanLoadScreen(SceneLoader.SceneType.Main));
			}));
		}
		
		public static void ShowCombatScene(MissionData mission)
		{
			// Same sequence as ShowMainScene, but for the Combat scene, with the mission passed to
			// the loader. Combat then becomes current without Show, as ShowScreenAction handles
			// it.
			_prevScrens = new List<ScreenType>();
			
			_loader.AddInstantTask(new TaskAction(()=>{
				SceneLoader.LoadScene(SceneLoader.SceneType.Combat, mission);
			}));
			
			_loader.AddTask(new TaskFunction(SceneLoader.IsCompleteLoad));
			_loader.AddInstantTask(new TaskAction(()=>{
				ShowScreen(ScreenType.Combat, null, !SceneLoader.CanLoadScreen(SceneLoader.SceneType.Combat));
			}));
		}
		
		public static void HideCombatScene ()		
		{
			// Combat is stopped before the Main scene loads. OnHideCombat is queued last, so it
			// follows the request to show the interface.
			_prevScrens = new List<ScreenType>();
			
			_loader.AddInstantTask(new TaskAction(()=>{
				CombatScrn.StopCombat();
			}));
			
			_loader.AddInstantTask(new TaskAction(()=> {
				SceneLoader.LoadScene(SceneLoader.SceneType.Main);
			}));
			
			_loader.AddTask(new TaskFunction(SceneLoader.IsCompleteLoad));
			_loader.AddInstantTask(new TaskAction(()=>{
				ShowScreen(ScreenType.Interface, null, !SceneLoader.CanLoadScreen());
			}));
			
			_loader.AddInstantTask(new TaskAction(OnHideCombat));
		}
		
		/// <summary>
		/// Handles a pending auto-replay by opening team selection for that mission with no shadow.
		/// The id is reset to 0 even when the mission is not found.
		/// </summary>
		private static void OnHideCombat () {
			if (CombatController.AutoReplayMission > 0) {
				var mission = LocationController.GetMissionById(CombatController.AutoReplayMission);
				if (mission != null) {
					Gui.ShowScreen (ScreenType.TeamSelection, mission, false, false, false);
				}
				CombatController.AutoReplayMission = 0;
			}
		}

		/// <summary>
		/// Runs SceneLoader.ShowBlockScreen under the shadow, with no completion callback and no
		/// content wait.
		/// </summary>
		public static void ShowBlockScreen (Action act)
		{
			Shadow.ShowAndHide(()=>{
				SceneLoader.ShowBlockScreen(act);
			}, null, false, null);
		}
		
	}
}
