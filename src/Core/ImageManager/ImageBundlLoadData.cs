using System;
using UnityEngine;

namespace App.Core.ImageManager
{
	/// <summary>
	/// One picture for ImageLoader. With SingleImageInBundl the picture has a bundle of its own in
	/// the background list (group Bundl, bundle Name) holding the texture SubName; otherwise it is
	/// the texture Name in the loaded pack Bundl.
	/// </summary>
	public class ImageBundlLoadData
	{
		public string Bundl = string.Empty;
		public string Name = string.Empty;
		public string SubName = string.Empty;
		public GameObject Parent;
		public ImageLoader.AnchorType Anchor = ImageLoader.AnchorType.Center;
		// Kept for later loads of the picture until ImageLoader.CleanCashe.
		public bool Cashe;
		public bool SingleImageInBundl;
		// Called after the load, also when no picture was added.
		public Action OnLoadComplete;
	}
}
