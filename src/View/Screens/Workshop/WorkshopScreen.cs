/*
 * A screen that lists the team's characters in a horizontal scroller and switches to an upgrade
 * panel for one chosen character. InitChilds lays out four item slots once. Each OnShow loads the
 * background, builds a fresh scroller over those slots and registers a server-characters listener,
 * and OnHide removes all three. When the screen's data is a CharacterData, the panel opens
 * directly in single-character mode.
 */
namespace App.View.Screens.Workshop
{
	using App.Controller.Characters;
	using App.Controller.Shop;
	using App.Core;
	using App.Core.DisplayManager;
	using App.Core.EventManager;
	using App.Core.GameObjectManager;
	using App.Core.InputManager;
	using App.Core.ScrollManager;
	using App.Localization;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public class WorkshopScreen : ScreenComponent
	{
		private GameObject _content;
		private GameObject _itemBox;
		private Scroller _scroller;
		private List<GameObject> _itemList;
		private List<CharBox> _scrollItems;
		private int _delta;
		private bool _singleChar;
		private CharacterData _selectCharacter;
		
		private UpgradeCharPanel _upgradeCharPanel;
		/// <summary>
		/// Base slot width, replaced in InitChilds by the scaled value from DisplayController.Mult.
		/// </summary>
		private int _cartWidth = 220;

		GameObject _bg;
 		GameObject _verticalLine;
		
		/// <summary>
		/// Visible slots. InitScroll builds _countItems + 1 scroll items, so _itemList needs at
		/// least that many entries (four with the default of 3).
		/// </summary>
		private int _countItems = 3;
		
		public WorkshopScreen()
			:base(string.Empty, 580)
		{}
		
		public override void PreInit()
		{
			SetBundlPrefab("gui", "Workshop");
		}

		public override void Init(int zIndex = 0)
		{
			base.Init();
		}

		protected  override void  InitChilds ()
		{
			_cartWidth = DisplayController.Mult(220);

			_content = GOManager.GetChildByName(_clip, "Content");
			_bg = GOManager.GetChildByName(_content, "Bg");

			_upgradeCharPanel = new UpgradeCharPanel(GOManager.GetChildByName(_content, "CharacterPanel"));


			_itemList = new List<GameObject>();
			_itemBox = GOManager.GetChildByName(_content, "Items");
			for(int i = 0; i < 4; i++)
			{
				GameObject item = GOManager.GetChildByName(_itemBox, "Item" + i);
				// Slots sit side by side. With a scaled width of 220, Item0 to Item3 land at x 0,
				// 220, 440 and 660.
				GOManager.SetX(item, i * _cartWidth);
				_itemList.Add(item);
			}

			int j = 0;
			foreach (var item in _itemList)
			{
				GOManager.SetActive(item, j < _countItems);
				j++;
			}

			var labelText = new TKText(GOManager.GetChildByName(_itemBox, "LabelText"));
			labelText.SetText(Lang.Transl("Choose robot to upgrade"));
			labelText.Destruct();

			SetCompleteLoadContent(false);
		
		}

		void LoadBackground()
		{
			// This guards against a second load, because OnShow calls it on every show.
			if (IsCompleteLoadContent()) return;

			var bg = GOManager.Instantiate(GOManager.Load (GOManager.GetPrefabPath() + "Gui/WorkshopBg"));
			
			GOManager.SetActive(bg, true);
			// The instance becomes a child of the "Bg" holder, which UnLoadBackground later
			// empties.
			GOManager.SetParent(_bg, bg);

			_verticalLine = GOManager.GetChildByName(bg, "VerticalLine");

			SetCompleteLoadContent(true);
		}

		void UnLoadBackground()
		{
			if (!IsCompleteLoadContent()) return;

			GOManager.DestroyAllGhilds(_bg);

			_verticalLine = null;
	
			// Called after destroying the instance, this releases assets that nothing references
			// any more.
			Resources.UnloadUnusedAssets();

			SetCompleteLoadContent(false);
		}

		protected override void DestructChilds()
		{
			
			_content = null;
			_itemBox = null;
			_itemList.Clear();
			_itemList = null;
			_upgradeCharPanel.Destruct();
			_upgradeCharPanel = null;

			_bg = null;
 			_verticalLine = null;

			SetCompleteLoadContent(false);

		
		}
		protected override  void OnShow()
		{
			base.OnShow();
			Gui.BackgroundScrn.Show();
			Gui.BackgroundScrn.SetTitle(Lang.Transl("Workshop"));
			Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, true);
			Gui.BackgroundScrn.SetVisibleTopPanel(true, true);
			Gui.BackgroundScrn.SetBackAction(BackListener);

			if (_data is CharacterData)
			{
				_selectCharacter = _data as CharacterData;
			}

			// OnHide resets _selectCharacter to null, so single mode is true only when this show
			// received a CharacterData.
			_singleChar = _selectCharacter != null;
			LoadBackground();
			
			InitScroll();

			UpdateView();

			AppEvents.AddListener(AppEventType.ServerCharacters, UpdateCharactersData);
		}

