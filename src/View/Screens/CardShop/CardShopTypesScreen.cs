/*
 * Shop landing screen that lists card packs in a horizontal scroller. It builds seven slots the
 * same way the category screen does but wraps them in CharBoxTypes, whose click opens the category
 * screen for the chosen pack. Each show reloads the pack list from CharactersController, and each
 * hide clears the scroller and the image loader.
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
	public class CardShopTypesScreen : ScreenComponent
	{
		private const int MAX_COUNT_ITEMS = 7;

		private GameObject _content;

		private GameObject _items;

		private List<GameObject> _itemList;

		private Scroller _scroller;

		private int _itemWidth;

		public CardShopTypesScreen() : base(string.Empty, 580)
		{
		}

		public override void PreInit()
		{
			SetBundlPrefab("gui", "CardShopTypes");
		}

		protected override void InitChilds()
		{
			_content = GOManager.GetChildByName(_clip, "Content");
			_itemList = new List<GameObject>();
			_items = GOManager.GetChildByName(_clip, "Items");

			for (int i = 0; i < MAX_COUNT_ITEMS; i++)
			{
				_itemList.Add(GOManager.GetChildByName(_items, "Item" + i));
			}

			// Slot width is the rounded-up x distance between the first two slots, and the slots
			// are then laid out at multiples of it.
			_itemWidth = Mathf.CeilToInt(_itemList[1].transform.position.x - _itemList[0].transform.position.x);
			AlignToStartPosition();
			List<BaseScrollItem> list = new List<BaseScrollItem>();

			for (int j = 0; j < MAX_COUNT_ITEMS; j++)
			{
				list.Add(new CharBoxTypes(_itemList[j]));
			}

			var scrollTrackerSize = Core.DisplayManager.DisplayController.Mult(20f);

			foreach (var obj in list)
			{
				obj.SetSize(_itemWidth, 300, 0);
			}

			_scroller = new Scroller(list, new List<object>());
			_scroller.Init(GOManager.GetChildByName(_items, "ScrollMask"), Scroller.Type.Horizontal);
			_scroller.SetItemsScrolled(null);
			// The scroll area is the full display height and the display width minus the scaled
			// 20-unit strip.
			_scroller.SetSize(new Vector2((float)(Core.DisplayManager.DisplayController.Width - scrollTrackerSize), (float)Core.DisplayManager.DisplayController.Height));
		}

		private void AlignToStartPosition()
		{
			int num = 0;
			foreach (GameObject current in _itemList)
			{
				current.transform.localPosition = new Vector3((float)(_itemWidth * num), current.transform.localPosition.y, current.transform.localPosition.z);
				num++;
			}
		}

		protected override void DestructChilds()
		{
			_content = null;
			_items = null;
			_itemList.Clear();
			_itemList = null;
			_scroller.Destruct();
			_scroller = null;
		}

		protected override void UpdateInfo()
		{
			ImageLoader.CleanInTurn();
			ImageLoader.CleanCashe();
			// The pack list is converted to plain objects because the scroller takes untyped data.
			List<CharacterData> cardsPack = CharactersController.GetCardsPack();
			List<object> data = cardsPack.Cast<object>().ToList<object>();
			_scroller.UpdateData(data);
		}

		/// <summary>
		/// Empty override: nothing runs when the show completes.
		/// </summary>
		public override void OnCompleteShow()
		{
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
			// Clears the slots and the image cache so a later show starts fresh.
			_scroller.UpdateData(new List<object>());
			ImageLoader.CleanInTurn();
			ImageLoader.CleanCashe();
		}
	}
}
