using System;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.View;
using UnityEngine;

namespace App.Core.ButtonsManager
{
	/// <summary>
	/// A tap on the container's collider calls the action with the data, while the button is
	/// enabled. Its text is the "Label" child's.
	/// </summary>
	public class SimpleButton
	{
		private GameObject _container;
		private Action<object> _action;
		private object _data;
		private bool _isEnable = true;
		protected TapGesture _tapGesture;

		public SimpleButton(GameObject container, Action<object> action, object data)
		{
			_container = container;
			_action = action;
			_data = data;
			_tapGesture = new TapGesture { Target = container, OnFinish = OnTap };
			Gestures.Add(_tapGesture);
		}

		private void OnTap(GestureEvent evt)
		{
			if (_isEnable && _action != null)
			{
				_action(_data);
			}
		}

		public void SetLabel(string text, bool roundCoords = false)
		{
			new TKText(GOManager.GetChildByName(_container, "Label"), roundCoords).SetText(text, roundCoords);
		}

		// A disabled button still takes the touch but calls nothing.
		public void SetEnable(bool value)
		{
			_isEnable = value;
		}

		public void SetVisible(bool value)
		{
			GOManager.SetActive(_container, value);
		}

		// Without its collider the button is not touched at all.
		public void ActiveCollider(bool value)
		{
			_container.collider.enabled = value;
		}

		public GameObject GetComponent()
		{
			return _container;
		}

		public void Destruct()
		{
			if (_tapGesture == null)
			{
				return;
			}
			Gestures.Remove(_tapGesture);
			_tapGesture.Destruct();
			_tapGesture = null;
			_container = null;
			_action = null;
			_data = null;
		}
	}
}
