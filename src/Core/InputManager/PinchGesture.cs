using UnityEngine;

namespace App.Core.InputManager
{
	/// <summary>
	/// A two-finger pinch. Gestures reads one pointer (the mouse), so a single press never
	/// starts it.
	/// </summary>
	public class PinchGesture : Gesture
	{
		internal override void Press(GameObject hit, Vector3 position)
		{
		}
	}
}
