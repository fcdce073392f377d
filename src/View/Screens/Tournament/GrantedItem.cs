/*
 * Shows a tournament award item with its title, a victory count and a scaled item face, with a
 * hover hint. UpdateInfo picks the item and builds the face, then SetActive registers the hint.
 * Destruct removes the hint and the text objects.
 */
using UnityEngine;
using App.Core;
using App.Core.GameObjectManager;
using App.Core.HintManager;
using App.Core.InputManager;
using App.Controller.Items;
using App.Localization;

namespace App.View.Screens.Tournament
{
	public class GrantedItem
	{
		private GameObject _container;
		private GameObject _itemPict;
		
		private GameObject _pict;
		private ItemData _item;
		
		private TKText _titleText;
		private TKText _infoText;
		
		private AwardData _data;
		private int _count;
		private bool _isActive;
		
		private TapGesture _tapGesture;
		
		public GrantedItem(GameObject clip)
		{
			_container = clip;
			_titleText = new TKText(GOManager.GetChildByName(_container, "TitleText"));
			_infoText = new TKText(GOManager.GetChildByName(_container, "InfoText"));
			
			_itemPict = GOManager.GetChildByName(_container, "ItemPict");
			_pict = GOManager.GetChildByName(_itemPict, "Pict");
		}
		
		/// <summary>
		/// The hint is removed before it is added, so repeated activation leaves one hint.
		/// Activation needs _item to be set.
		/// </summary>
		public void SetActive(bool value)
		{
			_isActive = value;

			if (value)
			{
				Hint.Remove(_itemPict);
				Hint.Add(_itemPict, _item.GetHintInfo());
			}
			else
			{
				Hint.Remove(_itemPict);
			}
		}
		
		/// <summary>
		/// Only the first item of the award is shown. When data is null or has no items, _item
		/// keeps its previous value, and the container is hidden only while _item is still null.
		/// </summary>
		public void UpdateInfo(AwardData data, int count)
		{
			_data = data;
			_count = count;
			
			GOManager.DestroyAllGhilds(_pict);
			
			if (_data != null && _data.Items.Count > 0)
			{
				_item = _data.Items[0];
			}
			
			bool isInit = _item != null;
			GOManager.SetActive(_container, isInit);
			
			if (!isInit)
			{
				return;
			}
			
			_titleText.SetText(_item.Title);
			_infoText.SetText(Lang.Transl("Victory:") + " " + Css.GOLD_TEXT + _count + Css.WHITE_TEXT);
			
			GameObject face = ItemController.GetFace(_item);
			
			// The item face is shrunk to 40% in x and y to fit the picture slot.
			face.transform.localScale = new Vector3(0.4f, 0.4f, 1);
			
			GOManager.SetParent(_pict, face);
			
			SetActive(true);
		}

		public void Destruct()
		{
			SetActive(false);
			
			_itemPict = null;
			_data = null;
			
			_pict = null;
			_item = null;
			
			_titleText.Destruct();
			_titleText = null;
			
			_infoText.Destruct();
			_infoText = null;
			
			GOManager.DestroyAllGhilds(_pict);
		}
	}
}
