using System.Collections.Generic;
using App.Core.GameObjectManager;
using Holoville.HOTween;
using UnityEngine;

namespace App.Core.SpriteManager
{
	/// <summary>
	/// Stops HOTween tweens before the objects they move go.
	/// </summary>
	public static class TweenManager
	{
		/// <summary>
		/// Kills the tweens of the object and of everything below it, whatever component they
		/// tween (transform, sprite, text).
		/// </summary>
		public static void StopChildsTweens(this GameObject obj)
		{
			List<GameObject> objects = new List<GameObject>();
			GOManager.GetAbsoluteAllChilds(ref objects, obj, true);
			foreach (GameObject child in objects)
			{
				foreach (Component component in child.GetComponents<Component>())
				{
					HOTween.Kill(component);
				}
			}
		}

		public static void StopObjectTweem(Transform transform)
		{
			HOTween.Kill(transform);
		}
	}
}
