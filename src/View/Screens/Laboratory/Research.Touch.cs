/*
 * Drives one research tile. It reads its research by slot number from ResearchController, sets
 * backgrounds, lines, title, level or countdown text and icon, and opens the matching message when
 * tapped. A horizontal swipe gesture on the tile passes start, move and finish on to listeners the
 * owning panel supplies, so the same touch can drag a scroller. A touch that never moved counts as
 * a tap. While research runs, a once-per-second callback counts down and a looping tween spins the
 * timer icon.
 */
using System;
using System.Collections.Generic;
using App.Controller.Laboratory;
using App.Core.Effects;
using App.Core.EventManager;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Localization;
using App.Server;
using App.View.Messages;
using Holoville.HOTween;
using UnityEngine;

namespace App.View.Screens.Laboratory
{
	public class Research
	{
		private GameObject _content;
		private ResearchData _data;
		private ResearchData _dataNext;
		private SwipeGesture _swipeGesture;
		private Action<GestureEvent> _onStart;
		private Action<GestureEvent> _onFinish;
		private Action<GestureEvent> _onMove;
		/// <summary>
		/// Set by any move event and cleared when the touch finishes or is cancelled. It is what
		/// separates a tap from a drag.
		/// </summary>
		private bool _isMove = false;
		private GameObject _startSwipeObject;
		private GameObject _bgEnabled;
		private GameObject _bgDisabled;
		private GameObject _linesEnabled;
		private GameObject _linesDisabled;
		private GameObject _isLearning;
		private GameObject _isOver;
		private GameObject _timer;
		private TKText _titleText;
		private TKText _levelText;
		private GameObject _pict;
		private Overlay _overlay;
		/// <summary>
		/// Slot number used to fetch this tile's research. ResearchPanel passes the index of the
		/// Item child the tile was built from.
		/// </summary>
		private int _number;

		public Research(GameObject content, int number)
		{
			_content = content;
			_number = number;
			_swipeGesture = new SwipeGesture();
			_swipeGesture.Target = _content;
			_swipeGesture.Direction = GestureDirection.Horizontal;
			_swipeGesture.OnStart = OnStart;
			_swipeGesture.OnFinish = OnFinish;
			_swipeGesture.OnMove = OnMove;
			_swipeGesture.OnCancel = OnCancel;
			_bgEnabled = GOManager.GetChildByName(_content, "BgEnabled");
			_bgDisabled = GOManager.GetChildByName(_content, "BgDisabled");
			_overlay = new Overlay(_bgDisabled);
			_linesEnabled = GOManager.GetChildByName(_content, "LinesEnabled");
			_linesDisabled = GOManager.GetChildByName(_content, "LinesDisabled");
			_isLearning = GOManager.GetChildByName(_content, "IsLearning");
			_isOver = GOManager.GetChildByName(_content, "IsOver");
			_timer = GOManager.GetChildByName(_content, "Timer");
			_titleText = new TKText(GOManager.GetChildByName(_content, "TitleText"));
			_levelText = new TKText(GOManager.GetChildByName(_content, "LevelText"));
			_pict = GOManager.GetChildByName(_content, "Pict");
			GOManager.SetActive(_isOver, false);
			GOManager.SetActive(_timer, false);
		}

		public void UpdateInfo()
		{
			// The research and its next level are fetched on every update, so the tile follows
			// controller changes. A null research hides the whole tile.
			_data = ResearchController.GetResearchByNum(_number);
			_dataNext = ResearchController.GetNextLevel(_data);
			if(_data == null)
			{
				GOManager.SetActive(_content, false);
				return;
			}
			// The timer is stopped first so an update never leaves an old per-second callback or
			// tween running. It restarts below only if research is still in progress.
			StopTimer();
			GOManager.SetActive(_content, true);
			_titleText.SetText(_data.Title);
			bool isMaxResearch = ResearchController.EnableResearch(_data);
			GOManager.SetActive(_bgEnabled, isMaxResearch);
			GOManager.SetActive(_bgDisabled, !isMaxResearch);
			bool isOver = _data.IsComplete();
			GOManager.SetActive(_isLearning, isOver);
			GOManager.SetActive(_linesEnabled, isOver);
			GOManager.SetActive(_linesDisabled, !isOver);
			if(_data.IsResearch())
			{
				StartTimer();
				_levelText.SetText(TextUtils.SecondsToTime(_data.ResearchTimeLeft(), true));
			}
			else
			{
				// Outside research, the text shows level over max level, with 0 as the level while
				// the research is not complete, for example Level: 0/5.
				_levelText.SetText(Lang.Transl("Level: {0}/{1}", new object[]{_data.IsComplete() ? _data.Level.ToString() : "0", _data.MaxLevel}), false);
			}
			// The old icon children are removed before the new face is attached, so repeated
			// updates leave a single icon.
			GOManager.DestroyAllGhilds(_pict);
			GOManager.SetParent(_pict, ResearchFace.GetFace(_data.Face, 0.5f), true);
		}

