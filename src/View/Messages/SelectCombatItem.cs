/*
 * Picker for the combat item in one slot, whose index comes from Info["number"]. InitChilds places
 * a fixed pool of five Item rows once. SetContent wraps those rows in SelectCombatItemBox views
 * driven by a vertical Scroller, fed with the slot's combat items plus a shop entry inserted
 * first. Tapping an item assigns it to the slot through ItemController and closes; tapping the
 * shop entry closes and then opens the item shop.
 */
using System;
using UnityEngine;
using App.Core;
using App.Core.GameObjectManager;
using App.Controller.Laboratory;
using App.Localization;
using App.Core.ScrollManager;
using App.Controller.Items;
using System.Collections.Generic;
using System.Linq;
using App.Core.DisplayManager;

namespace App.View.Messages
{
	public class SelectCombatItem : BaseMessage
	{
		private GameObject _items;
		private List<GameObject> _itemList;
		/// <summary>
		/// Number of row views the scroller reuses, matching children Item0 to Item4.
		/// </summary>
		private int _maxCountItems = 5;
		private int _itemHeight = 90;
		private Scroller _scroller;
		private int _number;

		public SelectCombatItem()
			: base("Gui/Messages/MessageContent/SelectCombatItem", "SelectCombatItem")
		{
			
		}

		public override void PreInit(){
			SetBundlPrefab("messages", "SelectCombatItem");
		}

		#region implemented abstract members of BaseMessage

		protected override void InitChilds (){
			base.InitChilds ();
			// The row height is DisplayController.Mult applied to 90, replacing the field's
			// initial value.
			_itemHeight = DisplayController.Mult(90f);
			_itemList = new List<GameObject>();

			_items = GOManager.GetChildByName(_clip, "Items");

			for(int i = 0; i < _maxCountItems; ++i){
				GameObject item = GOManager.GetChildByName(_items, "Item" + i);
				// Stacks rows downwards: row i sits at y = -i * height, for example 0, -90, -180
				// when the height is 90.
				GOManager.SetY(item, -i*_itemHeight);
				_itemList.Add(item);
			}
		}

		protected override void DestructChilds (){
			base.DestructChilds ();
			_itemList.Clear();
			_itemList = null;
			_items = null;
		}

		protected override void SetContent ()
		{
			base.SetContent ();
			SetTitle(Lang.Transl("Items"));
			SetOkButtons(Lang.Transl("Close"), ClickOk);
			_number = (int)_data.Info["number"];
			InitScroll();
		}

		protected override void UnSetContent (){
			base.UnSetContent ();
			DestructScroll();
		}
		#endregion

		#region Scroll

		private void InitScroll(){
			List<BaseScrollItem> scrollItems = new List<BaseScrollItem>();
			for (int i = 0; i < _maxCountItems; ++i)
			{
				SelectCombatItemBox box = new SelectCombatItemBox(_itemList[i]);
				box.SetSize(900, _itemHeight);
				box.SetListener(OnItemClick);
				scrollItems.Add(box);
			}

			_scroller = new Scroller(scrollItems, new List<object>());
			_scroller.Init(GOManager.GetChildByName(_items, "ScrollMask"), Scroller.Type.Vertical);
			_scroller.SetItemsScrolled(null);
			// The visible height is one row less than the pool, for example (5 - 1) * 90 = 360 for
			// a height of 90.
			_scroller.SetSize(new Vector2(100f, (_maxCountItems - 1) * _itemHeight));

			List<ItemData> combatItems = ItemController.GetCombatItems(_number);

			ItemData addItemData = new ItemData();
			// int.MinValue marks the shop entry; both SelectCombatItemBox and OnItemClick check
			// for it, and inserting it at index 0 places it first.
			addItemData.Id = int.MinValue;
			combatItems.Insert(0, addItemData);
			List<object> arr = combatItems.Cast<object>().ToList();
			_scroller.UpdateData(arr);
		}

		private void DestructScroll(){
			if(_scroller == null) return;
			_scroller.Destruct();
			_scroller = null;
		}

		#endregion

		private void ClickOk(object obj){
			HideMessage(null);
		}

		private void OnItemClick(ItemData item){
			// Ignores clicks that arrive while the message is already hiding.
			if(IsHide()) return;
			if(item.Id == int.MinValue){
				HideMessage(null);
				// The shop screen is queued to open once the message has closed.
				AddOnCloseAction(()=> {
					Gui.ShowScreen(Gui.ScreenType.ItemShop, 2);
				});
				return;
			}

			// A real item is handed to ItemController for this slot before the message hides.
			ItemController.SelectCombatItem(_number, item);
			HideMessage(null);
		}
		
	}
}
