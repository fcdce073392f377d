/*
 * Hangar screen that finds its Content child and manages the shared background. Showing it
 * displays the background with a localized title and every top and bottom bar part. Hiding it
 * hides the background and asks Unity to unload unused assets.
 */
namespace App.View.Screens.Hangar
{
    public class HangarScreen : ScreenComponent
    {
        private UnityEngine.GameObject _content;

        public HangarScreen() : base(string.Empty, 580)
        {

        }

        public override void PreInit()
        {
            this.SetBundlPrefab("gui", "Hangar");
        }

        public override void Init(int zIndex = 0)
        {
            base.Init(0);
        }

        protected override void InitChilds()
        {
            _content = App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "Content");

        }

        protected override void DestructChilds()
        {
            _content = null;

        }

        protected override void OnShow()
        {
            base.OnShow();

            Gui.BackgroundScrn.Show();
            Gui.BackgroundScrn.SetTitle(App.Localization.Lang.Transl("Hangar"));
            Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, true);
            Gui.BackgroundScrn.SetVisibleTopPanel(true, true);


        }


        protected override void OnHide()
        {
            base.OnHide();
            Gui.BackgroundScrn.Hide();
            // Unloading runs after the background is hidden, freeing assets the hangar no longer
            // references.
            UnityEngine.Resources.UnloadUnusedAssets();
        }
    }
}
