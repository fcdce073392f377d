using System;
using UnityEngine;

namespace App.Core.ImageManager
{
	/// <summary>
	/// One picture for ImageResourcesLoader: the Resources path of its texture and how to show it.
	/// </summary>
	public class ImageResourcesLoaderData
	{
		public string Path = string.Empty;
		public GameObject Parent;
		public ImageResourcesLoader.AnchorType Anchor = ImageResourcesLoader.AnchorType.Center;
		// Scale times the display multiplier, as the pictures are drawn for Normal displays.
		public bool AutoScale;
		public float Scale = 1f;
		// Kept for the next load of the path until ImageResourcesLoader.Clean.
		public bool Cashe;
		public bool ClearParentOnLoad;
		public bool FlipX;
		// The picture object's name; "Image" when empty.
		public string Name = string.Empty;
		// Called after the load, also when no picture was added.
		public Action OnComplete;
	}
}
