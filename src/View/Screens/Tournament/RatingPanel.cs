/*
 * Panel that lists tournament ratings in a vertical scroller. It reuses 13 row objects named Item0
 * to Item12. Rows are placed and sized on init. The scroller is built on each show with fresh
 * rating data and destroyed on hide, so nothing persists between showings.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using App.Controller.Tournament;
using App.Core.DisplayManager;
using App.Core.GameObjectManager;
using App.Core.ScrollManager;

namespace App.View.Screens.Tournament
{
	public class RatingPanel : ScreenPanel
	{
		private UnityEngine.GameObject _scrollMask;
		private UnityEngine.GameObject _scrollProgress;
		
		private List<GameObject> _itemList;
		private Scroller _scroller;
		
		/// <summary>
		/// Number of pooled row objects. Children Item0 through Item12 must exist under "Items".
		/// </summary>
		private int _maxCountItems = 13;
		private int _itemHeight = 80;
		private int _paddingTop = 60;
		private int _paddingBottom = 60;
		
		public RatingPanel()
		{
		}
		
		public override void UpdateView()
		{
			if (!CanUpdateView())
			{
				return;
			}
		}

		protected override void OnInit()
		{
			base.OnInit();

			// These scaled values replace the field defaults. The item height becomes Mult(90),
			// not 80.
			_itemHeight = DisplayController.Mult(90);
			_paddingTop = DisplayController.Mult(60);
			_paddingBottom = DisplayController.Mult(60);
			
			_itemList = new List<UnityEngine.GameObject>();
			var items = GOManager.GetChildByName(_clip, "Items");
			for (int i = 0; i < _maxCountItems; i++)
			{
				var item = GOManager.GetChildByName(items, "Item" + i);
				// Rows are stacked downward. If Mult(90) gives 90, Item3 sits at y = -270.
				GOManager.SetY(item, -_itemHeight * i, true);
				_itemList.Add(item);
			}
			
			_scrollMask = GOManager.GetChildByName(items, "ScrollMask");
			_scrollProgress = GOManager.GetChildByName(items, "ScrollProgress");
		}
		
		protected override void OnDestruct()
		{
			base.OnDestruct();
			
			_scrollMask = null;
			_scrollProgress = null;
			_itemList.Clear();
			_itemList = null;
		}

		protected override void OnShow()
		{
			base.OnShow();
			InitScroll();
		}

		protected override void OnHide()
		{
			base.OnHide();
			DestructScroll();
		}

		private void InitScroll()
		{
			var itemObjList = new List<BaseScrollItem>();
			
			foreach (var item in _itemList)
			{
				RatingBox miss = new RatingBox(item);
				// Width is a fixed 900 while height follows the scaled item height.
				miss.SetSize(900, _itemHeight);
				itemObjList.Add(miss);
			}
			
			// Example: a 1080 height with both paddings at 60 gives a 960 view.
			int viewHeight = DisplayController.Height - _paddingTop - _paddingBottom;
			int indent = DisplayController.Mult(15);
			// The scroller starts with an empty data list and receives the rating rows through
			// UpdateData below.
			_scroller = new Scroller(itemObjList, new List<object>());
			_scroller.Init(_scrollMask, Scroller.Type.Vertical);
			_scroller.SetItemsScrolled(null);
			_scroller.SetSize(new Vector2(DisplayController.Width, viewHeight)); 
			
			var ratingList = TournamentController.GetRating();
			var dataList = ratingList.Cast<object>().ToList();
			_scroller.UpdateData(dataList);
			
			// The progress bar is shorter than the view by the scaled 15 indent.
			_scroller.InitScrollProgress(_scrollProgress, viewHeight - indent);
		} 
		
		/// <summary>
		/// Called on hide. The scroller is rebuilt by InitScroll on the next show.
		/// </summary>
		private void DestructScroll()
		{
			_scroller.Destruct();
			_scroller = null;
		}
	}
}
