/*
 * Asks the player to download additional asset bundles for the level stored under "level" in the
 * message data. The Load button disables itself and starts AssetLoader.LoadBundlesInLevel.
 * Progress callbacks rewrite the title with a rounded-up percentage, and the completion callback
 * closes the message.
 */
using UnityEngine;
using App.Core.DisplayManager;
using App.Core;
using App.Localization;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using App.Controller.Loader;
using AssetManager;

namespace App.View.Messages
{
    public class LoadContent: BaseMessage
    {
        private TKText _titleText;
        private TKText _infoText;

        private int _level;

        private SimpleButton _okButton;

        /// <summary>
        /// The resource path is empty; PreInit names the bundle prefab.
        /// </summary>
        public LoadContent()
            : base("", "LoadContent")
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("messages", "LoadContent");
        }

        protected override void SetContent()
        {
            base.SetContent();

            SetTitle(Lang.Transl("Message"));

            _titleText = new TKText(GOManager.GetChildByName(_clip, "TitleText"));
            _titleText.SetText(Lang.Transl("You need to load additional content"));

            _infoText = new TKText(GOManager.GetChildByName(_clip, "InfoText"));
            _infoText.SetText(Lang.Transl("This may take a while without a Wi-Fi connection"));

            // The value is unboxed as an int, so the cast throws if it is not a boxed int.
            _level = (int)_data.Info["level"];
            
            _okButton = SetOkButtons(Lang.Transl("Load"), Load);
        }

        private void Load(object obj)
        {
            // The button is disabled first so a second click cannot start another download.
            _okButton.SetEnable(false);
            AssetLoader.LoadBundlesInLevel(_level, OnCompleteLoad, OnProgress);
        }

        private void OnProgress(float percent)
        {
            // The percentage is rounded up, so 42.1 shows 43.
            _titleText.SetText(Lang.Transl("Content download\n{0}%", Mathf.Ceil(percent).ToString()));
        }

        private void OnCompleteLoad()
        {
            HideMessage();
        }

        protected override void UnSetContent()
        {
            base.UnSetContent();
            _titleText.Destruct();
            _titleText = null;
            _infoText.Destruct();
            _infoText = null;

            // Only the reference is dropped, because the button came from SetOkButtons.
            _okButton = null;
        }

    }
}
