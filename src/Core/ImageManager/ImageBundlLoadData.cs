using System;
using UnityEngine;

namespace App.Core.ImageManager
{
	/// <summary>
	/// One picture for ImageLoader: the image SubName (base64 text) of the bundle Name in the
	/// group Bundl of the background list.
	/// </summary>
	public class ImageBundlLoadData
	{
		public string Bundl = string.Empty;
		public string Name = string.Empty;
		// Picture bundles hold their image as "image".
		public string SubName = "image";
		public GameObject Parent;
		public ImageLoader.AnchorType Anchor = ImageLoader.AnchorType.Center;
		// Kept for later loads of the picture until ImageLoader.CleanCashe.
		public bool Cashe;
		// The bundle is this one picture: once it is taken the bundle is unloaded, to be loaded
		// again (from the version cache) when the picture is next needed.
		public bool SingleImageInBundl;
		// Called after the load, also when no picture was added.
		public Action OnLoadComplete;
	}
}
