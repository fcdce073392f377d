/*
 * Tab-style button for one item type. A tap on the container calls the supplied action with this
 * button's type, and SetSelectType switches between the normal and selected backgrounds. The tap
 * gesture is registered in the constructor and stays registered until Destruct removes it.
 */
using UnityEngine;
using System;

using App.Core.GameObjectManager;
using App.Core.InputManager;

namespace App.View.Screens.Inventory
{
	public class ItemTypeButton
	{
	    private GameObject _container;
	    private int _type;
	    private Action<int> _action;

	    private GameObject _normalBg;
	    private GameObject _selectBg;

	    private App.Core.InputManager.TapGesture _tapGesture;

	    private bool _isSelect;

	    public ItemTypeButton(GameObject container, int type, Action<int> action) {
	        _container = container;
	        _type = type;
	        _action = action;

	        _normalBg = GOManager.GetChildByName(_container, "NormalBg");
	        _selectBg = GOManager.GetChildByName(_container, "SelectBg");

	        _tapGesture = new App.Core.InputManager.TapGesture();
	        _tapGesture.Target = _container;
	        _tapGesture.OnFinish = OnClickListener;
	        App.Core.InputManager.Gestures.Add(_tapGesture);
	    }

	    /// <summary>
	    /// Taps on the already selected button are ignored, so the action fires only when switching
	    /// to another type.
	    /// </summary>
	    private void OnClickListener(GestureEvent evt) {
	        if (_isSelect) {
	            return;
	        }

	        if (_action != null) {
	            _action(_type);
	        }
	    }

	    /// <summary>
	    /// Every button in a group can be given the same type. Only the one whose own type matches
	    /// turns selected, and all others show their normal background.
	    /// </summary>
	    public void SetSelectType(int type) {
	        _isSelect = type == _type;

	        GOManager.SetActive(_normalBg, !_isSelect);
	        GOManager.SetActive(_selectBg, _isSelect);
	    }

	    public void Destruct() {
	        App.Core.InputManager.Gestures.Remove(_tapGesture);
	        _tapGesture.Destruct();
	        _tapGesture = null;

	        _container = null;

	        _normalBg = null;
	        _selectBg = null;

	        _action = null;
	    }
	}
}
