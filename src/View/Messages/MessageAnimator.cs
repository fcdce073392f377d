/*
 * Drives one message frame. It finds the frame's panels and button sets once, then for each
 * message slides the content in from the left, opens the top and bottom panels around the body's
 * measured height and fades in a screen mask. Hiding reverses this and slides the content out to
 * the right; the body's CompleteHide then runs and the owner's completion callback receives the
 * message data. The _isShow flag, shared by the show and hide hooks, decides whether the close
 * button and backdrop tap get registered. The back key, close button and backdrop tap all end in
 * HideMessage.
 */
using UnityEngine;

namespace App.View.Messages
{
	using Holoville.HOTween;
	using App.Core.GameObjectManager;
	using App.Core.ButtonsManager;
	using App.Core.DisplayManager;
	using App.Core.InputManager;
	using App.Core.Effects;
	using System;
	using System.Collections.Generic;

	public class MessageAnimator
	{
		private Vector2 _sizeParent = new Vector2();

		private MessageData _data;
		private GameObject _parent;
		private Action<MessageData> _onComplete;

		private Alpha _alphaMask;
		private TKText _titleText;

		private GameObject _colliderPanel;
		private GameObject _content;
		private GameObject _topPanel;
		private GameObject _bottomPanel;
		private GameObject _middlePanel;
		private GameObject _contentPanel;
		private GameObject _closeButton;
		private TKSlicedSprite _leftMiddleBg;
		private TKSlicedSprite _rightMiddleBg;

		/// <summary>
		/// Off-screen content x positions: messages enter from _minX and leave toward _maxX.
		/// </summary>
		private float _maxX;
		private float _minX;

		private TapGesture _tapGesture;
		private GameObject _buttonsPanel;
		private GameObject _okContainer;
		private GameObject _okCancelContainer;
		private GameObject _okCancelPriceContainer;

		private GameObject _okButton1;
		private GameObject _okCancelButton1;
		private GameObject _okCancelButton2;
		private GameObject _okCancelPriceButton1;
		private GameObject _okCancelPriceButton2;

		private bool _isInit;
		private bool _isShow;
		private BaseMessage _baseMessage;
		private AppMessages.MessageType _type;

		public MessageAnimator(GameObject parent, Action<MessageData> onComplete)
		{
			_isInit = false;
			_parent = parent;
			_onComplete = onComplete;
			// Without a parent nothing is looked up, and ShowAnimation and HideAnimation then
			// return at once.
			if (_parent != null)
			{
				_isInit = true;
				Init();
			}
		}

		private void Init()
		{
			_content        = GOManager.GetChildByName(_parent, "Content");
			_colliderPanel  = GOManager.GetChildByName(_parent, "ColliderPanel");
			_topPanel       = GOManager.GetChildByName(_content, "TopPanel");
			_bottomPanel    = GOManager.GetChildByName(_content, "BottomPanel");
			_middlePanel    = GOManager.GetChildByName(_content, "MiddlePanel");
			_contentPanel   = GOManager.GetChildByName(_content, "ContentPanel");

			_leftMiddleBg   = new TKSlicedSprite(GOManager.GetChildByName(_middlePanel, "LeftPart"));
			_rightMiddleBg  = new TKSlicedSprite(GOManager.GetChildByName(_middlePanel, "RightPart"));

			_titleText      = new TKText(GOManager.GetChildByName(_topPanel, "TitleText"), false);
			_closeButton    = GOManager.GetChildByName(_topPanel, "CloseButton");

			_sizeParent = GOManager.GetSize(_parent);
			// Half the screen plus half the frame plus a margin puts the frame fully off-screen;
			// for example, width 1024 and frame 900 give 1062 and -1062.
			_maxX = (DisplayController.Width + _sizeParent.x) / 2 + 100;
			_minX = -_maxX;

			_buttonsPanel		    = GOManager.GetChildByName(_bottomPanel, "ButtonsPanel");
			_okContainer			= GOManager.GetChildByName(_buttonsPanel, "OkContainer");
			_okButton1				= GOManager.GetChildByName(_okContainer, "OkButton");
			// All three button sets start hidden; the Set*Buttons methods activate one set and
			// OnCompleteHide hides all of them again.
			GOManager.SetActive(_okContainer, false);

			_okCancelContainer		= GOManager.GetChildByName(_buttonsPanel, "OkCancelContainer");
			_okCancelButton1		= GOManager.GetChildByName(_okCancelContainer, "OkButton");
			_okCancelButton2		= GOManager.GetChildByName(_okCancelContainer, "CancelButton");
			GOManager.SetActive(_okCancelContainer, false);

			_okCancelPriceContainer	= GOManager.GetChildByName(_buttonsPanel, "OkCancelPriceContainer");
			_okCancelPriceButton1	= GOManager.GetChildByName(_okCancelPriceContainer, "OkButton");
			_okCancelPriceButton2	= GOManager.GetChildByName(_okCancelPriceContainer, "CancelButton");
			GOManager.SetActive(_okCancelPriceContainer, false);

			_tapGesture = new TapGesture();
			_tapGesture.OnFinish = HideMessageOnShadowTap;
			_tapGesture.Target = _colliderPanel;

			// The mask is scaled to 10% beyond the screen, halved and rounded up; for example,
			// 1024 × 768 gives 564 × 423.
			float addDeltaScreen = 1.1f;
			float screenW = DisplayController.Width * addDeltaScreen;
			float screenH = DisplayController.Height * addDeltaScreen;

			GameObject maskBox = GOManager.GetChildByName(_parent, "Mask");
			tk2dSprite maskBoxSprite = maskBox.GetComponent<tk2dSprite>();
			maskBoxSprite.scale = new Vector3(Mathf.CeilToInt(screenW / 2), Mathf.CeilToInt(screenH / 2));
			_alphaMask = new Alpha(maskBox);
		}

