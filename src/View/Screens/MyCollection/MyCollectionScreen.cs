/*
 * Shows the team's characters in a horizontal scroller of seven reused CharBox slots. InitChilds
 * measures slot spacing from the prefab, lines the slots up and builds the scroller once. OnShow
 * sets up the shared background and four type buttons, then UpdateInfo clears the image loader and
 * feeds the team list from CharactersController into the scroller. OnHide empties the scroller,
 * clears images again and destroys the type buttons, so OnShow must run before OnHide.
 */
using System.Linq;
using System.Collections.Generic;

using App.Core;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Core.ScrollManager;
using App.Core.DisplayManager;

using App.Controller;
using App.Controller.Characters;
using App.Localization;


using UnityEngine;

namespace App.View.Screens.MyCollection
{
	public class MyCollectionScreen : ScreenComponent
	{
		private const int MAX_COUNT_ITEMS = 7;
		
		GameObject _content;
		GameObject _typesPanel;
		
		List<ScreenTypeButton> _typesButton;
		List<GameObject> _itemList;
		
		Scroller _scroller;
		
		int _itemWidth;
		
		public MyCollectionScreen() : base(string.Empty, 580)
		{
		}
		
		public override void PreInit()
		{
			SetBundlPrefab("gui", "MyCollection");
		}
		
		protected override void InitChilds()
		{	
			_content     = GOManager.GetChildByName(_clip, "Content");
			_typesPanel = GOManager.GetChildByName(_clip, "TypesPanel");
			_itemList = new List<GameObject>();
			
			GameObject itemsList = GOManager.GetChildByName(_clip, "Items");
			for (int j = 0; j < MAX_COUNT_ITEMS; j++)
			{
				_itemList.Add(GOManager.GetChildByName(itemsList, "Item" + j));
			}
			// Slot width is the x distance between the first two slots, rounded up; for example,
			// Item0 at 0 and Item1 at 250.4 give 251. It must be set before AlignToStartPosition,
			// which reads it.
			_itemWidth = Mathf.CeilToInt(_itemList[1].transform.localPosition.x - _itemList[0].transform.localPosition.x);
			this.AlignToStartPosition();
			List<BaseScrollItem> items = new List<BaseScrollItem>();
			
			for (int i = 0; i < MAX_COUNT_ITEMS; i++)
			{
				CharBox item = new CharBox(_itemList[i]);
				item.SetSize(_itemWidth, 300, 0);
				items.Add(item);
			}
			
			// The scroller gets the display width less a margin scaled by DisplayController.Mult,
			// and the full display height.
			int deltaSmall = DisplayController.Mult(20);
			_scroller = new Scroller(items, new List<object>());
			_scroller.Init(GOManager.GetChildByName(itemsList, "ScrollMask"), Scroller.Type.Horizontal);
			_scroller.SetItemsScrolled(null);
			_scroller.SetSize(new Vector2(DisplayController.Width - deltaSmall, DisplayController.Height));
		}
		
		private void AlignToStartPosition()
		{
			int counter = 0;
			foreach(GameObject item in _itemList){
				// Slot i moves to x = width × i and keeps its y and z, so with a width of 251 the
				// slots sit at 0, 251, 502 and so on.
				item.transform.localPosition = new Vector3(_itemWidth * counter, item.transform.localPosition.y, item.transform.localPosition.z); 
				counter ++;
			}
		}
		
		protected override void DestructChilds()
		{	
			_content     = null;
			_typesPanel = null;
			_itemList.Clear();
			_itemList = null;
			_scroller.Destruct();
			_scroller = null;
		}
		
		protected override void UpdateInfo()
		{
			ImageLoader.CleanInTurn();
			ImageLoader.CleanCashe();
			List<CharacterData> resources = CharactersController.GetCardInTeam();
			
			// The team list is cast to object because the scroller takes untyped data, which each
			// CharBox casts back to CharacterData.
			List<object> scrolls = resources.Cast<object>().ToList();
			_scroller.UpdateData(scrolls);
			UpdateTypeButtons();
		}
		
		protected override void OnShow()
		{
			base.OnShow();
			
			Gui.BackgroundScrn.Show();
			Gui.BackgroundScrn.SetTitle(Lang.Transl("Team"));
			
			Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, true);
			Gui.BackgroundScrn.SetVisibleTopPanel(true, true);
			this._typesButton = new List<ScreenTypeButton>();
			this._typesButton.Add(new ScreenTypeButton(GOManager.GetChildByName(_typesPanel, "TypeButton0"), null, SelectType, Lang.Transl("none")));
			this._typesButton.Add(new ScreenTypeButton(GOManager.GetChildByName(_typesPanel, "TypeButton1"), null, SelectType, Lang.Transl("none")));
			this._typesButton.Add(new ScreenTypeButton(GOManager.GetChildByName(_typesPanel, "TypeButton2"), null, SelectType, Lang.Transl("none")));
			this._typesButton.Add(new ScreenTypeButton(GOManager.GetChildByName(_typesPanel, "TypeButton3"), null, SelectType, Lang.Transl("none")));
			
			UpdateInfo();
		}
		
		/// <summary>
		/// The selected type is ignored, and any button tap reloads the full team list.
		/// </summary>
		private void SelectType(object type)
		{
			UpdateInfo();
		}
		
		private void UpdateTypeButtons()
		{
		}
		
		protected override void OnHide()
		{
			base.OnHide();
			Gui.BackgroundScrn.Hide();
			_scroller.UpdateData(new List<object>());
			ImageLoader.CleanInTurn();
			ImageLoader.CleanCashe();
			
			_typesButton.ForEach(e=>e.Destruct());
			_typesButton.Clear();
			_typesButton = null;
		}
	}
}
