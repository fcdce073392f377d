using App.Core.GameObjectManager;
using App.View;
using UnityEngine;

namespace App.Core.ButtonsManager
{
	/// <summary>
	/// Helpers for the interface's small parts.
	/// </summary>
	public static class GuiUtils
	{
		// Writes the count into the box's "CountText"; showing the box is left to the caller.
		public static void UpdateCountBox(GameObject countBox, int count)
		{
			new TKText(GOManager.GetChildByName(countBox, "CountText")).SetText(count.ToString());
		}
	}
}
