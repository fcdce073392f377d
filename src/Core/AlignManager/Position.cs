namespace App.Core.AlignManager
{
	/// <summary>
	/// Alignment names as BaseScrollItem writes them. Each value equals the Aligner position at
	/// the same place, so Center is Aligner.HorizontalPosition.Middle.
	/// </summary>
	public class Position
	{
		public enum Horizontal { Left, Center, Right };
		public enum Vertical { Top, Middle, Bottom };
	}
}
