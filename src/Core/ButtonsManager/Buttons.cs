using System;
using System.Collections.Generic;
using App.Core.FrameManager;
using UnityEngine;

namespace App.Core.ButtonsManager
{
	/// <summary>
	/// The game's tap buttons and the device's back key. The back key calls the newest escape
	/// listener, or the default one when none is left.
	/// </summary>
	public static class Buttons
	{
		private static List<SimpleButton> _buttons = new List<SimpleButton>();
		private static List<Action> _escapeListeners = new List<Action>();
		private static Action _defaultEscapeListener;

		public static void Init()
		{
			FrameCreator.AddPermanent(CheckEscape);
		}

		// The listener gets data when the button is tapped.
		public static SimpleButton Add(GameObject container, Action<object> action, object data = null)
		{
			SimpleButton button = new SimpleButton(container, action, data);
			_buttons.Add(button);
			return button;
		}

		public static void Remove(GameObject container)
		{
			_buttons.FindAll(button => button.GetComponent() == container).ForEach(Remove);
		}

		public static void Remove(SimpleButton button)
		{
			if (_buttons.Remove(button))
			{
				button.Destruct();
			}
		}

		public static void AddEscapeListener(Action listener)
		{
			_escapeListeners.Add(listener);
		}

		public static void RemoveEscapeListener(Action listener)
		{
			_escapeListeners.Remove(listener);
		}

		public static void AddDefaultEscapeListener(Action listener)
		{
			_defaultEscapeListener = listener;
		}

		private static void CheckEscape()
		{
			if (!Input.GetKeyDown(KeyCode.Escape))
			{
				return;
			}
			Action listener = (_escapeListeners.Count > 0) ? _escapeListeners[_escapeListeners.Count - 1] : _defaultEscapeListener;
			if (listener != null)
			{
				listener();
			}
		}
	}
}
