/*
 * A tappable toggle over a container with "Flag" and "Label" children. It works either as a plain
 * check box that reports its new bool, or as a radio option that reports its int value. Taps reach
 * OnTapListener through a registered TapGesture and flip the state via SetCheck, which shows or
 * hides the flag and fires the listeners. CheckValue, SetCheck and SetActive do nothing unless
 * Init found both the container and the flag.
 */
namespace App.View
{
	using App.Core;
	using App.Core.GameObjectManager;
	using App.Core.InputManager;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class CheckBox
	{
		private  GameObject _container;
		private  GameObject _flag;
		private bool _isInit;
		private bool _isCheck;
		private  Action<bool> _action;

		private bool _isRadio;
		private  Action<int> _actionRadio;
		private  string _title = string.Empty;
		private int _value;
		
		
		private TapGesture _tapGesture;
		
		public CheckBox(GameObject container, string title, int value)
		{
			_container = container;
			_title = title;
			_value = value;
			_isCheck = false;
			// Only this constructor sets radio mode, so CheckValue and the int listeners work only
			// for boxes built with a value.
			_isRadio = true;
			Init();
		}
		public CheckBox(GameObject container, string title, bool check = true)
		{
			_container = container;
			_title = title;
			_isCheck = check;
			_value = 0;
			Init();
		}
		
		void Init()
		{
			_flag = GOManager.GetChildByName(_container, "Flag");
			GOManager.SetActive(_flag, _isCheck);
			
			_tapGesture = new TapGesture();
			_tapGesture.Target = _container;
			_tapGesture.OnFinish  = OnTapListener;
			if (_container == null || _flag == null)
			{
				return;
			}
			
			var labelText = new TKText(GOManager.GetChildByName( _container, "Label"));
			labelText.SetText(_title);
			labelText.Destruct();

			Gestures.Add(_tapGesture);
			_isInit = true;
		}
		
		public void AddCheckEvent(Action<bool> action)
		{
			if(action != null)
			{
				_action += action;
			}
		}
		
		public void AddCheckEvent(Action<int> action)
		{
			if(action != null)
			{
				_actionRadio += action;
			}
		}
		
		public void CheckValue(int value)
		{
			if (!_isInit || !_isRadio){
				return;
			}

			// A radio group can call this on every option with the chosen value. With options 0, 1
			// and 2 and a value of 1, only option 1 shows its flag, and no listener fires.
			_isCheck = value == _value;

			GOManager.SetActive(_flag, _isCheck);
		}
		
		void OnTapListener(GestureEvent obj)
		{
			SetCheck (!_isCheck);
		}
		
		public void SetCheck(bool value)
		{
			// Setting the current state again returns early, so listeners fire only on a real
			// change.
			if (!_isInit || _isCheck == value)
			{
				return;
			}
			
			_isCheck = value;
			
			GOManager.SetActive(_flag, _isCheck);
			
			if(_action != null)
			{
				_action(_isCheck);
			}
			if(_isRadio && _actionRadio != null)
			{
				_actionRadio(_value);
			}
		}
		
		public bool IsCheck()
		{
			return _isCheck;
		}
		
		public void Destruct()
		{
			Gestures.Remove(_tapGesture);
			_tapGesture.Destruct();
			_tapGesture = null;
			_container = null;
			_flag = null;
			_action = null;
		}
		
		public void SetActive(bool value)
		{
			if (!_isInit) {
				return;
			}
			
			_container.SetActive(value);
		}
	}
}
