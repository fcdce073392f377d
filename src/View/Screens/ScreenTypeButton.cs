/*
 * Wraps a clickable object with attached data. A button that has data is shown with a label and
 * passes clicks to the given action, and one without data is hidden.
 */
using System;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using UnityEngine;

namespace App.View.Screens
{
	public class ScreenTypeButton
	{
		private GameObject _clip;

		private object _data;
		private Action<object> _action;

		private SimpleButton _button;

		public ScreenTypeButton(GameObject clip, object data, Action<object> action = null, string label = "")
		{
			this._clip = clip;
			this._data = data;
			this._action = action;

			// The data is registered with the button and comes back as the click argument.
			this._button = Buttons.Add(this._clip, this.OnClickListener, this._data);

			if (this._data == null)
			{
				GOManager.SetActive(this._clip, false);
			}
			else
			{
				GOManager.SetActive(this._clip, true);

				// The text wrapper is needed only to write the label and is released right away.
				var text = new TKText(GOManager.GetChildByName(this._clip, "Label"), false);
				text.SetText(label);

				text.Destruct();
			}
		}

		private void OnClickListener(object data)
		{
			// With no action, clicks are ignored.
			if (this._action != null)
			{
				this._action(data);
			}
		}

		public object GetData()
		{
			return this._data;
		}

		public void SetActive(bool value)
		{
			if (this._button != null)
			{
				this._button.SetEnable(value);
			}
		}

		public void SetVisible(bool value)
		{
			if (this._button != null)
			{
				this._button.SetVisible(value);
			}
		}

		public void Destruct()
		{
			// Unregisters by object, the same key that Buttons.Add used.
			Buttons.Remove(this._clip);

			this._button = null;

			this._clip = null;
			this._data = null;
			this._action = null;
		}
	}
}
