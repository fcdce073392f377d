using UnityEngine;

namespace Assets.Scripts.Utils
{
	/// <summary>
	/// Directions between two points in degrees, in [0, 360).
	/// </summary>
	public static class MathHelper
	{
		// Counter-clockwise from +x: to the right of from gives 0, above it 90.
		public static float GetAngleOfVectors(Vector2 from, Vector2 to)
		{
			return ToPositive(Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg);
		}

		// Clockwise from +y, as a compass: above from gives 0, to the right of it 90.
		public static float UnityCAngle(Vector2 from, Vector2 to)
		{
			return ToPositive(Mathf.Atan2(to.x - from.x, to.y - from.y) * Mathf.Rad2Deg);
		}

		private static float ToPositive(float angle)
		{
			return angle < 0 ? angle + 360 : angle;
		}
	}
}
