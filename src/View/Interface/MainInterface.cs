/*
 * Runs the main hub screen. InitChilds finds the scene objects once, builds a DisplayContainer for
 * each child of SystemsContainer, sets up the four room panels and starts the room music. OnShow
 * wires the menu, table, quest and right-panel buttons, subscribes to the server-user and research
 * events, lays out the menu, and picks either the selected system or the galaxy overview. OnHide
 * undoes that wiring, and DestructChilds releases what InitChilds found. The button wrappers exist
 * only between OnShow and OnHide, so code that touches them, such as ShowGalaxyPoints, must run
 * inside that window.
 */
using App.Controller.Audio;
using App.Controller.Characters;
using App.Controller.Combat;
using App.Controller.Friends;
using App.Controller.Laboratory;
using App.Controller.Locations;
using App.Controller.Quests;
using App.Controller.Tournament;
using App.Controller.Workshop;
using App.Core.ButtonsManager;
using App.Core.DisplayManager;
using App.Core.Effects;
using App.Core.EventManager;
using App.Core.GameObjectManager;
using App.Data;
using App.Data.Settings;
using App.Localization;
using App.View.Screens;
using App.View.Screens.Tournament;
using Holoville.HOTween;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace App.View.Interface
{
	public class MainInterface : ScreenComponent
	{
		/// <summary>
		/// Number of menu slots, named "Button0" to "Button6". InitChilds, UpdateMenu and the fixed
		/// indexes 0 to 6 in OnShow all expect exactly seven.
		/// </summary>
		private int _menuButtonsCount = 7;
		/// <summary>
		/// Spacing between neighbouring menu buttons, measured in InitChilds. It stays 0 when fewer
		/// than two buttons exist, and then every button is placed at x 0.
		/// </summary>
		private int _menuButtonWidth;
		private List<GameObject> _menuButtons = new List<GameObject>();
		private GameObject _buttonsContainer;
		private GestureButton _menuButton0;
		private GestureButton _menuButton1;
		private GestureButton _menuButton2;
		private GestureButton _menuButton3;
		private GestureButton _menuButton4;
		private GestureButton _menuButton5;
		private GestureButton _menuButton6;
		private GameObject _roomContainer;
		private GameObject _tableContainer;
		private GameObject _tableButton1Obj;
		private GameObject _tableButton2Obj;
		private GameObject _tableButton3Obj;
		private GameObject _tableButton4Obj;
		private GestureButton _tableButton1;
		private GestureButton _tableButton2;
		private GestureButton _tableButton3;
		private GestureButton _tableButton4;
		private SimpleButton _button2;
		private Alpha _alphaButton2;
		private GameObject _bossCombat;
		private GameObject _bossInvite;
		private GameObject _letters;
		private SimpleButton _bossCombatBtn;
		private SimpleButton _bossInviteBtn;
		private SimpleButton _lettersBtn;
		private Zennerel_emitter _dynamicMenuEmmiter;
		private Zennerel_emitter _hologramEmmiter;
		private Zennerel_emitter _barsEmmiter;
		private Zennerel_emitter _morphEmmiter;
		private GameObject _tableArrow;
		private GameObject _questsButtonObject;
		private GameObject _nextMissionButtonObject;
		private GameObject _backToGalaxyButtonObject;
		private GestureButton _questsButton;
		private GestureButton _nextMissionButton;
		private GestureButton _backToGalaxyButton;
		/// <summary>
		/// Holds one entry per child of SystemsContainer, paired by index with LocationController's
		/// galaxy list. Entries past the end of that list hold null data.
		/// </summary>
		private List<DisplayContainer> _systemsContainerList = new List<DisplayContainer>();
		private GalaxyPointsContainer _galaxyContainer;
		private WorkshopContainer _workshopContainer;
		private LaboratoryContainer _laboratoryContainer;
		private HangarContainer _hangarContainer;
		private SpecialContainer _specialContainer;
		public MainInterface() : base(string.Empty, 600)
		{
		}
		public override void PreInit()
		{
			base.SetBundlPrefab("gui", "MainInterface");
		}
		protected override void InitChilds()
		{
			// Every lookup here resolves names inside the prefab loaded in PreInit, so renaming a
			// child in the prefab means changing the string here too.
			GameObject childByName = GOManager.GetChildByName(this._clip, "MainMenu");
			this._menuButtons = new List<GameObject>();
			this._buttonsContainer = GOManager.GetChildByName(childByName, "Buttons");
			for (int i = 0; i < this._menuButtonsCount; i++)
			{
				this._menuButtons.Add(GOManager.GetChildByName(this._buttonsContainer, "Button" + i));
			}
			if (this._menuButtons.Count > 1)
			{
				// Rounded-up horizontal gap between the first two buttons. For example, Button0 at
				// x 0 and Button1 at x 120.4 give a width of 121.
				this._menuButtonWidth = Mathf.CeilToInt(GOManager.Distance(this._menuButtons[0], this._menuButtons[1]).x);
			}
			this._roomContainer = GOManager.GetChildByName(this._clip, "RoomContainer");
			this._tableContainer = GOManager.GetChildByName(this._roomContainer, "TableContainer");
			this._dynamicMenuEmmiter = GOManager.GetChildByName(this._roomContainer, "EmmiterDynamic").GetComponent<Zennerel_emitter>();
			this._hologramEmmiter = GOManager.GetChildByName(this._tableContainer, "HologramEmm").GetComponent<Zennerel_emitter>();
			this._barsEmmiter = GOManager.GetChildByName(this._tableContainer, "BarsEmm").GetComponent<Zennerel_emitter>();
			this._morphEmmiter = GOManager.GetChildByName(this._tableContainer, "MorphEmm").GetComponent<Zennerel_emitter>();
			GameObject childByName2 = GOManager.GetChildByName(this._clip, "RightContainer");
			this._bossCombat = GOManager.GetChildByName(childByName2, "BossCombat");
			this._bossInvite = GOManager.GetChildByName(childByName2, "BossInvite");
			this._letters = GOManager.GetChildByName(childByName2, "Letters");
			this._questsButtonObject = GOManager.GetChildByName(this._roomContainer, "QuestsButton");
			this._nextMissionButtonObject = GOManager.GetChildByName(this._roomContainer, "NextMissionButton");
			this._backToGalaxyButtonObject = GOManager.GetChildByName(this._roomContainer, "BackToGalaxyButton");
			this._tableArrow = GOManager.GetChildByName(this._tableContainer, "Arrow");
			this._tableButton1Obj = GOManager.GetChildByName(this._tableContainer, "Table1Button");
			this._tableButton2Obj = GOManager.GetChildByName(this._tableContainer, "Table2Button");
			this._tableButton3Obj = GOManager.GetChildByName(this._tableContainer, "Table3Button");
			this._tableButton4Obj = GOManager.GetChildByName(this._tableContainer, "Table4Button");
			GameObject childByName3 = GOManager.GetChildByName(this._roomContainer, "SystemsContainer");
			List<GalaxyData> galaxyList = LocationController.GetGalaxyList();
			this._systemsContainerList = new List<DisplayContainer>();
			// The prefab decides how many system slots exist, and slot j is named "System" + (j +
			// 1). With three slots and two galaxies, System3 gets null data.
			for (int j = 0; j < childByName3.transform.childCount; j++)
			{
				DisplayContainer displayContainer = new DisplayContainer(j);
				displayContainer.Init(GOManager.GetChildByName(childByName3, "System" + (j + 1)));
				if (j < galaxyList.Count)
				{
					displayContainer.SetData(galaxyList[j]);
				}
				else
				{
					displayContainer.SetData(null);
				}
				this._systemsContainerList.Add(displayContainer);
			}
			this._galaxyContainer = new GalaxyPointsContainer();
			this._galaxyContainer.Init(GOManager.GetChildByName(this._roomContainer, "GalaxyPointsContainer"));
			this._workshopContainer = new WorkshopContainer();
			this._workshopContainer.Init(GOManager.GetChildByName(this._roomContainer, "WorkshopContainer"));
			this._laboratoryContainer = new LaboratoryContainer();
			this._laboratoryContainer.Init(GOManager.GetChildByName(this._roomContainer, "LaboratoryContainer"));
			this._hangarContainer = new HangarContainer();
			this._hangarContainer.Init(GOManager.GetChildByName(this._roomContainer, "HangarContainer"));
			this._specialContainer = new SpecialContainer();
			this._specialContainer.Init(GOManager.GetChildByName(this._clip, "SpecialContainer"));
			// The music keeps playing while the screen's children exist and is stopped at the
			// start of DestructChilds.
			AudioController.Instance.PlayAudio(AudioController.S_CONTROLL_ROOM, AudioController.ChannelTypeE.Music, true, true);
		}
		protected override void DestructChilds()
		{
			AudioController.Instance.StopAudio(AudioController.S_CONTROLL_ROOM);
			// Passing true makes all seven menu buttons visible again and lays them out in order,
			// so the prefab is left unfiltered. This must run before _menuButtons is cleared,
			// because UpdateMenu indexes that list.
			this.UpdateMenu(true);
			this._menuButtons.Clear();
			this._menuButtons = null;
			this._buttonsContainer = null;
			this._tableButton1Obj = null;
			this._tableButton2Obj = null;
			this._tableButton3Obj = null;
			this._tableButton4Obj = null;
			this._tableArrow = null;
			this._dynamicMenuEmmiter = null;
			this._roomContainer = null;
			this._questsButtonObject = null;
			this._nextMissionButtonObject = null;
			this._backToGalaxyButtonObject = null;
			// Each container is destructed before the list is cleared and nulled, because
			// afterwards nothing else holds a reference to them.
			foreach (DisplayContainer current in this._systemsContainerList)
			{
				current.Destruct();
			}
			this._galaxyContainer.Destruct();
			this._galaxyContainer = null;
			this._systemsContainerList.Clear();
			this._systemsContainerList = null;
			this._workshopContainer.Destruct();
			this._workshopContainer = null;
			this._laboratoryContainer.Destruct();
			this._laboratoryContainer = null;
			this._hangarContainer.Destruct();
			this._hangarContainer = null;
			this._specialContainer.Destruct();
			this._specialContainer = null;
			this._bossCombat = null;
			this._bossInvite = null;
			this._letters = null;
		}
		/// <summary>
		/// Makes the given galaxy the active one in LocationController. Each system container then
		/// decides through CheckSelect whether it matches, and finally the galaxy overview is
		/// hidden and the back button shown.
		/// </summary>
		public void ShowSystem(GalaxyData galaxy)
		{
			this._systemsContainerList.ForEach(delegate(DisplayContainer e)
			{
				LocationController.SetActiveGalaxy(galaxy);
				e.CheckSelect(galaxy);
			});
			this.HideGalaxyPoints();
		}
		/// <summary>
		/// Top level of the room: every system container is hidden and the galaxy overview is
		/// shown, so the back button is hidden. This is also the back button's click action.
		/// </summary>
		public void ShowGalaxyPoints()
		{
			this._backToGalaxyButton.SetVisible(false);
			this._systemsContainerList.ForEach(delegate(DisplayContainer e)
			{
				e.Hide();
			});
			this._galaxyContainer.Show();
			this._backToGalaxyButton.SetVisible(false);
		}
		public void HideGalaxyPoints()
		{
			this._backToGalaxyButton.SetVisible(true);
			this._galaxyContainer.Hide();
			this._backToGalaxyButton.SetVisible(true);
		}
		public override void OnCompleteShow()
		{
			// The new-card screen opens only when a character id is pending and no dialog is
			// playing. Otherwise the id stays set and is checked again on the next completed show.
			if (AppData.NewCharacterTid != 0 && !Gui.DialogScrn.PlayingDialog)
			{
				this.CheckForNewCardToShow();
			}
			base.OnCompleteShow();
			this.ServerResearchComplete();
			// After a won combat, the rate prompt is offered when the hub finishes appearing.
			if (CombatController.IsLastCombatWin)
			{
				LocalSettings.ShowRateMessage();
			}
		}
		private void CheckForNewCardToShow()
		{
			if (AppData.NewCharacterTid != 0)
			{
				List<CharacterData> list = new List<CharacterData>();
				list.Add(CharactersController.GetCharByTid(AppData.NewCharacterTid));
				// The pending id is reset before the card screen opens, so the same character is
				// announced only once.
				AppData.NewCharacterTid = 0;
				Debug.Log("ShowNewCardScreen");
				Gui.ShowScreen(Gui.ScreenType.ShowCard, list, true, false, false);
			}
		}
		protected override void OnShow()
		{
			// These two listeners are removed in OnHide, so the counts and research popup react
			// only while the hub is shown.
			AppEvents.AddListener(AppEventType.ServerUser, new Action(this.UpdateButtonsCount), false);
			AppEvents.AddListener(AppEventType.ServerResearchComplete, new Action(this.ServerResearchComplete), false);
			this._bossInviteBtn = Buttons.Add(this._bossInvite, new Action<object>(this.ClickBossInvite), null);
			this._bossCombatBtn = Buttons.Add(this._bossCombat, new Action<object>(this.ClickBossCombat), null);
			this._lettersBtn = Buttons.Add(this._letters, new Action<object>(this.OnClickLetters), null);
			// The right-panel buttons must exist before this call, because UpdateRightPanel sets
			// their visibility and labels.
			this.UpdateButtonsCount();
			BattleShipController.TriggerCanUpgrade();
			this._questsButton = new GestureButton(this._questsButtonObject, new Action(this.OnClickQuests), null, null);
			this._questsButton.SetLabel(Lang.Transl("Quests"));
			this._nextMissionButton = new GestureButton(this._nextMissionButtonObject, new Action(this.OnClickNextMission), null, null);
			this._nextMissionButton.SetLabel(Lang.Transl("Attack"));
			this._backToGalaxyButton = new GestureButton(this._backToGalaxyButtonObject, new Action(this.ShowGalaxyPoints), null, null);
			this._backToGalaxyButton.SetLabel(Lang.Transl("Back"));
			// Menu slot order: 0 Attack, 1 Tournament, 2 Team, 3 Shop, 4 Armor, 5 Friends, 6
			// Settings. UpdateMenu's feature flags and the Team count badge use these same
			// indexes.
			this._menuButton0 = new GestureButton(this._menuButtons[0], new Action(this.OnClickAttack), null, null);
			this._menuButton0.SetLabel(Lang.Transl("Attack"));
			this._menuButton1 = new GestureButton(this._menuButtons[1], new Action(this.OnClickTournament), null, null);
			this._menuButton1.SetLabel(Lang.Transl("Tournament"));
			this._menuButton2 = new GestureButton(this._menuButtons[2], new Action(this.OnClickTeam), null, null);
			this._menuButton2.SetLabel(Lang.Transl("Team"));
			this._menuButton3 = new GestureButton(this._menuButtons[3], new Action(this.OnClickShop), null, null);
			this._menuButton3.SetLabel(Lang.Transl("Shop"));
			this._menuButton4 = new GestureButton(this._menuButtons[4], new Action(this.OnClickArmor), null, null);
			this._menuButton4.SetLabel(Lang.Transl("Armor"));
			this._menuButton5 = new GestureButton(this._menuButtons[5], new Action(this.OnClickFriends), null, null);
			this._menuButton5.SetLabel(Lang.Transl("Friends"));
			this._menuButton6 = new GestureButton(this._menuButtons[6], new Action(this.OnClickSettings), null, null);
			this._menuButton6.SetLabel(Lang.Transl("Settings"));
			this._tableButton1 = new GestureButton(this._tableButton1Obj, new Action(this.OnClickTable1), null, null);
			this._tableButton2 = new GestureButton(this._tableButton2Obj, new Action(this.OnClickTable2), null, null);
			this._tableButton3 = new GestureButton(this._tableButton3Obj, new Action(this.OnClickTable3), null, null);
			this._tableButton4 = new GestureButton(this._tableButton4Obj, new Action(this.OnClickTable4), null, null);
			this._laboratoryContainer.Show();
			this._workshopContainer.Show();
			this._hangarContainer.Show();
			this._specialContainer.Show();
			// Hides the slots whose features are off and centres the rest; see UpdateMenu.
			this.UpdateMenu(false);
			// Restores the last selected galaxy if there is one; otherwise the room starts at the
			// galaxy overview.
			GalaxyData activeGalaxy = LocationController.GetActiveGalaxy();
			if (activeGalaxy != null)
			{
				this.ShowSystem(activeGalaxy);
			}
			else
			{
				this.ShowGalaxyPoints();
			}
			// The completion flag is cleared before the screen opens, so the boss-complete screen
			// appears only once per completion. It opens last: opening it hides the hub.
			if (CombatController.NeedShowBossCombatComplete())
			{
				CombatController.SetViewBossCombatComplete(false);
				Gui.ShowScreen(Gui.ScreenType.BossComplete, CombatController.GetCompleteBossCombat(), false, false, false);
			}
		}
		/// <summary>
		/// Places the visible buttons side by side, each one width apart, and then shifts the
		/// container left by half their total so the row is centred. Example with width 120,
		/// tournament on, workshop off and friends on: the visible flags are F,T,T,T,F,T,T. The x
		/// values become 0,0,120,240,360,360,480 with five visible, and the container moves to
		/// -300. A hidden slot takes the x of the next visible one, which does no harm because it
		/// is inactive.
		/// </summary>
		private void UpdateMenu(bool showAll)
		{
			List<bool> list = new List<bool>();
			for (int i = 0; i < this._menuButtonsCount; i++)
			{
				list.Add(true);
			}
			if (!showAll)
			{
				// Slot 0 is hidden whenever the filter applies, and slots 2, 3 and 6 stay visible.
				list[0] = false;
				list[1] = TournamentController.IsEnabledInGame();
				list[4] = WorkshopController.IsEnabledInGame();
				list[5] = FriendsController.IsEnabledInGame();
			}
			int visibleCount = 0;
			for (int j = 0; j < this._menuButtonsCount; j++)
			{
				GOManager.SetActive(this._menuButtons[j], list[j]);
				GOManager.SetX(this._menuButtons[j], visibleCount * this._menuButtonWidth, true);
				visibleCount += ((!list[j]) ? 0 : 1);
			}
			GOManager.SetX(this._buttonsContainer, -Mathf.CeilToInt(visibleCount * this._menuButtonWidth / 2f), true);
		}
		/// <summary>
		/// Refreshes the Team badge (slot 2) with the number of characters that can be upgraded,
		/// and the quests badge with the quest count. It runs on show and on every ServerUser
		/// event.
		/// </summary>
		private void UpdateButtonsCount()
		{
			GuiUtils.UpdateCountBox(GOManager.GetChildByName(this._menuButtons[2], "CountBox"), CharactersController.CountCanUpgradeCharacters());
			GuiUtils.UpdateCountBox(GOManager.GetChildByName(this._questsButtonObject, "CountBox"), QuestController.GetCountQuest());
			this.UpdateRightPanel();
		}
		/// <summary>
		/// Stacks up to three items from y 0 downward, one scaled row step apart, in this order:
		/// letters, finished boss combat, boss invites. Only the items shown take a row. For
		/// example, 2 letters and 3 invites with no finished combat put letters at 0 and invites
		/// one step below, labelled "3".
		/// </summary>
		private void UpdateRightPanel()
		{
			// The step is negative, so each next item sits lower. DisplayController.Mult scales it
			// for the current display.
			int rowStep = DisplayController.Mult(-45f);
			int y = 0;
			this._lettersBtn.SetVisible(false);
			this._bossCombatBtn.SetVisible(false);
			this._bossInviteBtn.SetVisible(false);
			int letterCount = App.Controller.Letters.LettersController.GetActiveLetters().Count;
			if (letterCount > 0)
			{
				this._lettersBtn.SetVisible(true);
				this._lettersBtn.SetLabel(letterCount.ToString(), false);
				GOManager.SetY(this._letters, y, true);
				y += rowStep;
			}
			bool isBossCombatComplete = CombatController.IsCompleteBossCombat();
			if (isBossCombatComplete)
			{
				this._bossCombatBtn.SetVisible(true);
				this._bossCombatBtn.SetLabel(string.Empty, false);
				GOManager.SetY(this._bossCombat, y, true);
				y += rowStep;
			}
			List<CombatRequestData> bossCombatRequests = CombatController.GetBossCombatRequests();
			int inviteCount = bossCombatRequests.Count;
			// Invites stay hidden while a finished boss combat is waiting, so the player deals
			// with its result first.
			if (inviteCount > 0 && !isBossCombatComplete)
			{
				this._bossInviteBtn.SetVisible(true);
				this._bossInviteBtn.SetLabel(inviteCount.ToString(), false);
				GOManager.SetY(this._bossInvite, y, true);
				y += rowStep;
			}
		}
		protected override void OnHide()
		{
			// New delegate instances still remove the listeners added in OnShow, because C#
			// delegate equality compares the target and the method.
			AppEvents.RemoveListener(AppEventType.ServerUser, new Action(this.UpdateButtonsCount));
			AppEvents.RemoveListener(AppEventType.ServerResearchComplete, new Action(this.ServerResearchComplete));
			Buttons.Remove(this._bossCombat);
			Buttons.Remove(this._bossInvite);
			Buttons.Remove(this._letters);
			this._lettersBtn = null;
			this._bossCombatBtn = null;
			this._bossInviteBtn = null;
			this._questsButton.Destruct();
			this._questsButton = null;
			this._nextMissionButton.Destruct();
			this._nextMissionButton = null;
			this._backToGalaxyButton.Destruct();
			this._backToGalaxyButton = null;
			Buttons.Remove(this._nextMissionButtonObject);
			Buttons.Remove(this._backToGalaxyButtonObject);
			this._menuButton0.Destruct();
			this._menuButton0 = null;
			this._menuButton1.Destruct();
			this._menuButton1 = null;
			this._menuButton2.Destruct();
			this._menuButton2 = null;
			this._menuButton3.Destruct();
			this._menuButton3 = null;
			this._menuButton4.Destruct();
			this._menuButton4 = null;
			this._menuButton5.Destruct();
			this._menuButton5 = null;
			this._menuButton6.Destruct();
			this._menuButton6 = null;
			this._tableButton1.Destruct();
			this._tableButton1 = null;
			this._tableButton2.Destruct();
			this._tableButton2 = null;
			this._tableButton3.Destruct();
			this._tableButton3 = null;
			this._tableButton4.Destruct();
			this._tableButton4 = null;
			// Hides the panels that OnShow showed. The galaxy overview is not hidden here.
			this._systemsContainerList.ForEach(delegate(DisplayContainer e)
			{
				e.Hide();
			});
			this._workshopContainer.Hide();
			this._laboratoryContainer.Hide();
			this._hangarContainer.Hide();
			this._specialContainer.Hide();
		}
		/// <summary>
		/// Opens the research screen when new research exists and no dialog screen is up. It is
		/// called from the ServerResearchComplete event, OnCompleteShow and table button 3.
		/// </summary>
		private void ServerResearchComplete()
		{
			List<ResearchData> newResearches = ResearchController.GetNewResearches();
			if (newResearches != null && newResearches.Count > 0 && !Gui.DialogScrn.IsShow())
			{
				Gui.ShowScreen(Gui.ScreenType.Research, newResearches, true, false, false);
			}
		}
		private void OnClickTeam()
		{
			Gui.ShowScreen(Gui.ScreenType.MyCollection, null, true, false, false);
		}
		private void OnClickSettings()
		{
			Gui.ShowScreen(Gui.ScreenType.Settings, null, true, false, false);
		}
		private void OnClickArmor()
		{
			Gui.ShowScreen(Gui.ScreenType.ItemShop, 1, true, false, false);
		}
		private void OnClickShop()
		{
			Gui.ShowScreen(Gui.ScreenType.CardShopTypes, null, true, false, false);
		}
		private void OnClickFriends()
		{
		}
		private void OnClickLetters(object obj = null)
		{
			Gui.ShowScreen(Gui.ScreenType.Letter, null, true, false, false);
		}
		private void OnClickAttack()
		{
			this.OnClickNextMission();
		}
		/// <summary>
		/// Does nothing when there is no last attacked location. Both the Attack menu slot and the
		/// next-mission button lead here.
		/// </summary>
		private void OnClickNextMission()
		{
			LocationData lastAttackLocation = LocationController.GetLastAttackLocation();
			if (lastAttackLocation != null)
			{
				Gui.ShowScreen(Gui.ScreenType.NewSpace, lastAttackLocation, true, false, false);
			}
		}
		private void ClickBossInvite(object obj = null)
		{
			Gui.ShowScreen(Gui.ScreenType.BossRequest, null, true, false, false);
		}
		private void OnClickTournament()
		{
			Gui.ShowScreen(Gui.ScreenType.Tournament, TournamentScreen.ShowType.Tournament, true, false, false);
		}
		/// <summary>
		/// If a finished boss combat has results, they are shown; otherwise the player is sent to
		/// the boss combat still in progress.
		/// </summary>
		private void ClickBossCombat(object obj = null)
		{
			BossCombatResultData activeBossCombatResults = CombatController.GetCompleteBossCombat();
			if (activeBossCombatResults != null)
			{
				Gui.ShowScreen(Gui.ScreenType.BossComplete, activeBossCombatResults, true, false, false);
			}
			else
			{
				CombatController.GotoActiveBossCombat();
			}
		}
		private void OnClickQuests()
		{
			Gui.ShowScreen(Gui.ScreenType.Quests, null, true, false, false);
		}
		private void OnClickTable1()
		{
			this._morphEmmiter.PlayEmitter();
		}
		private void OnClickTable2()
		{
			this._barsEmmiter.PlayEmitter();
			this.LaunchDynamicEmmiter();
		}
		private void OnClickTable3()
		{
			// A tap during a running swing does not restart it. A fresh tap resets the arrow to 6
			// degrees and swings it to -20 degrees and back over 20 loops of 0.78 s each, about
			// 15.6 s with an elastic ease.
			if (!HOTween.IsTweening(this._tableArrow.transform))
			{
				HOTween.Kill(this._tableArrow.transform);
				this._tableArrow.transform.eulerAngles = new Vector3(0f, 0f, 6f);
				HOTween.To(this._tableArrow.transform, 0.78f, new TweenParms().Prop("eulerAngles", new Vector3(0f, 0f, -20f)).Loops(20, LoopType.YoyoInverse).Ease(EaseType.EaseOutElastic));
			}
			// A research check runs on each tap, even when the arrow is already swinging.
			this.ServerResearchComplete();
		}
		private void OnClickTable4()
		{
			this._hologramEmmiter.PlayEmitter();
		}
		private void LaunchDynamicEmmiter()
		{
			// The emitter reference is nulled in DestructChilds, so a call after that does
			// nothing.
			if (this._dynamicMenuEmmiter != null)
			{
				this._dynamicMenuEmmiter.PlayEmitter();
			}
		}
	}
}
