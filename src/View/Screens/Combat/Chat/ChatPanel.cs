/*
 * Combat chat panel with a text input that opens the on-screen keyboard, a send button, and a
 * vertically scrolling list of messages from CombatController. Message rows are cloned from a
 * hidden template as needed and reused across refreshes, up to 50. Each row's text is set and the
 * rows are stacked downward by measuring the bottom of the row above. Showing the panel registers
 * the gesture, button and ServerChat listener and builds the scroller; hiding undoes these and
 * destroys every row, so each show rebuilds the list.
 */
using System.Collections.Generic;
using App.Controller.Combat;
using App.Core;
using App.Core.ButtonsManager;
using App.Core.DisplayManager;
using App.Core.EventManager;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Core.ScrollManager;
using App.Localization;
using UnityEngine;

namespace App.View.Screens.Combat.Chat
{
	public class ChatPanel : ScreenPanel
	{
		/// <summary>
		/// Placeholder text. A label equal to it means no message has been entered.
		/// </summary>
		private string _defautText = string.Empty;
		private string _currentText = string.Empty;
		private TapGesture _tapGesture;
		private TKText _sendText;
		private GameObject _sendButtonObj;
		private SimpleButton _sendButton;
		private GameObject _items;
		private GameObject _itemBase;
		private GameObject _itemsContent;
		private List<GameObject> _itemsList;
		private int _maxCountItems = 50;
		private ContentScroller _scroller;
		/// <summary>
		/// Message counts at the previous and latest refresh; a difference means new messages
		/// arrived, which CheckScrollToMax uses.
		/// </summary>
		private int _prevCountMessages;
		private int _currCountMessages;

		private void UpdateInfo()
		{
			if (!CanUpdateView())
			{
				return;
			}
			List<string> textList = GetTextList();
			GameObject row = null;
			GameObject line = null;
			GameObject text = null;
			// Both gaps are 7 scaled units: rowGap between rows, lineGap from the text to its separator
			// line.
			int rowGap = -DisplayController.Mult(7f);
			int lineGap = -DisplayController.Mult(7f);
			// Draws at most 50 rows, even when the message list is longer.
			int rowCount = System.Math.Min(_maxCountItems, textList.Count);
			_prevCountMessages = _currCountMessages;
			_currCountMessages = textList.Count;

			for (int i = 0; i < rowCount; i++)
			{
				if (i < _itemsList.Count)
				{
					row = _itemsList[i];
				}
				else
				{
					GameObject newRow = GOManager.Instantiate(_itemBase);
					newRow.name = "Item" + i;
					newRow.SetActive(true);
					GOManager.SetParent(_itemsContent, newRow, true);
					_itemsList.Add(newRow);
					row = newRow;
				}
				if (row != null)
				{
					line = GOManager.GetChildByName(row, "Line");
					text = GOManager.GetChildByName(row, "Text");
					// A throwaway TKText wrapper sets the row text and is released right away.
					TKText textView = new TKText(text, false);
					textView.SetText(textList[i], false);
					textView.Destruct();
					// The separator line goes 7 scaled units below the lowest point of the text,
					// so it follows the number of wrapped lines.
					Vector3 minPositionPoint = GOManager.GetMinPositionPoint(text, false);
					GOManager.SetY(line, minPositionPoint.y + (float)lineGap, false);
					// Row 0 sits at y 0. Each later row goes below the lowest point of the
					// previous row, separator included.
					if (i > 0)
					{
						Vector3 prevRowBottom = GOManager.GetMinPositionPoint(_itemsList[i - 1], false);
						GOManager.SetY(_itemsList[i], prevRowBottom.y + (float)rowGap, false);
					}
					else
					{
						GOManager.SetY(_itemsList[i], 0f, true);
					}
				}
			}
		}

		/// <summary>
		/// ServerChat handler: redraws, resizes the scroll content, then jumps to the end only if
		/// the reader is near the bottom.
		/// </summary>
		private void UpdateServerView()
		{
			UpdateInfo();
			UpdateScroll();
			CheckScrollToMax();
		}

