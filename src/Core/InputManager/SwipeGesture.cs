namespace App.Core.InputManager
{
	/// <summary>
	/// A press on the target, then moves (OnMove with the offset along Direction), then the
	/// release anywhere (OnFinish).
	/// </summary>
	public class SwipeGesture : Gesture
	{
	}
}
