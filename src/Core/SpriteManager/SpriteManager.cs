using System.Collections.Generic;
using App.Core.GameObjectManager;
using App.Lib;
using UnityEngine;

namespace App.Core.SpriteManager
{
	/// <summary>
	/// Sets what tk2d sprites show: sprite, alpha, colour, animation clip; batches static sprites.
	/// </summary>
	public static class SpriteManager
	{
		/// <summary>
		/// Shows the sprite name of the sprite's collection, or defaultName when it has none.
		/// </summary>
		public static void SetSprite(tk2dSprite sprite, string name, string defaultName)
		{
			if (!sprite.SetSprite(name))
			{
				sprite.SetSprite(defaultName);
			}
		}

		public static void SetAlpha(tk2dBaseSprite sprite, float alpha)
		{
			sprite.SetAlpha(alpha);
		}

		public static void SetAlpha(tk2dTextMesh textMesh, float alpha)
		{
			textMesh.SetAlpha(alpha);
		}

		/// <summary>
		/// Tints the object's sprite; with keepAlpha its alpha stays (a fade in progress goes on).
		/// </summary>
		public static void SetColor(GameObject obj, Color32 color, bool keepAlpha = true)
		{
			tk2dBaseSprite sprite = obj.GetComponent<tk2dBaseSprite>();
			Color value = color;
			if (keepAlpha)
			{
				value.a = sprite.color.a;
			}
			sprite.color = value;
		}

		/// <summary>
		/// Plays the clip on the sprite's animator.
		/// </summary>
		public static void SetAnimationClip(tk2dSprite sprite, string clipName)
		{
			sprite.GetComponent<tk2dSpriteAnimator>().Play(clipName);
		}

		/// <summary>
		/// Prepares the sprites below the container for Unity's static batching, so they draw as
		/// one and no longer move; inactive ones too with includeInactive.
		/// </summary>
		public static void BatchSprite(GameObject container, bool includeInactive)
		{
			List<GameObject> objects = new List<GameObject>();
			GOManager.GetAbsoluteAllChilds(ref objects, container);
			objects.RemoveAll(obj => obj.GetComponent<tk2dBaseSprite>() == null || (!includeInactive && !obj.activeInHierarchy));
			StaticBatchingUtility.Combine(objects.ToArray(), container);
		}
	}
}
