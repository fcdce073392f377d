using System;
using UnityEngine;

namespace App.Core.InputManager
{
	/// <summary>
	/// The device's on-screen keyboard. Show opens it with a text; once the user is done the
	/// callback gets the typed text. Closed without done, it calls nothing.
	/// </summary>
	public static class KeyboardInput
	{
		private static TouchScreenKeyboard _keyboard;
		private static Action<string> _onComplete;

		public static void Show(string text, Action<string> onComplete)
		{
			_keyboard = TouchScreenKeyboard.Open(text);
			_onComplete = onComplete;
		}

		// Called by Gestures every frame.
		internal static void Update()
		{
			if (_keyboard == null || (!_keyboard.done && _keyboard.active))
			{
				return;
			}
			TouchScreenKeyboard keyboard = _keyboard;
			Action<string> onComplete = _onComplete;
			_keyboard = null;
			_onComplete = null;
			if (keyboard.done && onComplete != null)
			{
				onComplete(keyboard.text);
			}
		}
	}
}
