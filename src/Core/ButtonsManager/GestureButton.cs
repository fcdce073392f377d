using System;
using UnityEngine;

namespace App.Core.ButtonsManager
{
	/// <summary>
	/// A button outside the Buttons list: a tap calls click while it is active; onStart runs on
	/// the press and onCancel when the press is released off the button.
	/// </summary>
	public class GestureButton : SimpleButton
	{
		public GestureButton(GameObject container, Action click, Action onStart = null, Action onCancel = null)
			: base(container, data => click(), null)
		{
			if (onStart != null)
			{
				_tapGesture.OnStart = evt => onStart();
			}
			if (onCancel != null)
			{
				_tapGesture.OnCancel = evt => onCancel();
			}
		}

		public void SetActivate(bool value)
		{
			SetEnable(value);
		}
	}
}
