using UnityEngine;

namespace App.Core.InputManager
{
	/// <summary>
	/// A press on the target that is released on it (OnFinish) or elsewhere (OnCancel).
	/// </summary>
	public class TapGesture : Gesture
	{
		internal override bool IsFinish(GameObject hit)
		{
			return Target == null || hit == Target;
		}
	}
}
