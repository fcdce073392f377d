/*
 * Holds the small view pieces used around boss combat: a list row for a boss combat request with
 * accept and cancel buttons, the item hint bar, the chat button with its unread counter, the
 * tap-to-claim area and the boss HP bar. Each wraps a container found by child name and toggles it
 * through GOManager. Registrations are paired: a Show or constructor adds buttons, gestures or
 * event listeners, Hide removes them, and Destruct nulls the references. Most of the boxes guard
 * Show and Hide with an _isShow flag, so repeated calls do nothing.
 */
using System;
using UnityEngine;
using Holoville.HOTween;
using App.Controller.Combat;
using App.Controller.Characters;
using App.Controller.Items;
using App.Controller.Locations;
using App.Core.ButtonsManager;
using App.Core.EventManager;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Core.InputManager;
using App.Core.ScrollManager;

namespace App.View.Screens.Boss
{
	/// <summary>
	/// One row of a scrolled request list. UpdateInfo with anything other than a CombatRequestData
	/// hides the row and marks it uninitialised.
	/// </summary>
	public class RequestBox : BaseScrollItem
	{
		private CombatRequestData _data;

		private TKText _numberText;

		private TKText _leftTitleText;

		private TKText _leftInfoText;

		private TKText _rightTitleText;

		private TKText _rightInfoText;

		private GameObject _okButton;

		private GameObject _cancelButton;

		private GameObject _pictLeft;

		private GameObject _pictRight;

		private SimpleButton _okSimpleButton;

		private SimpleButton _cancelSimpleButton;

		public RequestBox(GameObject clip) : base(clip)
		{
			GameObject hexagon = GOManager.GetChildByName(_clip, "Hexagon");
			_numberText = new TKText(GOManager.GetChildByName(hexagon, "Label"), false);
			_okButton = GOManager.GetChildByName(_clip, "OkButton");
			_okSimpleButton = Buttons.Add(_okButton, OnClick, null);
			_cancelButton = GOManager.GetChildByName(_clip, "CancelButton");
			_cancelSimpleButton = Buttons.Add(_cancelButton, OnCancelClick, null);
			GameObject infoBoxLeft = GOManager.GetChildByName(_clip, "InfoBoxLeft");
			GameObject borderLeft = GOManager.GetChildByName(infoBoxLeft, "Border70x70");
			_pictLeft = GOManager.GetChildByName(borderLeft, "Pict");
			_leftTitleText = new TKText(GOManager.GetChildByName(infoBoxLeft, "TitleText"), false);
			_leftInfoText = new TKText(GOManager.GetChildByName(infoBoxLeft, "InfoText"), false);
			GameObject infoBoxRight = GOManager.GetChildByName(_clip, "InfoBoxRight");
			GameObject borderRight = GOManager.GetChildByName(infoBoxRight, "Border70x70");
			_pictRight = GOManager.GetChildByName(borderRight, "Pict");
			_rightTitleText = new TKText(GOManager.GetChildByName(infoBoxRight, "TitleText"), false);
			_rightInfoText = new TKText(GOManager.GetChildByName(infoBoxRight, "InfoText"), false);
		}

		public override void UpdateInfo(object data)
		{
			_data = data as CombatRequestData;
			_isInit = _data != null;
			GOManager.SetActive(_clip, _isInit);
			if (!_isInit)
			{
				return;
			}
			// Both buttons follow the request's IsEnable flag. The pictures are cleared before new
			// images load, so a reused row does not stack old faces.
			_okSimpleButton.SetEnable(_data.IsEnable);
			_cancelSimpleButton.SetEnable(_data.IsEnable);
			GOManager.DestroyAllGhilds(_pictLeft);
			GOManager.DestroyAllGhilds(_pictRight);
			_numberText.SetText(_data.Number.ToString(), false);
			_leftTitleText.SetText(_data.StarterName, false);
			_rightTitleText.SetText(_data.BossCharacterName, false);
			_rightInfoText.SetText(TextUtils.CurrencyFormat(_data.RequiredLevel), false);
			WebImageLoader.Load(_pictLeft, _data.StarterPhoto, WebImageLoader.AnchorType.TopLeft, null);
			CharacterData boss = CharactersController.CreateCharacterDataByTid(_data.BossCharacterTid);
			GOManager.DestroyAllGhilds(_pictRight);
			CharacterFace.LoadFace(_pictRight, boss, 0.7f);
		}

		private void OnClick(object obj)
		{
			CombatController.ConfirmStartBossCombat(_data);
		}