		private void SetStartPosition()
		{
			Vector3 startPosition = _content.transform.localPosition;
			// Only x changes, so the content keeps its y and z.
			_content.transform.localPosition = new Vector3(_minX, startPosition.y, startPosition.z);
		}

		public void ShowMessage(MessageData data, BaseMessage baseMessage, AppMessages.MessageType type)
		{
			_data = data;
			_type = type;

			_baseMessage = baseMessage;
			// The body gets this animator before the animation starts, since OnStartShow calls its
			// StartShow and later steps call its GetPointerBox.
			_baseMessage.InitData(data, this);
			ShowAnimation();
			// Messages that cannot close get no back-key listener.
			if (_data != null && _data.CanClose)
			{
				Buttons.AddEscapeListener(HideMessageAction);
				Debug.Log("add show message");
			}
		}

		private void HideMessageAction()
		{
			HideMessage(null);
		}

		public void HideMessageOnShadowTap(object obj)
		{
			// Backdrop taps are ignored for such messages, while the close button and back key
			// still reach HideMessage.
			if (_data != null && _data.DisableHideOnShadowTap == true)
			{
				return;
			}
			HideMessage();
		}

		public void HideMessage(object obj = null)
		{
			bool isAnimate = true;

			// Non-closable data blocks every route, including calls from the body's own
			// HideMessage.
			if (_data != null && !_data.CanClose)
			{
				return;
			}
			// Only a boxed bool changes the mode: false hides at once, while true, null or any
			// other value animates.
			if (obj is bool)
			{
				isAnimate = (bool)obj;
			}
			if (isAnimate)
			{
				HideAnimation();
			}
			else
			{
				HideMessageWihtoutAnimation();
			}
			Debug.Log("hideMessage action");
			Buttons.RemoveEscapeListener(HideMessageAction);
		}

		protected virtual void HideMessageWihtoutAnimation()
		{
			// Runs the same start and complete hooks as the animated path, with the panels snapped
			// to their end positions in between.
			OnStartHide();
			_content.transform.localPosition = new Vector3(_maxX, _content.transform.localPosition.y, _content.transform.localPosition.z);
			_bottomPanel.transform.localPosition = new Vector3(0, 0, _bottomPanel.transform.localPosition.z);
			_topPanel.transform.localPosition = new Vector3(0, 0, _topPanel.transform.localPosition.z);
			OnCompleteHide();
		}

