namespace App.Core.InputManager
{
	/// <summary>
	/// A press on the target followed by moves (OnMove with the offset along Direction) and a
	/// release.
	/// </summary>
	public class SwipeGesture : Gesture
	{
	}
}