		protected override void OnShow()
		{
			Gestures.Add(_tapGesture);
			// The button must exist before OnComplete, which resets the input to the placeholder
			// and disables Send.
			_sendButton = Buttons.Add(_sendButtonObj, SendMessage, null);
			_sendButton.SetLabel(Lang.Transl("Send"), false);
			OnComplete(string.Empty);
			InitScroll();
			base.OnShow();
			AppEvents.AddListener(AppEventType.ServerChat, UpdateServerView, false);
			UpdateInfo();
			UpdateScroll();
			// Opening the panel always starts at the newest messages, without animation.
			ScrollToMax();
		}

		protected override void OnHide()
		{
			base.OnHide();
			Gestures.Remove(_tapGesture);
			Buttons.Remove(_sendButtonObj);
			DestructScroll();
			AppEvents.RemoveListener(AppEventType.ServerChat, UpdateServerView);
			// Dispatched after this panel's own listener is removed, so it reaches only other
			// listeners.
			AppEvents.Dispatch(AppEventType.ServerChat);

			foreach (GameObject current in _itemsList)
			{
				GOManager.Destroy(current);
			}
			_itemsList.Clear();
		}

		protected override void OnInit()
		{
			base.OnInit();
			_sendButtonObj = GOManager.GetChildByName(_clip, "SendButton");
			GameObject childByName = GOManager.GetChildByName(_clip, "InputBox");
			_tapGesture = new TapGesture();
			_tapGesture.Target = childByName;
			_tapGesture.OnFinish = OnInputText;
			_sendText = new TKText(GOManager.GetChildByName(childByName, "Label"), false);
			_defautText = Lang.Transl("Input your message...");
			_items = GOManager.GetChildByName(_clip, "Items");
			_itemsContent = GOManager.GetChildByName(_items, "Content");
			_itemBase = GOManager.GetChildByName(_itemsContent, "ItemBase");
			// The template stays hidden; only its clones are shown.
			GOManager.SetActive(_itemBase, false);
			_itemsList = new List<GameObject>();
		}

		protected override void OnDestruct()
		{
			base.OnDestruct();
			_tapGesture.Destruct();
			_tapGesture = null;
			_sendText.Destruct();
			_sendText = null;
			foreach (GameObject current in _itemsList)
			{
				GOManager.Destroy(current);
			}
			_itemsList.Clear();
			_itemsList = null;
			_sendButtonObj = null;
			_items = null;
			_itemsContent = null;
			_itemBase = null;
		}

		private void OnInputText(GestureEvent obj)
		{
			string text = _sendText.GetText();
			// The placeholder is not passed to the keyboard, so the keyboard opens empty.
			_currentText = ((text == _defautText) ? string.Empty : text);
			KeyboardInput.Show(_currentText, OnComplete);
		}

		private void OnComplete(string str)
		{
			// Input is reduced to plain text. An empty result restores the placeholder, which also
			// disables Send.
			str = TextUtils.Clean2Plain(str);
			if (str == string.Empty)
			{
				str = _defautText;
			}
			_sendText.SetText(str, false);
			_sendButton.SetEnable(_sendText.GetText() != _defautText);
		}

		private void SendMessage(object obj)
		{
			string currentText = _sendText.GetText();
			// Nothing is sent while the label shows the placeholder.
			if (currentText == _defautText)
			{
				return;
			}
			CombatController.SendChatMessage(currentText);
			_sendText.SetText(_defautText, false);
		}

		private List<string> GetTextList()
		{
			return CombatController.GetChatMessages();
		}

		private void InitScroll()
		{
			// The viewport is 1000 wide and 320 scaled units high.
			_scroller = new ContentScroller(ContentScroller.TypeScroll.Vertical, new Vector2(1000f, (float)DisplayController.Mult(320f)));
			_scroller.Init(_itemsContent, _items, null);
		}

		private void CheckScrollToMax()
		{
			// Scrolls to the end, animated, only when already past 80 percent and the message
			// count changed. A reader at 40 percent stays where they are.
			if (_scroller != null && _scroller.GetPercent() > 80f && _currCountMessages != _prevCountMessages)
			{
				_scroller.MoveToPercent(100f, true);
			}
		}

		private void ScrollToMax()
		{
			if (_scroller != null)
			{
				_scroller.MoveToPercent(100f, false);
			}
		}

		private void UpdateScroll()
		{
			if (_scroller != null)
			{
				_scroller.UpdateContentSize();
			}
		}

		private void DestructScroll()
		{
			_scroller.Destruct();
			_scroller = null;
		}
	}
}
