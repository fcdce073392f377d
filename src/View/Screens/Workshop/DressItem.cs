/*
 * Controls one armor slot of a character in the workshop, found by its slot number. A slot is open
 * only while ResearchController allows more installed armor than its number. UpdateInfo redraws
 * the lock, installed flag and item picture, and SetDress writes an item into the character and
 * redraws. A tap on a locked slot asks for research, and on an open slot it passes this slot to
 * the owner's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using App.Controller.Characters;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Controller.Items;

using App.View.Messages;
using App.Controller.Laboratory;

namespace App.View.Screens.Workshop
{
	public class DressItem
	{
		private GameObject _container;
		private ItemData _data;
		
		private CharacterData _character;
		
		private GameObject _pict;
		private GameObject _over;
		private GameObject _flagInstall;
		private GameObject _lock;
		
		private int _number;
		private int _subtype;
		
		private TapGesture _gesture;
		
		private Action<DressItem> _action;
		
		private bool _isBlock;
		private bool _isOpen;
		
		public DressItem(GameObject container, int number, CharacterData character, Action<DressItem> action)
		{
			_container = container;
			
			_number = number;
			// Subtype is always the slot number plus one, e.g. slot 0 has subtype 1.
			_subtype = number + 1;
			_character = character;
			
			_action = action;
			
			_pict = GOManager.GetChildByName(_container, "Pict");
			_over = GOManager.GetChildByName(_container, "BorderOver");
			_flagInstall = GOManager.GetChildByName(_container, "FlagInstall");
			_lock = GOManager.GetChildByName(_container, "Lock");
			
			_gesture = new TapGesture();
			_gesture.Target = _container;
			_gesture.OnFinish = OnClick;
			
			Gestures.Add(_gesture);
		}
		
		public void UpdateInfo()
		{
			GOManager.DestroyAllGhilds(_pict);
			GOManager.SetActive(_flagInstall, false);
			
			// With a research limit of 2, slots 0 and 1 are open and slot 2 stays locked.
			_isOpen = ResearchController.MaxCountInstallArmor() > _number;
			
			_data = null;
			if(!_isOpen){
				GOManager.SetActive(_lock, true);
				GOManager.SetActive(_over, false);
				return;
			}
			
			GOManager.SetActive(_lock, false);
			
			ItemData itemData = _character != null ? _character.GetArmorByNum(_number) : null;
			if(itemData != null){
				// The shown item is taken from ItemController by the armor's Tid, so it can be
				// another ItemData object than the one the character holds.
				_data = ItemController.GetItemByTid(itemData.Tid);
				GOManager.SetActive(_flagInstall, _character.IsInstallArmor(_number));
			}
			
			if(_data == null) return;
			
			GOManager.SetParent(_pict, ItemController.GetFace(_data, 0.5f));
		}
		
		
		
		
		
		/// <summary>
		/// The border shows only on the slot whose number matches, and only if the slot is open and
		/// not blocked.
		/// </summary>
		public void SetSelect(int number)
		{
			GOManager.SetActive(_over, _number == number && !_isBlock && _isOpen);
		}
		
		/// <summary>
		/// Needs a character; the slot is redrawn right after the change.
		/// </summary>
		public void SetDress(ItemData data)
		{
			_character.SetArmorByNum(_number, data);
			UpdateInfo();
		}
		
		
		
		
		private void OnClick(GestureEvent evt)
		{
			if(!_isOpen){
				// Passes number + 1, the armor count that research must allow before this slot
				// opens.
				ShowMessage.NeedResearch(ResearchTag.MaxCountInstallArmor, _number + 1);
			}else if(_action != null){
				_action(this);
			}
		}
		
		public int GetNumber()
		{
			return _number;
		}
		
		public int GetSubtype()
		{
			return _subtype;
		}
		
		public ItemData GetData()
		{
			return _data;
		}
		
		public void Destruct()
		{
			_data = null;
			_container = null;
			_character = null;
			_action = null;
			_lock = null;
			GOManager.DestroyAllGhilds(_pict);
			_pict = null;
			
			_over = null;
			_flagInstall = null;
			
			// The gesture is removed from Gestures before it is destructed.
			Gestures.Remove(_gesture);
			_gesture.Destruct();
			_gesture = null;
		}
		
		/// <summary>
		/// Only stored; the border changes on the next SetSelect call.
		/// </summary>
		public void SetBlock(bool block)
		{
			_isBlock = block;
		}
	}
}
