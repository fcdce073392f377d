using UnityEngine;

namespace App.Core.AlignManager
{
	/// <summary>
	/// Places its object at a screen edge or centre, moved by the offsets, in world units.
	/// AlignerController.Init must have run.
	/// </summary>
	public class Aligner : MonoBehaviour
	{
		public enum HorizontalPosition { Left, Middle, Right };
		public enum VerticalPosition { Top, Center, Bottom };

		public HorizontalPosition Horizontal = HorizontalPosition.Middle;
		public VerticalPosition Vertical = VerticalPosition.Center;
		public int OffsetX;
		public int OffsetY;

		// Example: Left and Bottom with offsets 10, 20 on a 960x640 screen put the object at
		// (-470, -300). z is kept.
		public void UpdatePosition()
		{
			float x = AlignerController.Left + OffsetX;
			if (Horizontal == HorizontalPosition.Middle)
				x = (AlignerController.Left + AlignerController.Right) / 2f + OffsetX;
			else if (Horizontal == HorizontalPosition.Right)
				x = AlignerController.Right + OffsetX;

			float y = AlignerController.Top + OffsetY;
			if (Vertical == VerticalPosition.Center)
				y = (AlignerController.Bottom + AlignerController.Top) / 2f + OffsetY;
			else if (Vertical == VerticalPosition.Bottom)
				y = AlignerController.Bottom + OffsetY;

			transform.position = new Vector3(x, y, transform.position.z);
		}

		// The numbers are positions in enum order: (1, 1) is the centre.
		public void UpdatePosition(int horizontal, int vertical)
		{
			Horizontal = (HorizontalPosition)horizontal;
			Vertical = (VerticalPosition)vertical;
			UpdatePosition();
		}

		public void UpdatePosition(Position.Horizontal horizontal, Position.Vertical vertical)
		{
			UpdatePosition((int)horizontal, (int)vertical);
		}
	}
}
