/*
 * Lists research tiles in a horizontal content scroller. OnInit builds a Research for each
 * existing child from Item0 to Item299, using the index as its number. Each OnShow creates the
 * scroller, activates tile gestures and hands the scroller's touch handlers to every tile, and
 * OnHide reverses this. The scroll percent is kept in a static field, so a later show returns to
 * the last position, and SetData can jump to one research and highlight it.
 */
using UnityEngine;
using App.Core.GameObjectManager;
using System.Collections.Generic;
using App.Controller.Laboratory;
using App.Core.DisplayManager;
using App.Core.EventManager;
using App.Core.ScrollManager;

namespace App.View.Screens.Laboratory
{
	public class ResearchPanel : ScreenPanel
	{
		private GameObject _items;
		private GameObject _itemContainer;
		private GameObject _scrollMask;
		private Dictionary<int, GameObject> _itemObjectList;
		private List<Research> _itemList;
		private int _maxCountItems = 300;
		private static float _percent = 0;

		private Vector3 _sizeContent = new Vector3();
		private Vector2 _sizeScroll = new Vector2();
		private ContentScroller _scroller;

		public ResearchPanel()
		{
		}

		protected override void OnShow()
		{
			base.OnShow();
			AppEvents.AddListener(AppEventType.UpdateResearch, UpdateView);
			InitScroll();
		}
		
		protected override void OnHide()
		{
			base.OnHide();
			AppEvents.RemoveListener(AppEventType.UpdateResearch, UpdateView);
			DestructScroll();
		}
		
		protected override void OnInit()
		{
			base.OnInit();
			_items = GOManager.GetChildByName(_clip, "Items");
			_itemContainer = GOManager.GetChildByName(_items, "ItemsContainer");
			_scrollMask = GOManager.GetChildByName(_items, "ScrollMask");
			_itemObjectList = new Dictionary<int, GameObject>();
			for(int i = 0; i < _maxCountItems; i++)
			{
				GameObject itemObject = GOManager.GetChildByName(_itemContainer, "Item" + i);
				// Missing Item children are skipped, so numbering can have gaps and the dictionary
				// holds only existing slots.
				if(itemObject != null)
				{
					_itemObjectList[i] = itemObject;
				}
			}
			_itemList = new List<Research>();
			foreach (var item in _itemObjectList)
			{
				Research research = new Research(item.Value, item.Key);
				_itemList.Add(research);
			}
		}
		
		protected override void OnDestruct()
		{
			base.OnDestruct();
			Hide();
			_items = null;
			_itemContainer = null;
			_scrollMask = null;
			_itemObjectList.Clear();
			_itemObjectList = null;
			_itemList.ForEach(delegate(Research e) { e.Destruct(); });
			_itemList = null;
		}
		
		public override void UpdateView()
		{
			if(_itemList == null)
			{
				return;
			}
			_itemList.ForEach(delegate(Research e) { e.UpdateInfo(); });
		}

		private void InitScroll()
		{
			_sizeContent = (Vector3)GOManager.GetSize(_itemContainer, false);
			// The visible scroll area is fixed at 620 by 400 units.
			_sizeScroll = new Vector2(620, 400);
			_scroller = new ContentScroller(ContentScroller.TypeScroll.Horizontal, _sizeScroll);
			_scroller.Init(_itemContainer, _scrollMask, null);
			_itemList.ForEach(delegate(Research e) { e.SetActive(true); });
			_itemList.ForEach(delegate(Research e) { e.SetOver(false); });
			_itemList.ForEach(delegate(Research e) { e.SetListeners(_scroller.GetOnStart(), _scroller.GetOnFinish(), _scroller.GetOnMove()); });
			// The saved percent is applied before the listener is attached, which restores the
			// last position.
			_scroller.MoveToPercent(_percent, false);
			_scroller.PercentListener = PercentListener;
		}
		
		private void DestructScroll()
		{
			_scroller.Destruct();
			_scroller = null;
			_itemList.ForEach(delegate(Research e) { e.SetActive(false); });
			_itemList.ForEach(delegate(Research e) { e.SetOver(false); });
			_itemList.ForEach(delegate(Research e) { e.SetListeners(null, null, null); });
		}
		
		private void PercentListener(float percent)
		{
			_percent = percent;
		}
		
		public void SetData(ResearchData research)
		{
			if(research == null)
			{
				return;
			}
			Research findResearch = null;
			// The last tile whose number matches wins. With no match, nothing moves.
			foreach (Research item in _itemList)
			{
				if(item.GetNumber() == research.Number)
				{
					findResearch = item;
				}
			}
			if(findResearch != null)
			{
				float x = findResearch.GetObject().transform.localPosition.x;
				float percent;
				// A linear map per display type turns the tile's local x into a scroll percent.
				// For x = 1000, Normal gives (41000 - 8800) / 1500 ≈ 21.5, FullHd gives (47000 -
				// 20000) / 2500 = 10.8, and other types give (46000 - 31000) / 3450 ≈ 4.3.
				if(DisplayController.CurrentDisplayType == DisplayController.DisplayType.Normal)
				{
					percent = (41 * x - 8800) / 1500;
				}
				else if(DisplayController.CurrentDisplayType == DisplayController.DisplayType.FullHd)
				{
					percent = (47 * x - 20000) / 2500;
				}
				else
				{
					percent = (46 * x - 31000) / 3450;
				}
				// The result is clamped to 0 to 100, so Normal x = 100 gives about -3.1 and
				// becomes 0. The scroller exists only while the panel is shown, so the panel must
				// be shown before this call.
				percent = percent > 0 ? percent : 0;
				percent = percent < 100 ? percent : 100;
				_scroller.MoveToPercent(percent, false);
				findResearch.SetOver(true);
			}
		}
	}
}
