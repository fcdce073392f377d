/*
 * Horizontal-scrolling shop screen showing the cards of one shop category. InitChilds takes seven
 * fixed item slots from the prefab, spaces them evenly, wraps each in a CharBox and hands them to
 * a Scroller that fills them with data. UpdateInfo reads the category from the screen data and
 * passes the matching cards to the scroller. Showing the screen reloads the list; hiding it
 * empties the list and clears the image loader's queue and cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Controller.Characters;
using App.Core;
using DisplayManager = App.Core.DisplayManager;
using App.Core.EventManager;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Core.ScrollManager;
using App.Localization;
using UnityEngine;

namespace App.View.Screens.CardShop
{
	public class CardShopScreen : ScreenComponent
	{
		private const int MAX_COUNT_ITEMS = 7;

		private GameObject _content;

		private GameObject _items;

		private GameObject _typesPanel;

		private List<GameObject> _itemList;

		private Scroller _scroller;

		private int _itemWidth;

		public CardShopScreen() : base(string.Empty, 580)
		{
		}

		public override void PreInit()
		{
			SetBundlPrefab("gui", "CardShop");
		}

		protected override void InitChilds()
		{
			_content = GOManager.GetChildByName(_clip, "Content");
			_typesPanel = GOManager.GetChildByName(_clip, "TypesPanel");
			GOManager.SetActive(_typesPanel, false);
			_itemList = new List<GameObject>();
			_items = GOManager.GetChildByName(_clip, "Items");
			for (int i = 0; i < MAX_COUNT_ITEMS; i++)
			{
				_itemList.Add(GOManager.GetChildByName(_items, "Item" + i));
			}
			// Slot width is the world-space x distance between the first two slots, rounded up, so
			// the prefab needs at least two slots.
			_itemWidth = Mathf.CeilToInt(_itemList[1].transform.position.x - _itemList[0].transform.position.x);
			AlignToStartPosition();
			List<BaseScrollItem> list = new List<BaseScrollItem>();
			for (int j = 0; j < MAX_COUNT_ITEMS; j++)
			{
				list.Add(new CharBox(_itemList[j]));
			}

			// The scroll area is the full display height, and the display width minus a 20-unit
			// strip scaled by the display multiplier.
			var scrollTrackerSize = Core.DisplayManager.DisplayController.Mult(20f);
			var scrollSize = new Vector2((float)(Core.DisplayManager.DisplayController.Width - scrollTrackerSize), (float)Core.DisplayManager.DisplayController.Height);

			foreach (var obj in list)
			{
				obj.SetSize(_itemWidth, 300, 0);
			}

			// The scroller starts with no data; UpdateInfo supplies the data when the screen
			// shows.
			_scroller = new Scroller(list, new List<object>());
			_scroller.Init(GOManager.GetChildByName(_items, "ScrollMask"), Scroller.Type.Horizontal);
			_scroller.SetItemsScrolled(null);
			_scroller.SetSize(scrollSize);
		}

		private void AlignToStartPosition()
		{
			int num = 0;
			foreach (GameObject current in _itemList)
			{
				// Places slot n at x = n * width. For example, a width of 200 puts slot 3 at 600.
				current.transform.localPosition = new Vector3((float)(_itemWidth * num), current.transform.localPosition.y, current.transform.localPosition.z);
				num++;
			}
		}

		protected override void DestructChilds()
		{
			_content = null;
			_items = null;
			_typesPanel = null;
			_itemList.Clear();
			_itemList = null;
			_scroller.Destruct();
			_scroller = null;
		}

		protected override void UpdateInfo()
		{
			// Pending and cached images are dropped before a new list is loaded.
			ImageLoader.CleanInTurn();
			ImageLoader.CleanCashe();
			// Screen data that is not an int leaves the category at -1.
			int type = -1;
			if (_data is int)
			{
				type = (int)_data;
			}
			List<object> data = CharactersController.GetCardInShop(type).Cast<object>().ToList<object>();
			_scroller.UpdateData(data);
		}

		protected override void OnShow()
		{
			base.OnShow();
			Gui.BackgroundScrn.Show();
			Gui.BackgroundScrn.SetTitle(Lang.Transl("Card shop"));
			Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, true);
			Gui.BackgroundScrn.SetVisibleTopPanel(true, true);
			UpdateInfo();
		}

		protected override void OnHide()
		{
			base.OnHide();
			Gui.BackgroundScrn.Hide();
			// Passing an empty list releases the displayed cards while the screen is hidden.
			_scroller.UpdateData(new List<object>());
			ImageLoader.CleanInTurn();
			ImageLoader.CleanCashe();
		}
	}
}
