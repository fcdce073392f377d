/*
 * Draws an aiming line of arrow sprites from a start point toward the finger during a swipe. Show
 * stores the start point and registers the swipe gesture on the given target, but the line itself
 * appears only on the first move. Each move turns the container toward the finger, clamped to plus
 * or minus 80 degrees, spreads the arrows over the distance, and passes the point to the move
 * listener. Finishing the swipe hides the line, unregisters the gesture and reports the final
 * point.
 */
using App.Core.GameObjectManager;
using App.View;
using System;
using System.Collections.Generic;
using UnityEngine;
using App.Core.TaskManager;
using App.Core.InputManager;

namespace App.View.Combat
{
	public class SelectLine
	{
		public SelectLine(GameObject container)
		{
			_container = container;
			_content = GOManager.GetChildByName(_container, "Content");
			_listArrows = new List<GameObject>();
			_listArrowsSprite = new List<tk2dSprite>();

			// Looks up Arrow0 to Arrow29 and skips any that are missing. The first 20 stay active
			// and are tracked, with scale rising from 0.5 by 0.025 per index, so Arrow10 is 0.75.
			// Later ones get a scale but are deactivated.
			for (var i = 0; i < _countItems; i++)
			{
				var arrow = GOManager.GetChildByName(_content, "Arrow" + i);
				if (arrow != null)
				{
					var tKSprite = arrow.GetComponent<tk2dSprite>();
					var s = 0.5f + i * (0.5f / _countShowItems);
					tKSprite.scale = new Vector3(s, s, 1);

					GOManager.SetActive(arrow, i < _countShowItems);
					if (i < _countShowItems)
					{

						_listArrows.Add(arrow);
					}
				}
			}


			foreach (var spr in _listArrowsSprite)
			{
				spr.scale = new Vector3(1, 1, 1);
			}

			_container.transform.localEulerAngles = new Vector3(0, 0, 0);

			GOManager.SetActive(_container, false);

			_swipeGesture = new SwipeGesture();
			_swipeGesture.Target = null;
			_swipeGesture.OnStart = OnStartSwipe;
			_swipeGesture.OnMove = OnMoveSwipe;
			_swipeGesture.OnFinish = OnFinishSwipe;

			_maxDistance = _countItems * _dx;
		}

		private void OnFinishSwipe(GestureEvent obj)
		{
			Hide();
			if (_onCompleteMove != null)
			{
				_onCompleteMove(obj.Position);
			}
		}

		private void OnMoveSwipe(GestureEvent obj)
		{
			UpdatePosition(obj.Position);
			if (_onMove != null)
			{
				_onMove(obj.Position);
			}
		}

		private void OnStartSwipe(GestureEvent obj)
		{
		}

		#region Vars
		private GameObject _container;
		private GameObject _content;
		private bool _isShow;
		private List<GameObject> _listArrows;
		private List<tk2dSprite> _listArrowsSprite;
		private SwipeGesture _swipeGesture;
		private int _maxDistance;
		private bool _isShowLine;
		private Action<Vector3> _onMove;
		private Action<Vector3> _onCompleteMove;
		private bool _canMove;
		#endregion

		private int _countShowItems = 20;

		private int _countItems = 30;
		private int _dx = 20;
		
		private Vector3 _startPosition = new Vector3();
		private Vector3 _zeroPosition = new Vector3();

		private void UpdatePosition(Vector3 position)
		{
			if (!_isShowLine)
			{
				_isShowLine = true;
				GOManager.SetActive(_container, true);
			}

			var x = position.x - _startPosition.x;
			var y = position.y - _startPosition.y;

			// Atan2 gives the angle from the start point to the finger in radians, and it is
			// converted to degrees. For example, a finger straight above the start gives 90, which
			// is clamped to 80.
			var fi = Mathf.Atan2(y, x);

			double f = fi * 180 / System.Math.PI;

			#region Вычисление угла
			if (f > 80)
			{
				f = 80;
			}

			if (f < -80)
			{
				f = -80;
			}

			_container.transform.localEulerAngles = new Vector3(0, 0, (float)f);
			#endregion

			var d1 = 50;
			// The first 50 units of distance are not counted. For example, a finger 250 units away
			// gives d = 200 and a spacing of 10, so arrow i sits at x = 50 − 10i (arrow 19 at
			// −140), while the content shifts to 200.
			var d = Vector2.Distance(new Vector2(_startPosition.x, _startPosition.y), new Vector2(position.x, position.y)) - d1;
			if (d < 0)
			{
				d = 0;
			}

			var itemDx = d / _countShowItems;

			for (var i = 0; i < _listArrows.Count; i++)
			{
				var newPos = (d1 - itemDx * i);
				GOManager.SetX(_listArrows[i], newPos);
			}


			GOManager.SetX(_content, d);
		}

		public void Show(Vector3 startPosition, GameObject target)
		{
			Hide();
			
			// The Hide call above always leaves _isShow false, so the gesture is registered again
			// for the new target every time.
			if (!_isShow)
			{
				_swipeGesture.Target = target;
				Gestures.Add(_swipeGesture);
			}

			GOManager.SetActive(_container, false);
			// The container stays hidden until the first move, when UpdatePosition shows it.
			_isShowLine = false;
			
			_startPosition = startPosition;
			_container.transform.position = new Vector3(startPosition.x, startPosition.y, _container.transform.position.z);
			_isShow = true;

			_zeroPosition = startPosition;

		}

		public void Hide()
		{
			if (!_isShow)
			{
				return;
			}
			
			_isShow = false;

			GOManager.SetActive(_container, false);

			_isShowLine = false;
			
			Gestures.Remove(_swipeGesture);
		}

		public void Destruct()
		{
			Hide();

			_container = null;
			_listArrows.Clear();
			_listArrows = null;
			_listArrowsSprite.Clear();
			_listArrows = null;
			_swipeGesture.Destruct();
			_swipeGesture = null;
			_onMove = null;
			_onCompleteMove = null;
		}

		public void SetListener(Action<Vector3> onMove, Action<Vector3> onCompleteMove)
		{
			_onMove = onMove;
			_onCompleteMove = onCompleteMove;
		}
	}
}