		private void ShowAnimation()
		{
			if (_isInit == false)
			{
				return;
			}
		
			App.Controller.Quests.TriggerController.Add("start_show_message", _type.ToString().Camel2Lower(), 1);
			// OnStartShow runs first so that the body's content exists when the pointer box is
			// measured below.
			OnStartShow();

			Vector3 maxPoint = new Vector3();
			Vector3 minPoint = new Vector3();

			GameObject pointerBox = _baseMessage.GetPointerBox();
			GameObject minPosition = GOManager.GetChildByName(pointerBox, "MinPosition");
			GameObject maxPosition = GOManager.GetChildByName(pointerBox, "MaxPosition");
			// Explicit MinPosition and MaxPosition markers in the body's pointer box take
			// precedence over the bounds of the content panel.
			if (minPosition != null && maxPosition != null)
			{
				maxPoint = maxPosition.transform.position;
				minPoint = minPosition.transform.position;
			}
			else
			{
				maxPoint = GOManager.GetMaxPositionPoint(_contentPanel);
				minPoint = GOManager.GetMinPositionPoint(_contentPanel);
			}

			int additionalOffset = DisplayController.Mult(20);
			// Half the vertical span plus a margin, at least Mult(50), rounded up; for example, a
			// 300-unit span at multiplier 1 gives 170 and backgrounds 408 high.
			float height = (((maxPoint.y - minPoint.y) / 2) + additionalOffset);
			float minHeightMessage = DisplayController.Mult(50);
			height = Mathf.CeilToInt(Mathf.Max(height, minHeightMessage));
			_leftMiddleBg.SetHeight(height * 2.4f);
			_rightMiddleBg.SetHeight(height * 2.4f);

			Sequence seq = new Sequence();

			// The content slides to x = 0 over 0.2 s, and the panels then open from 0.2 s to 0.4
			// s.
			seq.Insert(0, HOTween.To(_content.transform, 0.2f, new TweenParms().
				Prop("localPosition", new Vector3(0f, _content.transform.localPosition.y, _content.transform.localPosition.z), false)
				.Ease(EaseType.EaseOutBack)));

			// The true flag makes these moves relative, so the panels move by ±height from their
			// current y, which every hide resets to 0.
			seq.Insert(0.2f, HOTween.To(_bottomPanel.transform, 0.2f, new TweenParms().
				Prop("localPosition", new Vector3(0, -height, 0), true)
				.Ease(EaseType.EaseOutBack)));

			// Only the top panel's tween reports completion, at 0.4 s.
			seq.Insert(0.2f, HOTween.To(_topPanel.transform, 0.2f, new TweenParms().
				Prop("localPosition", new Vector3(0, height, 0), true)
				.Ease(EaseType.EaseOutBack)
				.OnComplete(OnCompleteShow)));

			seq.Play();
		}

		private void HideAnimation()
		{
			if (_isInit == false)
			{
				return;
			}
			OnStartHide();
			Sequence seq = new Sequence();
			// The panels close first, from 0.1 s to 0.3 s, then the content leaves from 0.3 s to
			// 0.5 s, and OnCompleteHide fires at the end.
			seq.Insert(0.3f, HOTween.To(_content.transform, 0.2f, new TweenParms().
				Prop("localPosition", new Vector3(_maxX, _content.transform.localPosition.y, _content.transform.localPosition.z), false)
				.Ease(EaseType.EaseInBack)
				.OnComplete(OnCompleteHide)));

			seq.Insert(0.1f, HOTween.To(_bottomPanel.transform, 0.2f, new TweenParms().
				Prop("localPosition", new Vector3(0, 0, _bottomPanel.transform.localPosition.z), false)
				.Ease(EaseType.EaseInBack)));

			seq.Insert(0.1f, HOTween.To(_topPanel.transform, 0.2f, new TweenParms().
				Prop("localPosition", new Vector3(0, 0, _topPanel.transform.localPosition.z), false)
				.Ease(EaseType.EaseInBack)));

			seq.Play();
		}

		private void OnStartShow()
		{
			SetStartPosition();
			_isShow = true;
			GOManager.SetActive(_parent, true);
			_baseMessage.StartShow();
			_alphaMask.SetActive(true);
			_alphaMask.FadeIn(0.8f);
		}

		/// <summary>
		/// Close button and backdrop tap are only registered once the show animation ends, and not
		/// at all if hiding started meanwhile (by the back key).
		/// </summary>
		private void OnCompleteShow()
		{
			// The completion trigger is sent even when a hide has already started.
			App.Controller.Quests.TriggerController.Add("complete_show_message", _type.ToString().Camel2Lower(), 1);
			if (_isShow)
			{
				Buttons.Add(_closeButton, HideMessage);
				Gestures.Add(_tapGesture);
			}
			_baseMessage.CompleteShow();
		}