		private void OnCancelClick(object obj)
		{
			// Cancel ignores an empty row, then disables both buttons so neither can be pressed
			// again until UpdateInfo re-enables them from IsEnable.
			if (_data == null)
			{
				return;
			}
			CombatController.RemoveBossCombatRequest(_data);
			_okSimpleButton.SetEnable(false);
			_cancelSimpleButton.SetEnable(false);
		}

		public override void Destruct()
		{
			base.Destruct();
			_data = null;
			Buttons.Remove(_okButton);
			Buttons.Remove(_cancelButton);
			_numberText.Destruct();
			_numberText = null;
			_leftInfoText.Destruct();
			_leftInfoText = null;
			_leftTitleText.Destruct();
			_leftTitleText = null;
			_rightTitleText.Destruct();
			_rightTitleText = null;
			_rightInfoText.Destruct();
			_rightInfoText = null;
			GOManager.DestroyAllGhilds(_pictLeft);
			GOManager.DestroyAllGhilds(_pictRight);
			_okButton = null;
			_cancelButton = null;
			_pictLeft = null;
			_pictRight = null;
			_okSimpleButton = null;
			_cancelSimpleButton = null;
		}
	}

	public class BottomPanel
	{
		private GameObject _container;

		private TKText _infoText;

		public BottomPanel(GameObject container)
		{
			_container = container;
			_infoText = new TKText(GOManager.GetChildByName(_container, "InfoText"), false);
			GOManager.SetActive(_container, false);
		}

		/// <summary>
		/// With no item the bar hides; with an item it shows the item's info followed by the attack
		/// prompt. CompleteText reuses the same bar for the final message.
		/// </summary>
		public void UpdateInfo(ItemData data)
		{
			if (data == null)
			{
				GOManager.SetActive(_container, false);
				return;
			}
			GOManager.SetActive(_container, true);
			_infoText.SetText(data.Info + "\n" + App.Localization.Lang.Transl("Tap boss to attack"), false);
		}

		public void CompleteText(string message)
		{
			_infoText.SetText(message, false);
			GOManager.SetActive(_container, true);
		}

		public void Destruct()
		{
			_container = null;
			_infoText.Destruct();
			_infoText = null;
		}
	}

	public class ChatBox
	{
		private GameObject _container;

		private GameObject _chatButton;

		private GameObject _countBox;

		private bool _isShow;

		private SimpleButton _chatSimpleButton;

		public ChatBox(GameObject container)
		{
			_container = container;
			_chatButton = GOManager.GetChildByName(_container, "ChatButton");
			_countBox = GOManager.GetChildByName(_container, "CountBox");
			_isShow = false;
			GOManager.SetActive(_container, false);
			UpdateInfo();
		}

		/// <summary>
		/// The _isShow flag keeps the chat button from being registered twice; Hide removes the
		/// button and the ServerChat listener.
		/// </summary>
		public void Show()
		{
			if (_isShow)
			{
				return;
			}
			_isShow = true;
			GOManager.SetActive(_container, true);
			_chatSimpleButton = Buttons.Add(_chatButton, OnClick, null);
			_chatSimpleButton.SetLabel(App.Localization.Lang.Transl("Chat"), false);
		}

		private void UpdateInfo()
		{
			int count = CombatController.CountNotReadMessages();
			GuiUtils.UpdateCountBox(_countBox, count);
			// The count box is visible only while there are unread messages.
			GOManager.SetActive(_countBox, count > 0);
		}

		private void OnClick(object obj)
		{
			Gui.ShowScreen(Gui.ScreenType.CombatChat, null, true, false, true);
		}

		public void Hide()
		{
			if (!_isShow)
			{
				return;
			}
			_isShow = false;
			GOManager.SetActive(_container, false);
			Buttons.Remove(_chatButton);
			AppEvents.RemoveListener(AppEventType.ServerChat, UpdateInfo);
		}

		public void Destruct()
		{
			Hide();
			_container = null;
			_chatButton = null;
			_countBox = null;
		}

		/// <summary>
		/// Needs Show to have run first, because _chatSimpleButton is created there. Enabling
		/// refreshes the unread count and subscribes to ServerChat; disabling leaves any existing
		/// subscription for Hide to remove.
		/// </summary>
		public void SetEnable(bool value)
		{
			_chatSimpleButton.SetEnable(value);
			if (value)
			{
				UpdateInfo();
				AppEvents.AddListener(AppEventType.ServerChat, UpdateInfo, false);
			}
		}
	}

