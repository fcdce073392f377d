using UnityEngine;

namespace App.Core.InputManager
{
	/// <summary>
	/// What a gesture reports: the touch in world units, the move since the last frame, the
	/// pinch scale and the object under the touch.
	/// </summary>
	public class GestureEvent
	{
		public Vector3 Position;
		public Vector3 Offset;
		public float Scale;
		public GameObject Target;
	}
}
