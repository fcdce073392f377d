using System.Collections.Generic;
using System.IO;
using App.Core.DisplayManager;
using App.Core.GameObjectManager;
using UnityEngine;

namespace App.Core.ImageManager
{
	/// <summary>
	/// Shows textures from Resources as sprites under their parent.
	/// </summary>
	public static class ImageResourcesLoader
	{
		public enum AnchorType
		{
			Center
		}

		// Textures of Cashe loads, by path.
		private static Dictionary<string, Texture2D> _cashe = new Dictionary<string, Texture2D>();

		// Textures that Clean frees.
		private static HashSet<Texture2D> _loaded = new HashSet<Texture2D>();

		/// <summary>
		/// With unloadOnClean the texture is freed by the next Clean (a screen's pictures, freed
		/// when it goes), as cached ones are.
		/// </summary>
		public static void Load(ImageResourcesLoaderData data, bool unloadOnClean = false)
		{
			Texture2D texture;
			// A picture named "0" is none (a personage's BgType "0" in QuestDialog).
			if (!_cashe.TryGetValue(data.Path, out texture) && Path.GetFileName(data.Path) != "0")
			{
				texture = Resources.Load(data.Path, typeof(Texture2D)) as Texture2D;
				if (texture != null && data.Cashe)
				{
					_cashe[data.Path] = texture;
				}
			}
			if (texture != null)
			{
				if (data.Cashe || unloadOnClean)
				{
					_loaded.Add(texture);
				}
				if (data.ClearParentOnLoad)
				{
					GOManager.DestroyAllGhilds(data.Parent);
				}
				// Center is the one anchor.
				GameObject image = ImagePool.Get(texture, data.Parent, 0.5f, 0.5f);
				if (data.Name != string.Empty)
				{
					image.name = data.Name;
				}
				float scale = data.AutoScale ? DisplayController.FloatMult(data.Scale) : data.Scale;
				image.GetComponent<tk2dSprite>().scale = new Vector3(data.FlipX ? -scale : scale, scale, 1f);
			}
			if (data.OnComplete != null)
			{
				data.OnComplete();
			}
		}

		/// <summary>
		/// Forgets the cache and frees the textures loaded with Cashe or unloadOnClean.
		/// </summary>
		public static void Clean()
		{
			foreach (Texture2D texture in _loaded)
			{
				Resources.UnloadAsset(texture);
			}
			_loaded.Clear();
			_cashe.Clear();
		}
	}
}