	public class ClaimRewardBox
	{
		private GameObject _container;

		private Action _onClaimReward;

		private bool _isShow;

		private TapGesture _collider;

		public ClaimRewardBox(GameObject container)
		{
			_container = container;
			_collider = new TapGesture();
			_collider.Target = _container;
			_collider.OnFinish = OnClick;
			GOManager.SetActive(_container, false);
			_isShow = false;
		}

		/// <summary>
		/// The callback is replaced on every call, even when the box is already shown, but the
		/// gesture is registered only once.
		/// </summary>
		public void Show(Action onClaimReward)
		{
			_onClaimReward = onClaimReward;
			if (_isShow)
			{
				return;
			}
			Gestures.Add(_collider);
			GOManager.SetActive(_container, true);
			_isShow = true;
		}

		private void OnClick(GestureEvent e)
		{
			if (_onClaimReward != null)
			{
				_onClaimReward();
			}
		}

		/// <summary>
		/// Hide drops the callback and the gesture together, so a later tap has nothing to fire.
		/// </summary>
		public void Hide()
		{
			if (!_isShow)
			{
				return;
			}
			_isShow = false;
			GOManager.SetActive(_container, false);
			Gestures.Remove(_collider);
			_onClaimReward = null;
		}

		public void Destruct()
		{
			Hide();
			_container = null;
			_collider.Destruct();
			_collider = null;
		}
	}

	public class HpBox
	{
		private GameObject _container;

		private bool _isShow;

		private TKText _hpText;

		private TKText _titleText;

		private TKTiledSprite _progress;

		/// <summary>
		/// A public field so HOTween can animate it by name; UpdateViewProgress reads it as a
		/// percentage.
		/// </summary>
		public float PercentValue;

		public HpBox(GameObject container)
		{
			_container = container;
			_isShow = false;
			GOManager.SetActive(_container, false);
			_hpText = new TKText(GOManager.GetChildByName(_container, "HpText"), false);
			_hpText.SetText(App.Localization.Lang.Transl("Hp"), false);
			_titleText = new TKText(GOManager.GetChildByName(_container, "TitleText"), false);
			_titleText.SetText(App.Localization.Lang.Transl("Undefined"), false);
			GameObject scale = GOManager.GetChildByName(_container, "Scale");
			_progress = new TKTiledSprite(GOManager.GetChildByName(scale, "Line"));
		}

		/// <summary>
		/// Shows once per point and ignores later calls until Hide. The bar starts full, because a
		/// null status counts as 100.
		/// </summary>
		public void Show(PointData point)
		{
			if (_isShow || point == null)
			{
				return;
			}
			_isShow = true;
			GOManager.SetActive(_container, true);
			_titleText.SetText(point.Title, false);
			UpdateInfo(null, false);
		}

		public void Hide()
		{
			if (!_isShow)
			{
				return;
			}
			_isShow = false;
			GOManager.SetActive(_container, false);
		}

		public void Destruct()
		{
			Hide();
			// Kills any tween targeting this box, because UpdateInfo tweens PercentValue on this
			// object.
			HOTween.Kill(this);
			_container = null;
			_hpText.Destruct();
			_hpText = null;
			_titleText.Destruct();
			_titleText = null;
			_progress.Destruct();
			_progress = null;
		}

		public void UpdateInfo(BossCombatStatusData bossCombatStatusData, bool useTween)
		{
			// With tweening, the bar is redrawn at its current value and then animated over 0.5 s
			// to the new percentage, e.g. from 80 to 65, redrawing on each update. Without
			// tweening it jumps straight to the new value. A null status counts as 100 in both
			// paths.
			if (useTween)
			{
				float percent = 100f;
				if (bossCombatStatusData == null)
				{
					percent = 100f;
				}
				else
				{
					percent = bossCombatStatusData.PercentHealth();
				}
				UpdateViewProgress();
				HOTween.To(this, 0.5f, new TweenParms().Prop("PercentValue", percent).Ease(EaseType.Linear).OnUpdate(UpdateViewProgress));
			}
			else
			{
				if (bossCombatStatusData == null)
				{
					PercentValue = 100f;
				}
				else
				{
					PercentValue = bossCombatStatusData.PercentHealth();
				}
				UpdateViewProgress();
			}
		}

		private void UpdateViewProgress()
		{
			// Converts the percentage into a horizontal scale factor, so 65 gives 0.65.
			_progress.Scale(PercentValue / 100f, 1d);
		}
	}
}
