using System;
using UnityEngine;

namespace App.Core.InputManager
{
	/// <summary>
	/// Common part of the touch gestures. Gestures hands it the press, the moves and the release
	/// of the touch each frame. A gesture with a Target starts only when the touch lands on the
	/// Target's own collider; without one it takes a touch anywhere.
	/// </summary>
	public abstract class Gesture
	{
		public GameObject Target;
		public GestureDirection Direction;
		public Action<GestureEvent> OnStart;
		public Action<GestureEvent> OnMove;
		public Action<GestureEvent> OnFinish;
		public Action<GestureEvent> OnCancel;

		private bool _isStart;
		private Vector3 _lastPosition;

		internal virtual void Press(GameObject hit, Vector3 position)
		{
			// A destroyed Target (Unity's null) is not "no Target": its gesture takes no touch, not
			// even one that hits nothing (which Unity's rule would make equal to it).
			_isStart = (object)Target == null || (hit != null && hit == Target);
			if (_isStart)
			{
				_lastPosition = position;
				Send(OnStart, hit, position, Vector3.zero);
			}
		}

		// The offset is the move since the last frame, kept to the gesture's axis.
		internal void Drag(GameObject hit, Vector3 position)
		{
			if (!_isStart)
			{
				return;
			}
			Vector3 offset = position - _lastPosition;
			_lastPosition = position;
			if (Direction == GestureDirection.Horizontal)
			{
				offset.y = 0;
			}
			else if (Direction == GestureDirection.Vertical)
			{
				offset.x = 0;
			}
			if (offset != Vector3.zero)
			{
				Send(OnMove, hit, position, offset);
			}
		}

		internal void Release(GameObject hit, Vector3 position)
		{
			if (!_isStart)
			{
				return;
			}
			_isStart = false;
			Send(IsFinish(hit) ? OnFinish : OnCancel, hit, position, Vector3.zero);
		}

		// A swipe finishes wherever it is released.
		internal virtual bool IsFinish(GameObject hit)
		{
			return true;
		}

		private void Send(Action<GestureEvent> action, GameObject hit, Vector3 position, Vector3 offset)
		{
			if (action != null)
			{
				action(new GestureEvent { Position = position, Offset = offset, Target = hit });
			}
		}

		public void Destruct()
		{
			_isStart = false;
			Target = null;
			OnStart = null;
			OnMove = null;
			OnFinish = null;
			OnCancel = null;
		}
	}
}
