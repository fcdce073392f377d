/*
 * Defines a screen built from the path "Gui/Screens/RouletteWindow" at z-index 590 that holds a
 * RoulettePanel instance.
 */
using UnityEngine;

namespace App.View.Screens.Roulette
{
	public class RouletteScreen : ScreenComponent
	{
		RoulettePanel panel = new RoulettePanel();

		public RouletteScreen() : base("Gui/Screens/RouletteWindow", 590)
		{
		}
	}
}