		void UpdateCharactersData()
		{
			if (_scrollItems != null)
			{
				foreach (var item in _scrollItems)
				{
					var data = item.GetData();
					if (data != null)
					{
						// Each card is refreshed with the controller's current object for the same
						// Id, replacing the stored reference.
						data = CharactersController.GetCharById(data.Id);
						item.UpdateInfo(data);
					}
				}
			}
		}

		protected override void OnHide()
		{
			base.OnHide();
			Gui.BackgroundScrn.Hide();
			DestructScroll();
			_selectCharacter = null;
			UnLoadBackground();

			AppEvents.RemoveListener(AppEventType.ServerCharacters, UpdateCharactersData);
		}

		void InitScroll()
		{
			_scrollItems = new List<CharBox>();
			var items = new List<BaseScrollItem>();
			for(int i = 0; i  < _countItems + 1; i++)
			{
				var item = new CharBox(_itemList[i]);
				item.SetSize(_cartWidth, 300, _delta);
				items.Add(item);

				_scrollItems.Add(item);
			}
			
			var chars = CharactersController.GetCardInTeam();
			
			var data = chars.Cast<object>().ToList();
			
			// The scroller size is the distance between the "TopPointer" and "BottomPointer"
			// markers, not the slot count times the width.
			var start = GOManager.Distance(GOManager.GetChildByName(_itemBox, "TopPointer"), GOManager.GetChildByName(_itemBox, "BottomPointer"));
			
			_scroller = new Scroller(items, data);
			_scroller.Init(GOManager.GetChildByName(_itemBox, "ScrollMask"), Scroller.Type.Horizontal);
			_scroller.SetItemsScrolled(null);
			_scroller.SetSize(start);
		}
		
		void DestructScroll()
		{
			if (_scroller == null)
			{
				return;
			}
			_scroller.Destruct();
			_scroller = null;
			
			_scrollItems.Clear();
			_scrollItems = null;

		}

		public void BackListener(object data)
		{
			// Back unwinds one level at a time: it closes the shop if open, otherwise returns from
			// a chosen character to the list, otherwise clears the back action and leaves the
			// screen. In single mode the middle step is skipped.
			if (_upgradeCharPanel.IsShop())
			{
				_upgradeCharPanel.HideShop();
			}
			else if (_selectCharacter != null && !_singleChar)
			{
				SelectCharacter(null);
			}
			else
			{
				Action<object> action = null;
				Gui.BackgroundScrn.SetBackAction(action);
				Gui.BackScreen();	
			}
		}

		public void SelectCharacter(CharacterData character)
		{
			_selectCharacter = character;
			UpdateView();
		}
		
		void UpdateView()
		{
			if (_selectCharacter != null)
			{ 
				_upgradeCharPanel.Show(_selectCharacter);
				GOManager.SetActive(_itemBox, false);
				GOManager.SetActive(_verticalLine, true);
			}
			else
			{
				_upgradeCharPanel.Hide();
				GOManager.SetActive(_itemBox, true);
				GOManager.SetActive(_verticalLine, false);
			}
		}
	}
}
