/*
 * Lays out a fixed row of NeedItemBox slots, one per child of Items, and fills them from a list of
 * required items. After filling, it centres the row and shows the label only when at least one
 * item is required.
 */
namespace App.View.Messages
{
	using App.Controller.Items;
	using App.Core;
	using App.Core.GameObjectManager;
	using App.Core.HintManager;
	using App.Core.InputManager;
	using App.Core.ScrollManager;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public class NeedItemsPanel
	{
		private GameObject _container;
		private GameObject _items;
		private List<NeedItemBox> _itemList;
		private TKText _label;

		public NeedItemsPanel(GameObject container){
			_container = container;

			_items = GOManager.GetChildByName(_container, "Items");

			_itemList = new List<NeedItemBox>();
			// Children must be named Item0, Item1 and so on up to the child count, and each
			// becomes one slot.
			for (int i = 0; i < GOManager.GetCountChilds(_items); ++i)
			{
				_itemList.Add(new NeedItemBox(GOManager.GetChildByName(_items, "Item" + i)));
			}

			_label = new TKText(GOManager.GetChildByName(_container, "Label"));
		}

		public void UpdateInfo(List<ItemData> data){
			for (int i = 0; i < _itemList.Count; ++i)
			{
				// Spare slots are hidden, and items beyond the slot count are not shown. Example:
				// 4 slots and 2 items fill slots 0 and 1 and hide slots 2 and 3.
				if(i < data.Count)
					_itemList[i].UpdateInfo(data[i]);
				else
					_itemList[i].UpdateInfo(null);
			}

			Vector2 size = GOManager.GetSize(_items);
			// Shifts Items left by half its width; for example, a width of 400 puts it at x =
			// -200.
			GOManager.SetX(_items, -size.x/2);

			_label.SetActive(data.Count > 0);
		}

		public void SetLabel(string label){
			_label.SetText(label);
		}

		public void Destruct(){
			_container = null;
			_items = null;
			_itemList.ForEach(e=>e.Destruct());
			_itemList.Clear();
			_itemList = null;
			_label.Destruct();
			_label = null;
		}
	}
}
