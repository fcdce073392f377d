using System;
using System.Collections.Generic;
using App.Core.FrameManager;
using AssetManager;
using UnityEngine;

namespace App.Core.ImageManager
{
	/// <summary>
	/// Shows textures from asset bundles as sprites under their parent, at once or in turn: one
	/// load at a time, the next starting in the frame after the last one finished.
	/// </summary>
	public static class ImageLoader
	{
		public enum AnchorType
		{
			Center
		}

		// Textures of Cashe loads, by bundle and texture.
		private static Dictionary<string, Texture2D> _cashe = new Dictionary<string, Texture2D>();

		private static List<ImageBundlLoadData> _turn = new List<ImageBundlLoadData>();

		// The load of the turn in progress.
		private static ImageBundlLoadData _current;

		public static void Init()
		{
			FrameCreator.AddPermanent(EnterFrame);
		}

		public static void CleanCashe()
		{
			_cashe.Clear();
		}

		/// <summary>
		/// Drops the loads still waiting their turn; the one in progress finishes.
		/// </summary>
		public static void CleanInTurn()
		{
			_turn.Clear();
		}

		/// <summary>
		/// The picture of the bundle name in the group bundl, kept in the cache.
		/// </summary>
		public static void LoadFromBundl(GameObject parent, string bundl, string name)
		{
			ImageBundlLoadData data = new ImageBundlLoadData();
			data.Parent = parent;
			data.Bundl = bundl;
			data.Name = name;
			data.Cashe = true;
			LoadSingleImageFromBundl(data);
		}

		public static void LoadFromBundlInTurn(ImageBundlLoadData data)
		{
			_turn.Add(data);
		}

		/// <summary>
		/// Loads at once, without waiting its turn; the bundle is downloaded first if it has not
		/// been.
		/// </summary>
		public static void LoadSingleImageFromBundl(ImageBundlLoadData data)
		{
			Texture2D texture;
			if (_cashe.TryGetValue(Key(data), out texture))
			{
				Complete(data, texture);
				return;
			}
			AssetLoader.LoadImageFromBundl(data, OnLoadBundl);
		}

		private static void EnterFrame()
		{
			if (_current != null || _turn.Count == 0)
			{
				return;
			}
			_current = _turn[0];
			_turn.RemoveAt(0);
			LoadSingleImageFromBundl(_current);
		}

		private static void OnLoadBundl(ImageBundlLoadData data, BundlData bundl)
		{
			Texture2D texture = null;
			if (bundl != null && bundl.IsLoad())
			{
				// As with backgrounds, the picture is its base64 text.
				TextAsset image = bundl.Bundl.Load(data.SubName, typeof(TextAsset)) as TextAsset;
				if (image != null)
				{
					texture = new Texture2D(2, 2);
					texture.LoadImage(Convert.FromBase64String(image.text));
				}
				if (data.SingleImageInBundl)
				{
					bundl.Bundl.Unload(false);
					bundl.Bundl = null;
				}
			}
			Complete(data, texture);
		}

		private static void Complete(ImageBundlLoadData data, Texture2D texture)
		{
			if (data == _current)
			{
				_current = null;
			}
			// The parent may have gone while the bundle downloaded.
			if (texture != null && data.Parent != null)
			{
				if (data.Cashe)
				{
					_cashe[Key(data)] = texture;
				}
				// Center is the one anchor.
				ImagePool.Get(texture, data.Parent, 0.5f, 0.5f);
			}
			if (data.OnLoadComplete != null)
			{
				data.OnLoadComplete();
			}
		}

		private static string Key(ImageBundlLoadData data)
		{
			return data.Bundl + "/" + data.Name + "/" + data.SubName;
		}
	}
}
