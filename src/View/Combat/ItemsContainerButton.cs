/*
 * Binds one item slot in the combat item list: a tap on its container passes the slot's current
 * item to a callback, but only while that item has a positive count. Taps do nothing until
 * UpdateInfo supplies an item, because the item starts out null. UpdateInfo redraws the picture
 * and shows the lock when the slot is empty. Destruct unregisters the tap gesture and puts the
 * container back at its original local position.
 */
using System;
using App.Controller.Items;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using UnityEngine;

namespace App.View.Combat
{
	public class ItemsContainerButton
	{
		public ItemsContainerButton(GameObject container, Action<ItemData> onClick, int number)
		{
			_container = container;
			_onClick = onClick;
			_number = number;
			_startPosition = _container.transform.localPosition;

			_endPosition = _startPosition - new Vector3(0, 100, 0);

			_pict = GOManager.GetChildByName(_container, "Pict");
			_lock = GOManager.GetChildByName(_container, "Lock");

			// The tap gesture goes into the global Gestures registry here, so Destruct must be
			// called to take it out again.
			_tapGesture = new TapGesture();
			_tapGesture.Target = _container;
			_tapGesture.OnFinish = ClickListener;
			Gestures.Add(_tapGesture);
		}
		
		#region Vars

		private GameObject _container;
		private GameObject _pict;
		private GameObject _lock;
		private Action<ItemData> _onClick;
		private ItemData _data;
		private Vector3 _startPosition = Vector3.zero;
		private Vector3 _endPosition = Vector3.zero;
		private TapGesture _tapGesture;
		private int _number;

		#endregion
		
		public void UpdateInfo(ItemData data)
		{
			_data = data;
			GOManager.DestroyAllGhilds(_pict);
			
			// A null item and a count of zero or less are both treated as empty: the lock shows
			// and no picture is added.
			if (_data == null || _data.Count.Value <= 0)
			{
				GOManager.SetActive(_lock, true);
			}
			else
			{
				GOManager.SetActive(_lock, false);
				GOManager.SetParent(_pict, ItemController.GetFace(_data, 0.7f));
			}
		}

		public void Show()
		{
			GOManager.SetActive(_container, true);
		}

		public void Hide()
		{
			GOManager.SetActive(_container, false);
		}

		private void ClickListener(object obj = null)
		{
			if (_onClick != null && _data != null && _data.Count.Value > 0)
			{
				_onClick(_data);
			}
		}

		public void Destruct()
		{
			Gestures.Remove(_tapGesture);
			_tapGesture.Destruct();
			_tapGesture = null;

			_container.transform.localPosition = _startPosition;
			GOManager.DestroyAllGhilds(_pict);
			_pict = null;
			_onClick = null;
			_container = null;
		}
	}
}