		public void Destruct()
		{
			_content = null;
			_data = null;
			_dataNext = null;
			_swipeGesture.Destruct();
			_swipeGesture = null;
			_onStart = null;
			_onFinish = null;
			_onMove = null;
			_startSwipeObject = null;
			_bgEnabled = null;
			_bgDisabled = null;
			_linesEnabled = null;
			_linesDisabled = null;
			_isLearning = null;
			_isOver = null;
			_timer = null;
			_titleText.Destruct();
			_titleText = null;
			_levelText.Destruct();
			_levelText = null;
			StopTimer();
			GOManager.DestroyAllGhilds(_pict);
			_pict = null;
			_overlay.Destruct();
			_overlay = null;
		}

		public void SetActive(bool value)
		{
			// Registering the gesture makes the tile react to touches. Deactivating it also stops
			// the countdown.
			if(value)
			{
				Gestures.Add(_swipeGesture);
			}
			else
			{
				Gestures.Remove(_swipeGesture);
				StopTimer();
			}
		}

		public void SetListeners(Action<GestureEvent> onStart, Action<GestureEvent> onFinish, Action<GestureEvent> onMove)
		{
			_onStart = onStart;
			_onFinish = onFinish;
			_onMove = onMove;
		}

		private void OnStart(GestureEvent evt)
		{
			if(_onStart != null)
			{
				_onStart(evt);
			}
			StartTap();
			_startSwipeObject = evt.Target;
		}
		
		private void OnFinish(GestureEvent evt)
		{
			if(_onFinish != null)
			{
				_onFinish(evt);
			}
			EndTap();
			// Only a touch with no move event opens the tile's message, and a drag just scrolls.
			if(!_isMove)
			{
				OnClick();
			}
			_isMove = false;
		}
		
		private void OnMove(GestureEvent evt)
		{
			if(_onMove != null)
			{
				_onMove(evt);
			}
			_isMove = true;
		}
		
		private void OnCancel(GestureEvent evt)
		{
			// A cancelled touch still counts as a tap when it ends on the object where it started
			// and never moved.
			if(_startSwipeObject == evt.Target && !_isMove)
			{
				OnClick();
			}
			_isMove = false;
			EndTap();
		}
		
		protected virtual void StartTap()
		{
			GOManager.SetActive(_isOver, true);
		}
		
		protected virtual void EndTap()
		{
			GOManager.SetActive(_isOver, false);
		}
		
		protected virtual void OnClick()
		{
			// Research in progress offers acceleration. Otherwise, a complete research at max
			// level shows its own info, a CanResearch result of 1 or 3 shows info for the next
			// level, and any other result opens the research dialog for the next level.
			if(_data.IsResearch())
			{
				ShowMessage.AccelerateResearch(_data);
			}
			else
			{
				int cann = ResearchController.CanResearch(_dataNext);
				if(_data.Level == _data.MaxLevel && _data.IsComplete())
				{
					ShowMessage.ResearchInfo(_data);
				}
				else if(cann == 1 || cann == 3)
				{
					ShowMessage.ResearchInfo(_dataNext);
				}
				else
				{
					ShowMessage.Research(_dataNext);
				}
			}
		}

		private void StartTimer()
		{
			FrameCreator.AddEverySeconds(EnterFrame);
			// EnterFrame runs once right away so the countdown text is correct before the first
			// second passes.
			EnterFrame();
			GOManager.SetActive(_timer, true);
			GOManager.SetActive(_bgEnabled, false);
			GOManager.SetActive(_bgDisabled, true);
			_overlay.SetColor(new Color32(0, 255, 55, 255));
			// The angle is reset before tweening. The tween turns the icon to -90 degrees over
			// half a second and repeats without end.
			_timer.transform.eulerAngles = new Vector3(0, 0, 0);
			_tweener = HOTween.To(_timer.transform, 0.5f, new TweenParms().Prop("eulerAngles", new Vector3(0, 0, -90f)).Ease(EaseType.Linear).Loops(-1));
		}

		private void StopTimer()
		{
			FrameCreator.RemoveEverySeconds(EnterFrame);
			GOManager.SetActive(_timer, false);
			GOManager.SetActive(_bgEnabled, true);
			GOManager.SetActive(_bgDisabled, false);
			_overlay.SetColor(new Color32(255, 255, 255, 255));
			if(_tweener != null)
			{
				HOTween.Kill(_tweener);
				_timer.transform.eulerAngles = new Vector3(0, 0, 0);
				_tweener = null;
			}
		}

		private Tweener _tweener;
		private int _enterFrameCounter = 0;
		
		private void EnterFrame()
		{
			int getTimeLeft = _data.ResearchTimeLeft();
			// When time has run out, the countdown ends, the tile updates and an empty server
			// request is sent. Otherwise the remaining seconds are shown as time text.
			if(getTimeLeft <= 0)
			{
				StopTimer();
				UpdateInfo();
				ServerRequest.EmptyRequest();
			}
			else
			{
				_levelText.SetText(TextUtils.SecondsToTime(getTimeLeft, true));
			}
		}
		
		public int GetNumber()
		{
			return _number;
		}
		
		public GameObject GetObject()
		{
			return _content;
		}
		
		public Vector2 GetSize()
		{
			// The size is taken from the IsOver highlight object, not from the tile root.
			return GOManager.GetSize(_isOver, true);
		}
		
		public void SetOver(bool value)
		{
			GOManager.SetActive(_isOver, value);
		}
	}
}
