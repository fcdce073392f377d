using System;
using System.Collections.Generic;
using App.Core.FrameManager;
using UnityEngine;

namespace App.Core.ImageManager
{
	/// <summary>
	/// Downloads pictures (player photos, offer images) and shows them as sprites under their
	/// parent.
	/// </summary>
	public static class WebImageLoader
	{
		public enum AnchorType
		{
			TopLeft,
			TopRight,
			Center
		}

		// The sprite pivot of each anchor, as fractions of the picture's size from its top left.
		private static readonly Vector2[] Pivots = { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0.5f, 0.5f) };

		private class Download
		{
			public GameObject Parent;
			public WWW Www;
			public AnchorType Anchor;
			public Action OnLoad;
		}

		private static List<Download> _downloads = new List<Download>();

		public static void Init()
		{
			FrameCreator.AddPermanent(EnterFrame);
		}

		/// <summary>
		/// onLoad is called once the picture is shown; not when the download fails.
		/// </summary>
		public static void Load(GameObject parent, string url, AnchorType anchor, Action onLoad = null)
		{
			Download download = new Download();
			download.Parent = parent;
			download.Www = new WWW(url);
			download.Anchor = anchor;
			download.OnLoad = onLoad;
			_downloads.Add(download);
		}

		private static void EnterFrame()
		{
			foreach (Download download in _downloads.ToArray())
			{
				if (!download.Www.isDone)
				{
					continue;
				}
				_downloads.Remove(download);
				// The parent may have gone while the picture downloaded.
				if (download.Www.error != null || download.Parent == null)
				{
					continue;
				}
				Texture2D texture = new Texture2D(2, 2);
				texture.LoadImage(download.Www.bytes);
				Vector2 pivot = Pivots[(int)download.Anchor];
				ImagePool.Get(texture, download.Parent, pivot.x, pivot.y);
				if (download.OnLoad != null)
				{
					download.OnLoad();
				}
			}
		}
	}
}
