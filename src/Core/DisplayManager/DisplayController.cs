using UnityEngine;

namespace App.Core.DisplayManager
{
	/// <summary>
	/// The screen in world units and the art set chosen for it. Normal art is drawn at 1x for
	/// screens up to 1280x800, FullHd at 1.5x and Retina at 2x; Mult scales Normal design pixels
	/// to the chosen set. The camera is centred on the origin with one world unit a pixel, so the
	/// screen spans MinX..MinX + Width and MinY..MaxY.
	/// </summary>
	public static class DisplayController
	{
		// Тип дисплея
		public enum DisplayType
		{
			Normal = 0,
			// Older names of the 1x set. Callers test one of these or Normal, never two, against
			// the 1.5x and 2x sets, so all four are the same value.
			HD = Normal,
			Hd = Normal,
			Res = Normal,
			FullHd = 1,
			Retina = 2
		}

		// Наибольший экран, который покрывает Normal-графика
		private const int NormalMaxWidth = 1280;
		private const int NormalMaxHeight = 800;

		// Chosen once, from the screen the game starts on.
		public static readonly DisplayType CurrentDisplayType = ChooseDisplayType();

		// The smallest art set whose largest screen holds this one. Example: 960x640 gives Normal,
		// 1920x1080 FullHd, 2048x1536 Retina.
		private static DisplayType ChooseDisplayType()
		{
			if (Screen.width <= NormalMaxWidth && Screen.height <= NormalMaxHeight)
				return DisplayType.Normal;
			if (Screen.width <= NormalMaxWidth * 1.5f && Screen.height <= NormalMaxHeight * 1.5f)
				return DisplayType.FullHd;
			return DisplayType.Retina;
		}

		// Множитель размеров для текущего типа дисплея
		private static float GetScale()
		{
			if (CurrentDisplayType == DisplayType.Retina)
				return 2f;
			if (CurrentDisplayType == DisplayType.FullHd)
				return 1.5f;
			return 1f;
		}

		// Scales Normal design pixels, cut to whole units. Example: 7 on FullHd gives 10.
		public static int Mult(float value)
		{
			return (int)(value * GetScale());
		}

		public static float FloatMult(float value)
		{
			return value * GetScale();
		}

		public static int Width
		{
			get { return Screen.width; }
		}

		public static int Height
		{
			get { return Screen.height; }
		}

		public static int MinX
		{
			get { return -Width / 2; }
		}

		public static int MinY
		{
			get { return -Height / 2; }
		}

		public static int MaxY
		{
			get { return MinY + Height; }
		}

		public static int CenterX
		{
			get { return MinX + Width / 2; }
		}

		public static int CenterY
		{
			get { return MinY + Height / 2; }
		}

		// Largest screen the current art set covers, e.g. the size of a full-screen background
		public static int GetMaxWidth()
		{
			return Mult(NormalMaxWidth);
		}

		public static int GetMaxHeight()
		{
			return Mult(NormalMaxHeight);
		}

		// A screen wider than the art needs side borders.
		public static bool NeedVerticalLines()
		{
			return Width > GetMaxWidth();
		}
	}
}
