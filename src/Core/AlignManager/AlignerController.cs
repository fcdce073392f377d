using App.Core.DisplayManager;

namespace App.Core.AlignManager
{
	/// <summary>
	/// Holds the screen edges in world units that every Aligner lines up against. Init reads them
	/// once at start.
	/// </summary>
	public static class AlignerController
	{
		public static int Left;
		public static int Right;
		public static int Bottom;
		public static int Top;

		public static void Init()
		{
			Left = DisplayController.MinX;
			Right = DisplayController.MinX + DisplayController.Width;
			Bottom = DisplayController.MinY;
			Top = DisplayController.MaxY;
		}
	}
}
