/*
 * Base for message bodies driven by a MessageAnimator. InitData hands over the data and the
 * animator, and StartShow moves the body into the animator's content panel and calls SetContent.
 * CompleteHide calls UnSetContent, parks the body back in the shared messages container and runs
 * the close callbacks. The title and button helpers forward to the animator, so they work only
 * after InitData.
 */
using UnityEngine;

namespace App.View.Messages
{
	using App.Core.GameObjectManager;
	using Holoville.HOTween;
	using App.Core.ScrollManager;
	using App.Core;
	using App.Core.DisplayManager;
	using App.Core.ButtonsManager;
	using App.Core.InputManager;
	using App.Core.Effects;
	using System;
	using System.Collections.Generic;

	public class BaseMessage : VisualComponent
	{
		protected MessageData _data;
		protected string _name = string.Empty;
		private Action _onClose;
		private MessageAnimator _messageAnimator;
		private bool _isShow;

		public BaseMessage(string pathPrefab, string name = "") : base(pathPrefab)
		{
			_name = name;
		}

		protected virtual void HideMessage(object obj = null)
		{
			// Repeat calls after the first are ignored until the next StartShow sets the flag
			// again.
			if (_isShow == false)
			{
				return;
			}
			_isShow = false;
			_messageAnimator.HideMessage(obj);
		}

		protected bool IsHide()
		{
			return !_isShow;
		}

		protected override void InitChilds()
		{
			SetParent(Gui.MessagesContentContainer());
		}

		protected override void DestructChilds()
		{
			base.DestructChilds();
			_data = null;
			_parent = null;
			_messageAnimator = null;
		}

		protected SimpleButton SetOkButtons(string label, Action<object> action)
		{
			return _messageAnimator.SetOkButtons(label, action);
		}

		protected List<SimpleButton> SetOkCancelButtons(string labelOk, string labelCancel, Action<object> actionOk, Action<object> actionCancel)
		{
			return _messageAnimator.SetOkCancelButtons(labelOk, labelCancel, actionOk, actionCancel);
		}

		protected List<SimpleButton> SetOkCancelPriceButtons(string labelOk, string labelCancel, Action<object> actionOk, Action<object> actionCancel)
		{
			return _messageAnimator.SetOkCancelPriceButtons(labelOk, labelCancel, actionOk, actionCancel);
		}

		protected void SetTitle(string title)
		{
			_messageAnimator.SetTitle(title);
		}

		protected virtual void SetContent()
		{
		}

		protected virtual void UnSetContent()
		{
		}

		public void InitData(MessageData data, MessageAnimator messageAnimator)
		{
			_data = data;
			_messageAnimator = messageAnimator;
		}

		public void StartShow()
		{
			SetParent(_messageAnimator.GetContentPanel());
			GOManager.SetActive(_clip, true);
			// SetContent runs before the flag is set and before the animator measures the pointer
			// box, so subclasses can build content that affects the message height.
			SetContent();
			_isShow = true;
		}

		public void CompleteShow()
		{

		}

		public void StartHide()
		{

		}

		public void CompleteHide()
		{
			UnSetContent();
			GOManager.SetActive(_clip, false);
			SetParent(Gui.MessagesContentContainer());
			// The data callback runs on every close, but added actions run once and are then
			// cleared, so AddOnCloseAction must be called again for each showing.
			if (_data.OnClose != null)
			{
				_data.OnClose();
			}
			if (_onClose != null)
			{
				_onClose();
				_onClose = null;
			}
		}

		public void AddOnCloseAction(Action action)
		{
			_onClose += action;
		}

		public GameObject GetPointerBox()
		{
			return GOManager.GetChildByName(_clip, "PointerBox");
		}
	}
}
