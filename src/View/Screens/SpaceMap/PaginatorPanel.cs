/*
 * Drives a row of page markers: one PaginatorPoint for each child of "Content", named Item0
 * onward, each given its index and the shared click action. UpdatePosition shows only the first
 * pages and recenters the row, and SetActive passes the selected page number to every point.
 */
using System;
using System.Collections.Generic;
using App.Core.GameObjectManager;
using UnityEngine;

namespace App.View.Screens.SpaceMap
{
	public class PaginatorPanel
	{
		private GameObject _container;
		private GameObject _content;

		private int _allCount;
		private int _maxCount;

		private List<PaginatorPoint> _listPoints = new List<PaginatorPoint>();

		public PaginatorPanel(GameObject container, Action<int> action)
		{
			this._container = container;
			this._content = GOManager.GetChildByName(this._container, "Content");
			// The number of markers is fixed here from the child count; a maxCount above it simply
			// shows every point.
			this._allCount = GOManager.GetCountChilds(this._content);

			this._listPoints = new List<PaginatorPoint>();

			for (var i = 0; i < this._allCount; i++)
			{
				this._listPoints.Add(new PaginatorPoint(GOManager.GetChildByName(this._content, "Item" + i), i, action));
			}
		}

		public void UpdatePosition(int maxCount)
		{
			this._maxCount = maxCount;

			for (var i = 0; i < this._listPoints.Count; i++)
			{
				// Example: maxCount 3 shows Item0 to Item2 and hides the rest.
				this._listPoints[i].SetVisible(i < this._maxCount);
			}

			var size = GOManager.GetSize(this._content);
			// Shifts the row left by half its width, rounded up: a width of 101 gives x = -51,
			// which centres the row on the container's origin.
			GOManager.SetX(this._content, -Mathf.CeilToInt(size.x / 2f));
		}

		public void SetActive(int number)
		{
			this._listPoints.ForEach(e => e.SetSelect(number));
		}

		public void Show()
		{
			this._listPoints.ForEach(e => e.SetActive(true));
		}

		public void Hide()
		{
			this._listPoints.ForEach(e => e.SetActive(false));
		}

		public void Destruct()
		{
			this.Hide();

			this._container = null;
			this._content = null;

			this._listPoints.ForEach(e => e.Destruct());
			this._listPoints.Clear();
			this._listPoints = null;
		}
	}
}
