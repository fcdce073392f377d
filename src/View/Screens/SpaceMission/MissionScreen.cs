/*
 * Lists missions in a horizontal scroller of six MissionBox slots. OnShow reads the screen data,
 * which may be a boss list, a PointData with its mission list, or anything else, which gives an
 * empty list. It then builds a fresh scroller and loads it through UpdateInfo. OnHide destroys
 * that scroller and clears the image cache, while slot positions are set only once in InitChilds.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using App.Core;
using App.Core.GameObjectManager;
using App.Core.ScrollManager;
using App.Core.ImageManager;
using App.Core.DisplayManager;


using App.Controller;
using App.Localization;
using App.Controller.Characters;
using App.Controller.Locations;
using App.Controller.Quests;

namespace App.View.Screens.SpaceMission
{
	public class MissionScreen : ScreenComponent
	{
		List<GameObject> _itemList          = null;
		
		GameObject _itemsContainer = null;
		
		private int _cartWidth = 320;
		private int _countItems = 3;
		private int _delta = 20;
		
		private PointData _pointData = null;
		private Scroller _scroller = null;
		
		int _pointId = 0;
		
		bool _singleChar = false;
		
		List<BaseScrollItem> _scrollItems = new List<BaseScrollItem>();
		List<MissionData> _dataList;
		
		public MissionScreen() : base(string.Empty, 540){}
		
		public override void PreInit()
		{
			SetBundlPrefab("gui", "SpaceMissionWindow");
		}
		
		protected override void InitChilds()
		{	
			_itemList          = new List<GameObject>();
			_itemsContainer    = GOManager.GetChildByName(_clip, "Items");
			for (int i = 0; i < 6; i++)
			{
				_itemList.Add(GOManager.GetChildByName(_itemsContainer, "Item" + i));
			}
			
			// The spacing is measured from world positions before the slots are moved, and it
			// replaces the default of 320.
			_cartWidth = (int)Mathf.Ceil(_itemList[1].transform.position.x - _itemList[0].transform.position.x);
			int counter = 0;
			foreach(GameObject item in _itemList){
				// Slot i goes to x = (width + gap) × i + 165 in local space, so with a width of
				// 320 and a gap of 20 the slots sit at 165, 505, 845 and so on.
				item.transform.localPosition = new Vector3((_cartWidth + _delta) * counter + 165, item.transform.localPosition.y, item.transform.localPosition.z); 
				counter ++;
			}
		}
		
		protected override void OnShow()
		{
			base.OnShow();
			Gui.BackgroundScrn.Show();
			
			Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, true);
			Gui.BackgroundScrn.SetVisibleTopPanel(true, true);
			
			Gui.BackgroundScrn.SetTitle(Lang.Transl("Missions"));
			
			// A plain mission list is titled Bosses, which replaces the Missions title just set;
			// PointData keeps the Missions title.
			if (_data is List<MissionData>)
			{
				_dataList = (List<MissionData>)_data;
				Gui.BackgroundScrn.SetTitle(Lang.Transl("Bosses"));
			}
			else if (_data is PointData)
			{
				this._pointData = (PointData)_data;
				
				this._dataList = this._pointData.MissionList;
			}
			else
			{
				this._dataList = new List<MissionData>();
			}
			
			// The scroller must exist before UpdateInfo, which pushes the mission list into it.
			InitScroll();
			
			UpdateInfo();
		}
		
		protected override void UpdateInfo()
		{
			List<object> scrolls = _dataList.Cast<object>().ToList();
			_scroller.UpdateData(scrolls);
		}
		
		protected override void OnHide()
		{
			Gui.BackgroundScrn.Hide();
			_pointData = null;
			_dataList = null;
			DestructScroll();
			ImageLoader.CleanCashe();
		}
		
		private void InitScroll()
		{
			// New MissionBox wrappers are made on every show for the same six slot objects. Each
			// one is sized to the measured width, with the gap as spacing.
			_scrollItems = new List<BaseScrollItem>();
			foreach (GameObject go in _itemList)
			{
				MissionBox item = new MissionBox(go);
				item.SetSize(_cartWidth, 300, _delta);
				_scrollItems.Add(item);
			}
			_scroller = new Scroller(_scrollItems, new List<object>());
			_scroller.Init(GOManager.GetChildByName(_itemsContainer, "ScrollMask"), Scroller.Type.Horizontal);
			_scroller.SetItemsScrolled(null);
			_scroller.SetSize(new Vector2(DisplayController.Width - 20, DisplayController.Height));
		}
		
		private void DestructScroll()
		{
			// Returns at once when no scroller exists, for example on a hide with no show before
			// it.
			if (_scroller == null) return;
			_scroller.Destruct();
			_scroller = null;
			_scrollItems.Clear();
			_scrollItems = null;
		}
		
		protected override void DestructChilds()
		{
			_itemList.Clear();
			_itemsContainer    = null;
		}
	}
}
