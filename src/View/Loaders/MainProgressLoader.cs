/*
 * Drives the main loading screen: a version label, a percentage text with a progress line scaled
 * horizontally, and an info text used while extra content bundles download. StartLoadBundles can
 * swap the percentage display for the info text. ProgressLoadBundles updates that text, and
 * CompleteLoadBundles switches back to the percentage display.
 */
using App.Core;
using App.Core.FrameManager;

namespace App.View.Loaders
{
    public class MainProgressLoader : App.View.VisualComponent
    {
        private string _waitText = string.Empty;

        private App.View.TKText _infoText;

        private App.View.TKText _percentText;

        private App.View.TKTiledSprite _progress;

        private bool _isShowHint;

        private bool _newerShowHint;

        private UnityEngine.GameObject _progressBar;

        private App.View.TKText _versionText;

        public MainProgressLoader() : base(string.Empty)
        {
        }

        public override void PreInit()
        {
            // The prefab path puts GOManager's prefab path prefix between "Gui/" and "MainLoader".
            this.SetPathPrefab("Gui/" + Core.GameObjectManager.GOManager.GetPrefabPath() + "MainLoader");
        }

        protected override void InitChilds()
        {

            _versionText = new App.View.TKText(Core.GameObjectManager.GOManager.GetChildByName(_clip, "VersionText"), false);
            _versionText.SetText("ver. " + Config.Version, false);

            UnityEngine.GameObject content = Core.GameObjectManager.GOManager.GetChildByName(_clip, "Content");
            _percentText = new App.View.TKText(Core.GameObjectManager.GOManager.GetChildByName(content, "Percent"), false);
            _infoText = new App.View.TKText(Core.GameObjectManager.GOManager.GetChildByName(content, "InfoText"), false);
            _infoText.SetActive(false);
            // The waiting message is translated once here and reused by every ProgressLoadBundles
            // call.
            _waitText = App.Localization.Lang.Transl("Downloading additional content.\nPlease wait a few minutes");

            _progressBar = Core.GameObjectManager.GOManager.GetChildByName(content, "ProgressBar");
            _progress = new App.View.TKTiledSprite(Core.GameObjectManager.GOManager.GetChildByName(_progressBar, "Line"));

            _newerShowHint = false;
            SetPercent(0);
        }

        protected override void DestructChilds()
        {
            _percentText.Destruct();
            _percentText = null;
            _infoText.Destruct();
            _infoText = null;
            _progress.Destruct();
            _progress = null;
            _progressBar = null;
            _versionText.Destruct();
            _versionText = null;
        }

        public void SetPercent(int value)
        {
            // Calls made before the component is initialized are ignored, because the text and
            // sprite objects are created in InitChilds.
            if (!_isInit)
            {
                return;
            }
            _percentText.SetText(value + "%", false);
            // The line is scaled along x only, so value 45 gives a 0.45 width factor and 100 gives
            // the full width.
            _progress.Scale(value / 100f, 1);
        }

        public void StartLoadBundles(bool hide)
        {
            UnityEngine.Debug.Log("StartLoadBundles");
            // When hide is true, only the info text is shown and the percentage and bar are
            // hidden; false does the opposite. The info text is then reset to the wait message
            // with 0%.
            _infoText.SetActive(hide);
            _percentText.SetActive(!hide);
            _progressBar.SetActive(!hide);
            ProgressLoadBundles(0);
        }

        public void ProgressLoadBundles(float percent)
        {
            // The null check makes calls after DestructChilds, or before InitChilds, do nothing.
            if (_infoText == null)
            {
                return;
            }
            // Example: percent 40 produces the wait message, a new line, then "40%".
            _infoText.SetText(_waitText + "\n" + percent + "%", false);
        }

        public void CompleteLoadBundles()
        {
            UnityEngine.Debug.Log("CompleteLoadBundles");
            if (_infoText == null)
            {
                return;
            }
            _infoText.SetActive(false);
            _percentText.SetActive(true);
            _progressBar.SetActive(true);
        }
            
        
    }
}
