using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Core.TaskManager;
using App.Data;
using App.Data.AppIsCommon;
using App.Gameplay.Items;
using App.Localization;
using App.Utils;
using App.Utils.Extensions;
using App.View.Messages.Roulette;
using App.View.Specifications.HorisontalScroll;
using App.View.Specifications.Swipe;
using LineSetting;
using UnityEngine;
using RouletteAward = App.View.Messages.Roulette.RouletteAward;

namespace App.View.Screens.Roulette
{
	/// <summary>
	/// Panel type with no members of its own, so Init, Show and Hide come straight from
	/// ScreenPanel.
	/// </summary>
	public class RoulettePanel : ScreenPanel
	{

	}
}
