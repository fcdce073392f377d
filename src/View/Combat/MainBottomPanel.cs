/*
 * Drives the bottom combat bar, made of a content strip with Items, Give up and Skills buttons and
 * a character panel that shows the current fighter's card. The constructor wires the buttons,
 * aligns the container, records both absolute and local positions, selects Skills mode and moves
 * both parts off screen. Show and Hide tween the content vertically and the character panel
 * horizontally. SetType hides the button of the active mode and blocks further switches until a
 * pause in the task executor ends. The give-up button calls back through the strike listener given
 * to SetListener.
 */
using System;
using App.Controller.Characters;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using App.Core.TaskManager;
using App.Localization;
using Holoville.HOTween;
using UnityEngine;
using App.Controller.Quests;

namespace App.View.Combat
{
	public class MainBottomPanel
	{
		public MainBottomPanel(GameObject container, CombatPanel panel)
		{
			_container = container;

			_panel = panel;

			_content = GOManager.GetChildByName(_container, "Content");
			_charPanel = GOManager.GetChildByName(_container, "Character");

			// Each button is registered with the global Buttons registry here and removed again in
			// Destruct.
			_itemsButton = Buttons.Add(GOManager.GetChildByName(_content, "ItemsButton"), ItemsClickListener);
			_strikeButton = Buttons.Add(GOManager.GetChildByName(_content, "StrikeButton"), StrikeClickListener);
			_skillsButton = Buttons.Add(GOManager.GetChildByName(_content, "SkillsButton"), SkillsClickListener);
		
			_itemsButton.SetLabel(Lang.Transl("Items"), false);
			_strikeButton.SetLabel(Lang.Transl("Give up"), false);
			_skillsButton.SetLabel(Lang.Transl("Skills"), false);

			_taskExecutor = new TaskExecutor();

			// Alignment runs before the positions below are recorded, so the stored values include
			// any move the aligner makes.
			var aligner = _container.GetComponent<Core.AlignManager.Aligner>();
			if (aligner != null)
			{
				aligner.UpdatePosition(1, 1);
			}

			// The world positions are restored by Destruct. The local positions are the targets
			// that Show tweens back to.
			_startPosContent = _content.transform.position;
			_startPosCharpanel = _charPanel.transform.position;
			_shownLocalContent = _content.transform.localPosition;
			_shownLocalCharpanel = _charPanel.transform.localPosition;

			SetType(ShowType.Skills, false);

			// Offsets are relative, so this must happen exactly once. Show's tweens then return
			// the panels to these positions.
			HideWithoutAnimations();
		}

		private enum ShowType
		{
			Skills,
			Items,
			None,
		}

		#region Vars

		private GameObject _container;
		private GameObject _content;
		private GameObject _charPanel;
		private CombatPanel _panel;

		private Vector3 _startPosContent = new Vector3();
		private Vector3 _startPosCharpanel = new Vector3();
		private Vector3 _shownLocalContent = new Vector3();
		private Vector3 _shownLocalCharpanel = new Vector3();
		private bool _isShow;

		private SimpleButton _itemsButton;
		private SimpleButton _strikeButton;
		private SimpleButton _skillsButton;

		private Action _toolsListener;
		private Action _strikeListener;

		private GameObject _charFace;

		/// <summary>
		/// Starts at None so that the constructor's switch to Skills is not skipped as unchanged.
		/// </summary>
		private ShowType _currentType = ShowType.None;
		/// <summary>
		/// Cleared by SetType and set again by a task after the executor's pause, so mode switches
		/// are debounced.
		/// </summary>
		private bool _canChangeType = true;
		private TaskExecutor _taskExecutor;

		#endregion

		public void UpdateInfo(Fighter character)
		{
			// The previous card's children are removed first, so the panel holds one face at a
			// time.
			GOManager.DestroyAllGhilds(_charPanel);

			var characterCard = new CharacterCard(character.GetCharacterData());

			_charFace = characterCard.Clip;

			if (_charFace != null)
			{
				GOManager.SetParent(_charPanel, _charFace);
			}
		}

		private void SetStartPosition()
		{
			GOManager.SetActive(_content, true);
			GOManager.SetActive(_charPanel, true);
			_content.transform.position = _startPosContent;
			_charPanel.transform.position = _startPosCharpanel;
		}

