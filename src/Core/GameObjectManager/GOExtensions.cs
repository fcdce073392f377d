/*
 * Extension methods that let GOManager's helpers be called on a GameObject itself; each passes its
 * arguments, defaults included, to the GOManager method of the same name and returns its result.
 */
using UnityEngine;

namespace App.Core.GameObjectManager
{
	/// <summary>
	/// The GOManager helpers called on the object itself.
	/// </summary>
	public static class GOExtensions
	{
		public static GameObject GetChildByName(this GameObject parent, string name)
		{
			// Nothing is checked or added here, so a missing child or null parent behaves exactly
			// as in GOManager.
			return GOManager.GetChildByName(parent, name);
		}

		public static void SetX(this GameObject container, float position, bool isLocal = true)
		{
			GOManager.SetX(container, position, isLocal);
		}

		public static void SetY(this GameObject container, float position, bool isLocal = true)
		{
			GOManager.SetY(container, position, isLocal);
		}

		// The object called on is the parent.
		public static void SetParent(this GameObject parent, GameObject child, bool changePosition = true)
		{
			GOManager.SetParent(parent, child, changePosition);
		}

		public static Vector2 GetSize(this GameObject obj, bool useNotActive = false)
		{
			// The useNotActive default is false here too, so inactive parts count only when asked
			// for.
			return GOManager.GetSize(obj, useNotActive);
		}

		public static string GetPath(this GameObject current, string prevPath = "")
		{
			return GOManager.GetPath(current, prevPath);
		}

		public static void DestroyAllGhilds(this GameObject container)
		{
			GOManager.DestroyAllGhilds(container);
		}

		public static Vector3 GetMinPositionPoint(this GameObject obj, bool useNotActive = false)
		{
			// Forwarded like the rest, with no extra checks.
			return GOManager.GetMinPositionPoint(obj, useNotActive);
		}
	}
}
