/*
 * Declares a panel type that adds nothing to ScreenPanel and inherits all its behavior unchanged.
 */
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Data;
using App.Localization;
using UnityEngine;

namespace App.View.Screens.Roulette
{
	public class RouletteGearPanel : ScreenPanel
	{

	}
}