		private void OnStartHide()
		{
			_isShow = false;
			Buttons.Remove(_closeButton);
			Gestures.Remove(_tapGesture);
			// The backdrop fades out to zero over the default frames; the handler then deactivates it.
			_alphaMask.FadeOut(0.0);
			_alphaMask.OnFadeOut = () =>
			{
				_alphaMask.SetActive(false);
			};

			_baseMessage.StartHide();

			// All five OK and cancel buttons are removed whichever set was shown, so no button
			// stays live during the exit animation.
			Buttons.Remove(_okButton1);
			Buttons.Remove(_okCancelButton1);
			Buttons.Remove(_okCancelButton2);
			Buttons.Remove(_okCancelPriceButton1);
			Buttons.Remove(_okCancelPriceButton2);

			App.Controller.Quests.TriggerController.Add("start_hide_message", _type.ToString().Camel2Lower(), 1);
		}

		private void OnCompleteHide()
		{
			// Returning the content to _minX and hiding every button set leaves the frame ready
			// for the next ShowMessage.
			SetStartPosition();
			GOManager.SetActive(_parent, false);
			GOManager.SetActive(_okContainer, false);
			GOManager.SetActive(_okCancelContainer, false);
			GOManager.SetActive(_okCancelPriceContainer, false);

			// The body's CompleteHide, with its UnSetContent and close callbacks, runs before the
			// owner is told the message is done.
			_baseMessage.CompleteHide();
			App.Controller.Quests.TriggerController.Add("complete_hide_message", _type.ToString().Camel2Lower(), 1);

			if (_onComplete != null)
			{
				_onComplete(_data);
			}
		}

		public SimpleButton SetOkButtons(string label, Action<object> action)
		{
			// Each Set*Buttons call registers a handler that stays until the next OnStartHide
			// removes it.
			SimpleButton button = Buttons.Add(_okButton1, action);
			button.SetLabel(label);
			GOManager.SetActive(_okContainer, true);
			return button;
		}

		public List<SimpleButton> SetOkCancelButtons(string labelOk, string labelCancel, Action<object> actionOk, Action<object> actionCancel)
		{
			List<SimpleButton> list = new List<SimpleButton>();
			SimpleButton button1 = Buttons.Add(_okCancelButton1, actionOk);
			button1.SetLabel(labelOk);
			list.Add(button1);
			SimpleButton button2 = Buttons.Add(_okCancelButton2, actionCancel);
			button2.SetLabel(labelCancel);
			list.Add(button2);
			GOManager.SetActive(_okCancelContainer, true);
			return list;
		}

		public List<SimpleButton> SetOkCancelPriceButtons(string labelOk, string labelCancel, Action<object> actionOk, Action<object> actionCancel)
		{
			List<SimpleButton> list = new List<SimpleButton>();
			SimpleButton button1 = Buttons.Add(_okCancelPriceButton1, actionOk);
			button1.SetLabel(labelOk);
			list.Add(button1);
			SimpleButton button2 = Buttons.Add(_okCancelPriceButton2, actionCancel);
			button2.SetLabel(labelCancel);
			list.Add(button2);
			GOManager.SetActive(_okCancelPriceContainer, true);
			return list;
		}

		public void SetTitle(string title)
		{
			_titleText.SetText(title);
		}

		public GameObject GetContentPanel()
		{
			return _contentPanel;
		}

		public void Destruct()
		{
			// Releases the text, gesture, sliced sprite and mask wrappers and drops the object
			// references; the animator cannot show or hide messages afterwards.
			_data = null;
			_parent = null;
			_topPanel = null;
			_bottomPanel = null;
			_middlePanel = null;
			_content = null;
			_colliderPanel = null;
			_titleText.Destruct();
			_titleText = null;
			_onComplete = null;

			_tapGesture.Destruct();
			_tapGesture = null;

			_leftMiddleBg.Destruct();
			_leftMiddleBg = null;
			_rightMiddleBg.Destruct();
			_rightMiddleBg = null;
			_buttonsPanel = null;
			_okContainer = null;
			_okButton1 = null;
			_okCancelContainer = null;
			_okCancelButton1 = null;
			_okCancelButton2 = null;
			_okCancelPriceContainer = null;
			_okCancelPriceButton1 = null;
			_okCancelPriceButton2 = null;
			_alphaMask.Destruct();
			_alphaMask = null;
			_baseMessage = null;
		}
	}
}
