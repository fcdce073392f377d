/*
 * Defines a screen at z-index 10 whose content is set through SetBundlPrefab with "gui" and
 * "RetinaBorder" in PreInit.
 */
using App.Core.GameObjectManager;
using App.Core.ImageManager;

namespace App.View.Screens.RetinaBorder
{
	public class RetinaBorderScreen : ScreenComponent
	{
		#region PreInit Method

		public RetinaBorderScreen() : base(string.Empty, 10)
		{
		}

		public override void PreInit()
		{
			this.SetBundlPrefab("gui", "RetinaBorder");
		}

		#endregion
	}
}
