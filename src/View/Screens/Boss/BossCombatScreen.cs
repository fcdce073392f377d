/*
 * Drives the boss combat screen. On show it loads the location's background and a horizontally
 * scrolled content prefab, builds the left, right, items and bottom panels, and then either
 * resumes a running boss combat or starts one from a point or a combat request. Data arrives
 * through the ServerBossCombatUsers event: the first arrival swaps the one-shot loader for a
 * refresh listener plus a fixed-frame counter that requests a refresh every 600 calls. The mission
 * and item selection live in _selectMission and _selectItemData, and a tap or scroll start clears
 * both. OnHide tears down what OnShow built and removes its event, frame and gesture hooks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using App.Controller.Combat;
using App.Controller.Locations;
using App.Controller.Items;
using App.Controller.Characters;
using App.View.Screens.Background;
using App.Core.EventManager;
using App.Core.DisplayManager;
using App.Core.ScrollManager;
using App.Core.GameObjectManager;
using App.Core.ButtonsManager;
using App.Core.ImageManager;
using App.Core.InputManager;
using App.Core.FrameManager;

namespace App.View.Screens.Boss
{
	public class BossCombatScreen : ScreenComponent
	{
		private UnityEngine.GameObject _bg;

		private UnityEngine.GameObject _content;

		private UnityEngine.GameObject _loadedContent;

		private UnityEngine.GameObject _loadedBg;

		private UnityEngine.GameObject _colliderMask;

		private App.View.Screens.Boss.RightPanel _rightPanel;

		private App.View.Screens.Boss.LeftPanel _leftPanel;

		private App.View.Screens.Boss.BottomPanel _bottomPanel;

		private App.Controller.Locations.PointData _pointData;

		private ContentScroller _scroller;

		private App.View.Screens.Boss.ItemsPanel _itemsPanel;

		private App.View.Screens.Boss.TimeBox _timeBox;

		private App.View.Screens.Boss.HpBox _hpBox;

		private App.View.Screens.Boss.ChatBox _chatBox;

		private ClaimRewardBox _claimRewardBox;

		private SelectMissionPanel _selectMissionPanel;

		private MissionData _selectMission;

		private TapGesture _tapGesture;

		private BossCombatStatusData _bossCombatStatusData;

		private App.Controller.Items.ItemData _selectItemData;

		private App.Controller.Combat.CombatRequestData _combatRequest;

		private UnityEngine.GameObject _emmiters;

		private UnityEngine.GameObject _emmiterNormal;

		private UnityEngine.GameObject _emmiterMedium;

		private UnityEngine.GameObject _emmiterLarge;

		private int _counter;

		public BossCombatScreen() : base(string.Empty, 590)
		{
		}

		public override void PreInit()
		{
			SetBundlPrefab("gui", "BossCombat/BossCombat");
		}

		public override void Init(int zIndex = 0)
		{
			base.Init(0);
		}

		protected override void InitChilds()
		{
			_bg = GOManager.GetChildByName(_clip, "Bg");
			_content = GOManager.GetChildByName(_clip, "Content");
			_colliderMask = GOManager.GetChildByName(_clip, "ColliderMask");
			GameObject child = GOManager.GetChildByName(_clip, "TopPanel");
			_timeBox = new TimeBox(GOManager.GetChildByName(child, "TimeBox"));
			_hpBox = new HpBox(GOManager.GetChildByName(child, "HpBox"));
			_chatBox = new ChatBox(GOManager.GetChildByName(child, "ChatBox"));
			_claimRewardBox = new ClaimRewardBox(GOManager.GetChildByName(_clip, "ClaimRewardBox"));
			_tapGesture = new TapGesture();
			_tapGesture.Target = _colliderMask;
			_tapGesture.OnCancel = HideMissionInfo;
			_tapGesture.OnStart = HideMissionInfo;
			_tapGesture.OnFinish = HideMissionInfo;
			// Content starts marked as not loaded; OnShow sets it to true only after all the
			// panels exist.
			SetCompleteLoadContent(false);
		}

		protected override void DestructChilds()
		{
			_bg = null;
			_content = null;
			_colliderMask = null;
			// The panels are created only in OnShow and nulled in OnHide, so they can be null
			// here.
			if (_leftPanel != null)
			{
				_leftPanel.Destruct();
			}
			_leftPanel = null;
			if (_rightPanel != null)
			{
				_rightPanel.Destruct();
			}
			_rightPanel = null;
			_timeBox.Destruct();
			_timeBox = null;
			_hpBox.Destruct();
			_hpBox = null;
			_chatBox.Destruct();
			_chatBox = null;
			_claimRewardBox.Destruct();
			_claimRewardBox = null;
			_tapGesture.Destruct();
			_tapGesture = null;
			SetCompleteLoadContent(false);
			_emmiters = null;
			_emmiterNormal = null;
			_emmiterMedium = null;
			_emmiterLarge = null;
		}

		protected override void OnShow()
		{
			base.OnShow();
			InitGui();
			// The space screen is destroyed while this screen is open and re-initialised in
			// OnHide; UnloadUnusedAssets then lets Unity release assets that are no longer
			// referenced.
			Gui.NewSpaceScrn.Destruct();
			Resources.UnloadUnusedAssets();
			_combatRequest = null;
			// _data may be a PointData or a CombatRequestData, whose mission id is resolved to its
			// point; with neither, _pointData stays null and no combat is started below.
			_pointData = _data as PointData;
			if (_pointData == null)
			{
				_combatRequest = _data as CombatRequestData;
				if (_combatRequest != null)
				{
					_pointData = LocationController.GetPoint(LocationController.GetMissionById(_combatRequest.MissionId));
				}
			}
			string text = string.Empty;
			if (_pointData != null)
			{
				text = _pointData.SpaceBg;
			}
			_loadedBg = GOManager.LoadFromResources(GOManager.GetPrefabPath() + "Gui/BossCombat/" + text, _bg);
			GOManager.SetActive(_loadedBg, true);
			_loadedContent = GOManager.LoadFromResources(GOManager.GetPrefabPath() + "Gui/BossCombat/BossCombatContent", _content);
			GOManager.SetActive(_loadedContent, true);
			// The scroller moves the whole content prefab sideways and reports its offset to
			// PercentListener, which drives the background parallax.
			ContentScroller.TypeScroll type = ContentScroller.TypeScroll.Horizontal;
			Vector2 boundary = default(Vector2);
			_scroller = new ContentScroller(type, boundary);
			_scroller.Init(_loadedContent, _colliderMask);
			List<GameObject> list = new List<GameObject>();
			list.Add(_loadedContent);
			_scroller.SetPointers(list, 0);
			_scroller.PercentListener = PercentListener;
			_scroller.OnStartMove = OnStartMove;
			_leftPanel = new App.View.Screens.Boss.LeftPanel();
			_leftPanel.Init(GOManager.GetChildByName(_loadedContent, "LeftPanel"));
			_leftPanel.Show();
			_rightPanel = new App.View.Screens.Boss.RightPanel();
			_rightPanel.Init(GOManager.GetChildByName(_loadedContent, "RightPanel"), _pointData);
			_rightPanel.Show();
			_rightPanel.UpdateView(_pointData);
			// The right panel receives the scroller's gesture handlers so its own gestures can
			// drive the scroll, and it reports mission taps to SelectMission.
			Action<GestureEvent> onStart = _scroller.GetOnStart();
			Action<GestureEvent> onFinish = _scroller.GetOnFinish();
			Action<GestureEvent> onMove = _scroller.GetOnMove();
			_rightPanel.SetListeners(onStart, onFinish, onMove, SelectMission);
			// Emitters load into _clip unless _content already has a SpaceBossEmmiters child; the
			// container starts inactive, and its three size variants go to the right panel.
			if (!GOManager.GetChildByName(_content, "SpaceBossEmmiters"))
			{
				_emmiters = GOManager.LoadFromResources(GOManager.GetPrefabPath() + "Gui/BossCombat/SpaceBossEmmiters", _clip);
			}
			if (_emmiters != null)
			{
				_emmiters.SetActive(false);
				_emmiterNormal = GOManager.GetChildByName(_emmiters, "Normal");
				_emmiterMedium = GOManager.GetChildByName(_emmiters, "Medium");
				_emmiterLarge = GOManager.GetChildByName(_emmiters, "Large");
			}
			_rightPanel.CreateEmmiter(_emmiterNormal, _emmiterMedium, _emmiterLarge);
			UnityEngine.GameObject useEmmiter = GOManager.GetChildByName(_emmiters, "UseEmmiter");
			_itemsPanel = new App.View.Screens.Boss.ItemsPanel(GOManager.GetChildByName(_clip, "ItemsContainer"), useEmmiter, SelectItem);
			_bottomPanel = new App.View.Screens.Boss.BottomPanel(GOManager.GetChildByName(_clip, "BottomPanel"));
			_chatBox.Show();
			_claimRewardBox.Hide();
			Gestures.Add(_tapGesture);
			StartLoadBossData();
			// A combat that is already running is shown at once from cached data and re-requested
			// through ReturnBossCombat. Otherwise a new combat starts from the request if one was
			// passed, else from the point, and the screen waits for the first
			// ServerBossCombatUsers event.
			if (_pointData != null)
			{
				bool flag = CombatController.IsStartBossCombat(_pointData);
				if (flag)
				{
					CompleteLoadBossData();
					CombatController.ReturnBossCombat(_pointData);
				}
				else if (_combatRequest != null)
				{
					CombatController.StartBossCombat(_combatRequest);
				}
				else
				{
					CombatController.StartBossCombat(_pointData);
				}
				if (!flag)
				{
					AppEvents.AddListener(AppEventType.ServerBossCombatUsers, CompleteLoadBossData, true);
				}
			}
			SetCompleteLoadContent(true);
		}

		protected override void OnShowWithOutExit()
		{
			InitGui();
		}

		/// <summary>
		/// Reconfigures the shared background screen on both kinds of show and rebinds the mission
		/// panel's hide callback; OnHide clears that callback again.
		/// </summary>
		private void InitGui()
		{
			Gui.BackgroundScrn.Show(false);
			Gui.BackgroundScrn.SetTitle(App.Localization.Lang.Transl("Boss Combat"));
			Gui.BackgroundScrn.SetVisibleBottomPanel(true, true);
			Gui.BackgroundScrn.SetVisibleTopPanel(false, false);
			_selectMissionPanel = Gui.BackgroundScrn.GetSelectMissionPanel();
			_selectMissionPanel.SetOnHideAction(UnselectAll);
		}

		protected override void OnHideWithOutExit()
		{
			_selectMissionPanel.Hide(false);
		}

		protected override void OnHide()
		{
			base.OnHide();
			Gui.BackgroundScrn.Hide();
			GOManager.DestroyAllGhilds(_bg);
			GOManager.DestroyAllGhilds(_content);
			GOManager.DestroyAllGhilds(_emmiters);
			GOManager.Destroy(_emmiters);
			_emmiters = null;
			_loadedContent = null;
			_leftPanel.Destruct();
			_leftPanel = null;
			_rightPanel.Destruct();
			_rightPanel = null;
			_scroller.Destruct();
			_scroller = null;
			_itemsPanel.Destruct();
			_itemsPanel = null;
			_bottomPanel.Destruct();
			_bottomPanel = null;
			_loadedBg = null;
			_timeBox.Hide();
			_hpBox.Hide();
			_chatBox.Hide();
			_claimRewardBox.Hide();
			Resources.UnloadUnusedAssets();
			Gui.NewSpaceScrn.Init(0);
			_selectMissionPanel.Hide(false);
			_selectMissionPanel.SetOnHideAction(null);
			_selectMissionPanel = null;
			_pointData = null;
			_selectItemData = null;
			_combatRequest = null;
			Gestures.Remove(_tapGesture);
			// Both listeners are removed because either one may be registered, depending on
			// whether data had arrived.
			AppEvents.RemoveListener(AppEventType.ServerBossCombatUsers, CompleteLoadBossData);
			AppEvents.RemoveListener(AppEventType.ServerBossCombatUsers, OnRefreshBossCombat);
			FrameCreator.RemoveFixed(EnterFrame);
			CombatController.NullBossCombatData();
			SetCompleteLoadContent(false);
		}

		public override void OnCompleteShow()
		{
			base.OnCompleteShow();
		}

		private void EnterFrame()
		{
			// Counts fixed-frame calls; on the 600th the counter resets to zero and a refresh is
			// requested.
			_counter++;
			if (_counter >= 600)
			{
				_counter = 0;
				RefreshBossCombat();
			}
		}

		private void RefreshBossCombat()
		{
			CombatController.RefreshBossCombat(_bossCombatStatusData);
		}

		private void StartLoadBossData()
		{
			_leftPanel.HideContent();
			_chatBox.SetEnable(false);
			_timeBox.Show(0, RefreshBossCombat);
			_hpBox.Show(_pointData);
		}

		private void CompleteLoadBossData()
		{
			// The one-shot loader is replaced by OnRefreshBossCombat, so later events update the
			// HP bar with a tween, and the periodic refresh begins.
			AppEvents.RemoveListener(AppEventType.ServerBossCombatUsers, CompleteLoadBossData);
			AppEvents.AddListener(AppEventType.ServerBossCombatUsers, OnRefreshBossCombat, false);
			FrameCreator.AddFixed(EnterFrame);
			UpdateServerInfo(false);
		}

		private void OnRefreshBossCombat()
		{
			UpdateServerInfo(true);
		}

		private void UpdateServerInfo(bool useTween)
		{
			_bossCombatStatusData = CombatController.GetBossCombat(_pointData);
			// A missing or inactive status shows the claim reward box and the prompt to tap the
			// boss; the panels below update in either case.
			bool flag = _bossCombatStatusData != null && _bossCombatStatusData.IsActive();
			if (!flag)
			{
				_claimRewardBox.Show(OnClaimRewardEvent);
				_bottomPanel.CompleteText(App.Localization.Lang.Transl("Tap boss to eliminate him"));
			}
			_leftPanel.ShowContent(CombatController.GetBossUserList());
			_chatBox.SetEnable(true);
			_timeBox.UpdateInfo(_bossCombatStatusData);
			_hpBox.UpdateInfo(_bossCombatStatusData, useTween);
		}

		/// <summary>
		/// Claiming plays the boss explosion and a splash emitter at the screen centre; the reward
		/// screen opens only when that emitter reports it has stopped.
		/// </summary>
		private void OnClaimRewardEvent()
		{
			GameObject bossExplosion = _rightPanel.GetBossExplosion();
			bossExplosion = GOManager.GetChildByName(bossExplosion, "ExplosionPieces");
			bossExplosion.SetActive(true);
			_emmiters.SetActive(true);
			GameObject childByName = GOManager.GetChildByName(_emmiters, "FinishSplashEmmiter");
			GOManager.SetPosition(childByName, new Vector3((float)DisplayController.CenterX, (float)DisplayController.CenterY, 3.5f), false);
			childByName.GetComponent<Zennerel_emitter>().OnStopAction = OpenClaimReward;
			childByName.SetActive(true);
		}

		private void OpenClaimReward()
		{
			Gui.ShowScreen(Gui.ScreenType.BossComplete, _bossCombatStatusData, true, true, false);
		}

		private void PercentListener(float percent)
		{
			if (percent > 250f)
			{
				percent = 250f;
			}
			if (percent < -250f)
			{
				percent = -250f;
			}
			GOManager.SetX(_loadedBg, DisplayController.FloatMult(percent * -0.3f), true);
		}

		/// <summary>
		/// A null mission clears everything. With an item selected, a mission tap uses that item on
		/// the mission and leaves the selection as it is. Tapping the selected mission again
		/// deselects it, and any other mission becomes the new selection. The right panel's
		/// highlight then follows _selectMission.
		/// </summary>
		private void SelectMission(MissionData mission)
		{
			if (mission == null)
			{
				_selectMissionPanel.Hide(true);
				_selectMission = null;
				SelectItem(null, string.Empty);
			}
			else if (_selectItemData != null)
			{
				CombatController.UseItemBossCombat(_bossCombatStatusData, _selectItemData);
				_rightPanel.AddStrike(mission);
				_itemsPanel.UseItem();
			}
			else if (_selectMission != null && mission.Id == _selectMission.Id)
			{
				_selectMissionPanel.Hide(true);
				_selectMission = null;
			}
			else
			{
				_selectMission = mission;
				_selectMissionPanel.Show(mission);
			}
			CheckSelect(_selectMission);
		}

		private void CheckSelect(MissionData mission)
		{
			_rightPanel.CheckSelect(mission);
		}

		/// <summary>
		/// Runs when the mission panel hides itself; it clears the highlight and the item
		/// selection.
		/// </summary>
		private void UnselectAll()
		{
			_rightPanel.CheckSelect(null);
			SelectItem(null, string.Empty);
		}

		private void OnStartMove()
		{
			HideMissionInfo(null);
		}

		/// <summary>
		/// Any tap or scroll start on the mask closes the mission info panel and clears both
		/// selections.
		/// </summary>
		private void HideMissionInfo(GestureEvent obj)
		{
			_selectMissionPanel.Hide(true);
			_selectMission = null;
			CheckSelect(_selectMission);
			SelectItem(null, string.Empty);
		}

		private void SelectItem(App.Controller.Items.ItemData data, string type = "")
		{
			// Choosing the item that is already selected (same Tid) toggles it off. The items
			// panel, the bottom hint and the right panel's item type then follow the result.
			if (_selectItemData != null && data != null && _selectItemData.Tid == data.Tid)
			{
				data = null;
			}
			_selectItemData = data;
			_itemsPanel.CheckSelect(data);
			_bottomPanel.UpdateInfo(data);
			_rightPanel.SetItemType(type);
		}
	}
}
