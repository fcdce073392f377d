/*
 * Declares a panel type that adds nothing to ScreenPanel, so Init, Show, Hide and Destruct behave
 * as in the base.
 */
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Core.TaskManager;
using App.Data;
using App.Localization;
using UnityEngine;

namespace App.View.Screens.Roulette
{
	public class RoulettePanel : ScreenPanel
	{

	}
}
