/*
 * Runs the loading screen shown between scenes. InitChilds finds the children and hides everything
 * except the Content root. OnShow loads a random background picture into Bg and places the
 * progress bar relative to the screen centre. OnHide destroys that picture and unloads unused
 * assets. ShowBlockScreen swaps everything for a black background with the game logo.
 */
using App.Core;
using App.Core.DisplayManager;
using UnityEngine;

namespace App.View.Loaders
{
	public class SceneProgressLoader : App.View.VisualComponent
	{
		private App.View.TKText _labelText;

		private App.View.TKTiledSprite _progress;

		private GameObject _content;

		private GameObject _content2;

		private GameObject _bg;

		private GameObject _bgBlack;

		private GameObject _progressBar;

		public SceneProgressLoader()
		{
		}

		public override void PreInit()
		{
			// The layout comes from the "gui" asset bundle instead of a Resources path.
			base.SetBundlPrefab("gui", "ScenesLoader");
		}

		protected override void InitChilds()
		{
			this._content = App.Core.GameObjectManager.GOManager.GetChildByName(_clip, "Content");
			this._bg = App.Core.GameObjectManager.GOManager.GetChildByName(this._content, "Bg");
			this._bgBlack = App.Core.GameObjectManager.GOManager.GetChildByName(this._content, "BlackBg");
			this._progressBar = App.Core.GameObjectManager.GOManager.GetChildByName(this._content, "ProgressBar");
			this._content2 = App.Core.GameObjectManager.GOManager.GetChildByName(this._content, "Content2");
			App.Core.GameObjectManager.GOManager.SetActive(this._content, true);
			this._progress = new App.View.TKTiledSprite(App.Core.GameObjectManager.GOManager.GetChildByName(this._progressBar, "Line"));
			this._labelText = new App.View.TKText(App.Core.GameObjectManager.GOManager.GetChildByName(this._progressBar, "Label"), false);
			this._labelText.SetText(App.Localization.Lang.Transl("Loading..."), false);
			App.Core.GameObjectManager.GOManager.SetActive(this._bg, false);
			App.Core.GameObjectManager.GOManager.SetActive(this._bgBlack, false);
			App.Core.GameObjectManager.GOManager.SetActive(this._progressBar, false);
			App.Core.GameObjectManager.GOManager.SetActive(this._content2, false);
		}

		protected override void OnShow()
		{
			base.OnShow();
			// LoadRandomLoader fills Bg and returns an offset for the progress bar. The offset is
			// multiplied by DisplayController.FloatMult(1f) and added to the screen centre, and
			// the bar keeps its own z.
			Vector2 vector = AssetManager.AssetLoader.LoadRandomLoader(this._bg);
			vector *= DisplayController.FloatMult(1f);
			this._progressBar.transform.position = new Vector3(DisplayController.CenterX + vector.x, DisplayController.CenterY + vector.y, this._progressBar.transform.position.z);
			App.Core.GameObjectManager.GOManager.SetActive(this._bg, true);
			App.Core.GameObjectManager.GOManager.SetActive(this._bgBlack, false);
			App.Core.GameObjectManager.GOManager.SetActive(this._progressBar, true);
			App.Core.GameObjectManager.GOManager.SetActive(this._content2, false);
		}

		protected override void OnHide()
		{
			base.OnHide();
			// Removing the loaded picture first lets Resources.UnloadUnusedAssets reclaim the
			// background's memory before the next scene.
			App.Core.GameObjectManager.GOManager.DestroyAllGhilds(this._bg);
			Resources.UnloadUnusedAssets();
		}

		protected override void DestructChilds()
		{
			this._labelText.Destruct();
			this._labelText = null;
			this._content = null;
			this._content2 = null;
			this._bg = null;
			this._bgBlack = null;
			this._progressBar = null;
		}

		public void SetText(string text)
		{
			this._labelText.SetText(text, false);
		}

		public void SetPercent(int value)
		{
			// There is no init check here, so call this only after InitChilds has created
			// _progress. Value 50 scales the line to 0.5 on x.
			this._progress.Scale((float)value / 100f, 1.0);
		}

		public void ShowBlockScreen()
		{
			App.Core.GameObjectManager.GOManager.SetActive(this._bg, false);
			App.Core.GameObjectManager.GOManager.SetActive(this._bgBlack, true);
			App.Core.GameObjectManager.GOManager.SetActive(this._progressBar, false);
			App.Core.GameObjectManager.GOManager.SetActive(this._content2, true);
			// The logo path uses the same GOManager prefab prefix as the other Gui resources and
			// is loaded under Content2.
			App.Core.GameObjectManager.GOManager.LoadFromResources("Gui/" + App.Core.GameObjectManager.GOManager.GetPrefabPath() + "GameLogo", this._content2);
		}
	}
}
