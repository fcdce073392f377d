/*
 * Scroll row view for the combat item picker. It shows an item's picture, title, description and
 * count, or, when the item's Id is int.MinValue, a shop entry with a plus sign. A tap overlay is
 * shown while the row is pressed, and a click passes the row's current data to the listener set by
 * SetListener.
 */
using System;
using UnityEngine;
using App.Core.ScrollManager;
using App.Controller.Items;
using App.Core.GameObjectManager;
using App.Localization;

namespace App.View.Messages
{
	public class SelectCombatItemBox : BaseScrollItem
	{

		private ItemData _data;
		private GameObject _pict;
		private GameObject _over;
		private GameObject _plus;
		private GameObject _itemBox;
		private TKText _titleText;
		private TKText _descriptionText;
		private TKText _countText;
		private TKText _addText;
		private Action<ItemData> _action;


		public SelectCombatItemBox(GameObject clip) : base(clip)
		{
			_itemBox = GOManager.GetChildByName(_clip, "ItemBox");
			_pict = GOManager.GetChildByName(_itemBox, "Pict");
			_plus = GOManager.GetChildByName(_clip, "Plus");
			_over = GOManager.GetChildByName(_clip, "Over");
			_titleText = new TKText(GOManager.GetChildByName(_clip, "TitleText"));
			_descriptionText = new TKText(GOManager.GetChildByName(_clip, "DescriptionText"));
			_countText = new TKText(GOManager.GetChildByName(_clip, "CountText"));
			_addText = new TKText(GOManager.GetChildByName(_clip, "AddText"));
		}

		public override void UpdateInfo(object data)
		{
			_data = data as ItemData;
			// A null value or anything that is not ItemData hides the row and marks it
			// uninitialised.
			_isInit = _data != null;
			GOManager.SetActive(_clip, _isInit);
			if(!_isInit) return;

			// Resets the press overlay, since this row view is reused for other data.
			GOManager.SetActive(_over, false);

			GOManager.DestroyAllGhilds(_pict);

			// Shop entry: only the AddText and the plus icon stay visible, and no face is
			// attached.
			if(_data.Id == int.MinValue){
				_addText.SetText(Lang.Transl("Go to shop"));
				_titleText.SetActive(false);
				_descriptionText.SetActive(false);
				_countText.SetActive(false);
				_addText.SetActive(true);
				GOManager.SetActive(_itemBox, false);
				GOManager.SetActive(_plus, true);
				return;
			}

			// The face is attached only after the old one was removed above, so a reused row shows
			// a single picture.
			GOManager.SetParent(_pict, ItemController.GetFace(_data, 0.5f));

			_titleText.SetText(_data.Title);
			_descriptionText.SetText(_data.Info);
			_countText.SetText(TextUtils.CurrencyFormat(_data.Count.Value));
			// The item layout turns back on every part the shop layout hid, since rows switch
			// between both layouts.
			_titleText.SetActive(true);
			_descriptionText.SetActive(true);
			_countText.SetActive(true);
			_addText.SetActive(false);
			GOManager.SetActive(_itemBox, true);
			GOManager.SetActive(_plus, false);
		}

		public void SetListener(Action<ItemData> action)
		{
			_action = action;
		}

		public override void Destruct()
		{
			base.Destruct();

			_data = null;

			GOManager.DestroyAllGhilds(_pict);
			_pict = null;
			_itemBox = null;
			_plus = null;

			_over = null;
			_titleText.Destruct();
			_titleText = null;

			_descriptionText.Destruct();
			_descriptionText = null;

			_countText.Destruct();
			_countText = null;

			_addText.Destruct();
			_addText = null;

			_action = null;
		}

		protected override void StartTap()
		{
			GOManager.SetActive(_over, true);
		}

		protected override void EndTap()
		{
			GOManager.SetActive(_over, false);
		}

		protected override void OnClick()
		{
			// Hides the overlay first, then calls the listener with the current data, which may be
			// the shop entry.
			GOManager.SetActive(_over, false);

			if(_action != null) _action(_data);
		}
	}
}
