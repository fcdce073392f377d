using System.Collections.Generic;
using App.Core.FrameManager;
using UnityEngine;

namespace App.Core.InputManager
{
	/// <summary>
	/// The registered gestures. Every frame it reads the mouse, finds the object under it by its
	/// collider through Camera.main, and hands the press, move or release to each gesture.
	/// </summary>
	public static class Gestures
	{
		private static List<Gesture> _gestures = new List<Gesture>();

		public static void Init()
		{
			FrameCreator.AddPermanent(Update);
		}

		/// <summary>
		/// A null gesture is not kept (SpecialContainer adds its gesture when a picture arrives,
		/// also after it hid and dropped the gesture).
		/// </summary>
		public static void Add(Gesture gesture)
		{
			if (gesture != null)
			{
				_gestures.Add(gesture);
			}
		}

		public static void Remove(Gesture gesture)
		{
			_gestures.Remove(gesture);
		}

		private static void Update()
		{
			KeyboardInput.Update();

			bool down = Input.GetMouseButtonDown(0);
			bool held = Input.GetMouseButton(0);
			bool up = Input.GetMouseButtonUp(0);
			if (!down && !held && !up)
			{
				return;
			}

			Camera camera = Camera.main;
			Vector3 position = camera.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit hit;
			GameObject target = Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit) ? hit.collider.gameObject : null;

			// Handlers add and remove gestures. One added meanwhile still gets this frame's touch (a
			// skill's tap starts the aiming swipe on the same press); one removed gets nothing more.
			List<Gesture> handled = new List<Gesture>();
			Gesture gesture;
			while ((gesture = _gestures.Find(g => !handled.Contains(g))) != null)
			{
				handled.Add(gesture);
				if (down)
				{
					gesture.Press(target, position);
				}
				else if (held)
				{
					gesture.Drag(target, position);
				}
				if (up)
				{
					gesture.Release(target, position);
				}
			}
		}
	}
}
