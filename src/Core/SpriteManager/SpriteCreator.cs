using UnityEngine;

namespace App.Core.SpriteManager
{
	/// <summary>
	/// Makes sprites of one tk2d sprite collection from Resources; the sprite of name N is the
	/// collection's prefix + N.
	/// </summary>
	public class SpriteCreator
	{
		private string _path;
		private string _prefix;
		private tk2dSpriteCollectionData _collection;

		public SpriteCreator(string path, string prefix)
		{
			_path = path;
			_prefix = prefix;
		}

		public void Init()
		{
			_collection = Resources.Load(_path, typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		}

		public bool IsInit()
		{
			return _collection != null;
		}

		/// <summary>
		/// A new object showing the sprite, or null when the collection has no such sprite.
		/// </summary>
		public GameObject GetSprite(string name)
		{
			GameObject go = new GameObject(_prefix + name);
			tk2dSprite sprite = go.AddComponent<tk2dSprite>();
			sprite.Collection = _collection;
			if (!sprite.SetSprite(_prefix + name))
			{
				Object.DestroyImmediate(go);
				return null;
			}
			return go;
		}
	}
}
