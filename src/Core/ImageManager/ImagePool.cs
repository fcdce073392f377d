using App.Core.GameObjectManager;
using UnityEngine;

namespace App.Core.ImageManager
{
	/// <summary>
	/// Makes the sprites of loaded pictures and keeps the ones given back by UnLoad, so a later
	/// load of the same texture takes one instead of building a new sprite and collection.
	/// </summary>
	public static class ImagePool
	{
		private static string _parentName = "EnterPoint";
		private static string _objectName = "ImagePool";

		// Holds the given-back pictures, inactive.
		private static GameObject _object;

		public static void Init()
		{
			_object = new GameObject(_objectName);
			GOManager.SetParent(GameObject.Find(_parentName), _object, true);
			_object.SetActive(false);
		}

		/// <summary>
		/// Gives the pictures under the container back to the pool; other objects stay.
		/// </summary>
		public static void UnLoad(GameObject container)
		{
			foreach (GameObject image in GOManager.GetAllChilds(container))
			{
				tk2dSprite sprite = image.GetComponent<tk2dSprite>();
				// A picture's collection sits under it.
				if (sprite != null && sprite.Collection != null && sprite.Collection.transform.parent == image.transform)
				{
					GOManager.SetParent(_object, image, true);
				}
			}
		}

		/// <summary>
		/// A sprite of the whole texture, named "Image", at the parent's origin. Its
		/// pivot is the point (anchorX, anchorY) of the picture as fractions of its size, from the
		/// top left as tk2d counts it: (0.5, 0.5) is the centre. The sprite's own collection sits
		/// inactive under it, so the two go together.
		/// </summary>
		public static GameObject Get(Texture texture, GameObject parent, float anchorX, float anchorY)
		{
			GameObject image = Take(texture);
			if (image == null)
			{
				Rect region = new Rect(0f, 0f, texture.width, texture.height);
				Vector2 pivot = new Vector2(Mathf.Floor(texture.width * anchorX), Mathf.Floor(texture.height * anchorY));
				image = tk2dSprite.CreateFromTexture(texture, tk2dSpriteCollectionSize.ForTk2dCamera(), region, pivot);
				GameObject collection = image.GetComponent<tk2dSprite>().Collection.gameObject;
				GOManager.SetParent(image, collection, true);
				collection.SetActive(false);
			}
			image.name = "Image";
			GOManager.SetParent(parent, image, true);
			return image;
		}

		private static GameObject Take(Texture texture)
		{
			foreach (GameObject image in GOManager.GetAllChilds(_object))
			{
				if (image.GetComponent<tk2dSprite>().Collection.textures[0] == texture)
				{
					return image;
				}
			}
			return null;
		}
	}
}
