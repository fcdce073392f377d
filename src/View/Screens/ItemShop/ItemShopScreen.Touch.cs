/*
 * Shows a shop as a horizontal scroller of six fixed item slots, with up to five category buttons
 * filled from the shop data found by the id passed to Show. InitChilds caches the slot and button
 * objects once. OnShow builds a fresh Scroller and button list, and OnHide destroys both, so
 * OnShow must run before OnHide. Picking a category stores its id in _currentType, and UpdateInfo
 * then loads that category's items into the scroller and updates which button is marked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Controller.Shop;
using App.Core.DisplayManager;
using App.Core.GameObjectManager;
using App.Core.ScrollManager;
using App.Localization;
using UnityEngine;

namespace App.View.Screens.ItemShop
{
	public class ItemShopScreen : ScreenComponent
	{
		private List<GameObject> _itemList;
		private GameObject _content = null;
		private GameObject _typesPanel = null;
		private const int MAX_COUNT_TYPES_BUTTON = 5;
		private const int MAX_COUNT_ITEMS = 6;
		private GameObject _scrollMask;
		private int _delta;
		private int _countItems;
		private int _itemWidth;
		/// <summary>
		/// Unscaled slot width. InitChilds scales it through DisplayController.Mult into
		/// _itemWidth, which sets both slot spacing and scroll item size.
		/// </summary>
		private int _baseitemWidth = 320;
		private List<GameObject> _typesButtonContainers = null;
		private List<ScreenTypeButton> _typesButton = null;
		private int _currentType = 0;
		private Scroller _scroller = null;
		private ShopData _shopData;

		public ItemShopScreen() : base(String.Empty, 580)
		{
		}
	
		public override void PreInit()
		{	
			SetBundlPrefab("gui", "ItemShop");
		}
		
		protected override void InitChilds()
		{
			_itemWidth = DisplayController.Mult(_baseitemWidth);
			_content = GOManager.GetChildByName(_clip, "Content");
			_typesPanel = GOManager.GetChildByName(_clip, "TypesPanel");
			_typesButtonContainers = new List<GameObject>();
			for(int i = 0; i < MAX_COUNT_TYPES_BUTTON; i++)
			{
				_typesButtonContainers.Add(GOManager.GetChildByName(_typesPanel, "TypeButton" + i));
			}
			// Every type button starts hidden, and OnShow turns on only as many as the shop has
			// categories.
			_typesButtonContainers.ForEach(delegate(GameObject e) { GOManager.SetActive(e, false); });
			_itemList = new List<GameObject>();
			GameObject itemsParent = GOManager.GetChildByName(_content, "Items");
			_scrollMask = GOManager.GetChildByName(itemsParent, "ScrollMask");
			for(int i = 0; i < MAX_COUNT_ITEMS; i++)
			{
				_itemList.Add(GOManager.GetChildByName(itemsParent, "Item" + i));
			}
			AlignToStartPosition();
		}
		
		/// <summary>
		/// Lays the slots out left to right, one slot width apart, keeping their y and z. With a
		/// width of 320 the six slots sit at x = 0, 320, 640, 960, 1280 and 1600.
		/// </summary>
		private void AlignToStartPosition()
		{
			int i = 0;
			foreach(GameObject item1 in _itemList)
			{
				item1.transform.localPosition = new Vector3(_itemWidth * i, item1.transform.localPosition.y, 	item1.transform.localPosition.z);
				i++;
			}
		}
	
		protected override void DestructChilds()
		{
			_itemList.Clear();
			_itemList = null;
			_content = null;
			_typesPanel = null;
			_typesButtonContainers = null;
			_scrollMask = null;
		}

		public override void Show(object data)
		{
			_data = data;
			// Data that is not an int leaves the id at -1 for the shop lookup.
			int id = -1;
			if(_data is int)
			{
				id = (int)_data;
			}
			_shopData = Controller.Shop.ShopController.GetShop(id);
			Show();
		}
		
		protected override void OnShow()
		{
			base.OnShow();
			Gui.BackgroundScrn.Show();
			Gui.BackgroundScrn.SetTitle(Lang.Transl("Shop"));
			Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, true);
			Gui.BackgroundScrn.SetVisibleTopPanel(true, true);
			AlignToStartPosition();
			List<BaseScrollItem> list = new List<BaseScrollItem>();
			for(int i = 0; i < MAX_COUNT_ITEMS; i++)
			{
				ItemShopBox scrollItem = new ItemShopBox(_itemList[i]);
				scrollItem.SetSize(_itemWidth, 300, 0);
				list.Add(scrollItem);
			}
			int scrollMargin = DisplayController.Mult(10f);
			_scroller = new Scroller(list, new List<object>());
			_scroller.Init(_scrollMask, Scroller.Type.Horizontal);
			_scroller.SetItemsScrolled(null);
			_scroller.SetSize(new Vector2(DisplayController.Width - scrollMargin, DisplayController.Height));
			_typesButton = new List<ScreenTypeButton>();
			if(_shopData != null)
			{
				Gui.BackgroundScrn.SetTitle(_shopData.Title);
				_currentType = _shopData.Categories.Count > 0 ? _shopData.Categories[0].Id : 0;
				List<ShopCategoryData> categories = new List<ShopCategoryData>();
				// Categories are copied in reverse, so button 0 gets the last category. With
				// categories A, B and C, buttons 0 to 2 show C, B and A.
				for(int i = _shopData.Categories.Count - 1; i >= 0; i--)
				{
					categories.Add(_shopData.Categories[i]);
				}
				// The last entry of the reversed list is the shop's first category, so the first
				// category is selected at opening. With no categories the type stays 0.
				_currentType = categories.Count > 0 ? categories[categories.Count - 1].Id : 0;
				// Buttons past the category count are hidden. Categories beyond the five
				// containers get no button.
				for(int i = 0; i < _typesButtonContainers.Count; i++)
				{
					if(i < categories.Count)
					{
						GameObject typeObject = _typesButtonContainers[i];
						GOManager.SetActive(typeObject, true);
						_typesButton.Add(new ScreenTypeButton(typeObject, categories[i].Id, SelectType, categories[i].Title));
					}
					else
					{
						GOManager.SetActive(_typesButtonContainers[i], false);
					}
				}
				UpdateInfo();
			}
		}

		protected override void OnHide()
		{
			base.OnHide();
			Gui.BackgroundScrn.Hide();
			_scroller.Destruct();
			_scroller = null;
			_typesButton.ForEach(delegate(ScreenTypeButton e) { e.Destruct(); });
			_typesButton.Clear();
			_typesButton = null;
		}
		
		private void UpdateTypeButtons()
		{
			foreach (var item in _typesButton)
			{
				int getData = (int)item.GetData();
				// The button whose id equals the current type is deactivated and every other
				// button is activated, which marks the selection.
				item.SetActive(!(getData == _currentType));
			}
		}
		
		private void SelectType(object type)
		{
			// Any payload that is not an int is ignored, so the current type and list stay
			// unchanged.
			if(!(type is int))
			{
				return;
			}
			_currentType = (int)type;
			UpdateInfo();
		}
		
		protected override void UpdateInfo()
		{
			ShopCategoryData selectCategory = null;
			// Scans all categories for the current id and keeps the last match. If none matches,
			// the scroller and buttons are left as they were.
			foreach(ShopCategoryData categoryData in _shopData.Categories)
			{
				if(categoryData.Id == _currentType)
				{
					selectCategory = categoryData;
				}
			}
			if(selectCategory != null)
			{
				List<object> list = Controller.Shop.ShopController.GetShopItems(selectCategory).Cast<object>().ToList();
				_scroller.UpdateData(list);
				UpdateTypeButtons();
			}
		}
	}
}
