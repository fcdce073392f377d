/*
 * Drives a simple progress overlay: a percentage label and a line sprite under the Bg child, both
 * set by SetPercent once the component is initialized.
 */
namespace App.View.Loaders
{
	public class ProgressLoader : App.View.VisualComponent
	{
		private App.View.TKText _percentText;

		private App.View.TKTiledSprite _progress;

		public ProgressLoader() : base("Gui/ProgressLoad/ProgressLoad")
		{
		}

		protected override void InitChilds()
		{
			UnityEngine.GameObject childByName = App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "Bg");
			this._percentText = new App.View.TKText(App.Core.GameObjectManager.GOManager.GetChildByName(childByName, "Percent"), false);
			UnityEngine.GameObject childByName2 = App.Core.GameObjectManager.GOManager.GetChildByName(childByName, "ProgressBar");
			this._progress = new App.View.TKTiledSprite(App.Core.GameObjectManager.GOManager.GetChildByName(childByName2, "Line"));
		}

		protected override void DestructChilds()
		{
			this._percentText.Destruct();
			this._percentText = null;
			this._progress.Destruct();
			this._progress = null;
		}

		/// <summary>
		/// Showing and hiding add no behaviour here and do not call the base versions.
		/// </summary>
		protected override void OnShow()
		{
		}

		protected override void OnHide()
		{
		}

		public void SetPercent(int value)
		{
			if (!this._isInit)
			{
				return;
			}
			this._percentText.SetText(value.ToString() + "%", false);
			// Example: value 75 shows "75%" and scales the line to 0.75 of its width on x, keeping
			// y at 1.
			this._progress.Scale((float)value / 100f, 1.0);
		}
	}
}