		public void Show()
		{
			if (_isShow)
			{
				return;
			}
			_isShow = true;

			GOManager.SetActive(_content, true);
			GOManager.SetActive(_charPanel, true);

			// Absolute moves to the shown positions; a running tween is stopped first so the
			// offsets never add up.
			HOTween.Kill(_content.transform);
			HOTween.Kill(_charPanel.transform);
			HOTween.To(_content.transform, 0.2f,
				new TweenParms().Prop("localPosition", _shownLocalContent, false).Ease(EaseType.EaseOutQuad)
					.OnStepComplete(() =>
					{
				}));

			HOTween.To(_charPanel.transform, 0.2f,
				new TweenParms().Prop("localPosition", _shownLocalCharpanel, false).Ease(EaseType.EaseOutQuad)
					.OnStepComplete(() =>
					{
					}));
		}

		public void Hide()
		{
			if (!_isShow)
			{
				return;
			}
			_isShow = false;

			HOTween.Kill(_content.transform);
			HOTween.Kill(_charPanel.transform);
			HOTween.To(_content.transform, 0.2f,
				new TweenParms().Prop("localPosition", _shownLocalContent + new Vector3(0, -100, 0), false).Ease(EaseType.EaseOutQuad)
					.OnStepComplete(() =>
					{
						GOManager.SetActive(_content, false);
					}));

			HOTween.To(_charPanel.transform, 0.2f,
				new TweenParms().Prop("localPosition", _shownLocalCharpanel + new Vector3(-500, 0, 0), false).Ease(EaseType.EaseOutQuad)
					.OnStepComplete(() =>
					{
						GOManager.SetActive(_charPanel, false);
					}));
		}

		private void HideWithoutAnimations()
		{
			_isShow = false;
			var position = _content.transform.localPosition;
			_content.transform.localPosition = new Vector3(position.x, position.y - 100, position.z);

			position = _charPanel.transform.localPosition;
			_charPanel.transform.localPosition = new Vector3(position.x - 500, position.y, position.z);
		}

		private void ItemsClickListener(object obj = null)
		{
			TriggerController.Add("select_panel_items", "0", 1);
			SetType(ShowType.Items, true);
		}
		private void StrikeClickListener(object obj = null)
		{
			if (_strikeListener != null)
			{
				_strikeListener();
			}
		}
		private void SkillsClickListener(object obj = null)
		{
			TriggerController.Add("select_panel_skills", "0", 1);

			SetType(ShowType.Skills, true);
		}

		private void SetType(ShowType type, bool useTween)
		{
			// The checks run in order. An unchanged type returns first. None is then accepted even
			// while switching is blocked. Only after that does the debounce flag apply. For
			// example, pressing Items during the pause that follows a switch to Skills is ignored,
			// but the switch to None in Destruct still goes through.
			if (_currentType == type)
			{
				return;
			}

			if (type == ShowType.None)
			{
				_currentType = type;
				return;
			}

			if (!_canChangeType)
			{
				return;
			}
			_currentType = type;

			// The flag comes back only after the executor has waited through Pause(30) and then
			// runs the queued task.
			_canChangeType = false;
			_taskExecutor.Pause(30);
			_taskExecutor.AddInstantTask(new TaskAction(() =>
			{
				_canChangeType = true;
			}));

			// The button for the mode now shown is hidden and the other is shown, so the bar only
			// offers the switch to the other mode.
			if (_currentType == ShowType.Skills)
			{
				_skillsButton.SetVisible(false);
			}
			else
			{
				_skillsButton.SetVisible(true);
			}

			if (_currentType == ShowType.Items)
			{
				_itemsButton.SetVisible(false);
			}
			else
			{
				_itemsButton.SetVisible(true);
			}
		}

		public void SetListener(Action toolsListener, Action strikeListener)
		{
			_toolsListener = toolsListener;
			_strikeListener = strikeListener;
		}

		public void Destruct()
		{
			// Reactivates both parts and restores their saved world positions before teardown.
			SetStartPosition();

			// None bypasses the debounce, so the current type is reset even in the middle of a
			// pause.
			SetType(ShowType.None, false);
			Buttons.Remove(_itemsButton);
			_itemsButton = null;

			Buttons.Remove(_strikeButton);
			_strikeButton = null;

			Buttons.Remove(_skillsButton);
			_skillsButton = null;

			_container = null;
			_panel = null;
			GOManager.DestroyAllGhilds(_charFace);
			_charFace = null;
			_toolsListener = null;
			_strikeListener = null;

			_taskExecutor.Destruct();
			_taskExecutor = null;
		}
	}
}
