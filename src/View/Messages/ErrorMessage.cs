/*
 * Shows an error report with a single Reload button. The text comes from the message data's "text"
 * entry when present, otherwise from the translated default. The button restarts the game through
 * AppController.ReloadGame instead of closing the message.
 */
using UnityEngine;
using App.Core.DisplayManager;
using App.Core;
using App.Localization;
using App.Core.GameObjectManager;
using App.Controller.Loader;

namespace App.View.Messages
{
    /// <summary>
    /// Окно с отчетом об ошибке и кнопкой перезагрузить
    /// </summary>
    public class ErrorMessage : BaseMessage
    {
        //Текст
        private TKText _text;

        public ErrorMessage()
            : base("Gui/Messages/MessageContent/ErrorMessage", "ErrorMessage")
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("messages", "ErrorMessage");
        }

        protected override void SetContent()
        {
            base.SetContent();
            // This default is used only when the data has no "text" key. A supplied text is shown
            // untranslated.
            string defErrors = Lang.Transl("Application error");

            SetTitle(Lang.Transl("Message"));
            _text = new TKText(GOManager.GetChildByName(_clip, "InfoText"), true);
            if (_data.Info.ContainsKey("text"))
            {
                defErrors = _data.Info["text"] as string;
            }
            _text.SetText(defErrors, true);

            SetOkButtons(Lang.Transl("Reload"), OnClick);
        }

        private void OnClick(object obj)
        {
            // HideMessage is not called here; the click only triggers the reload.
            AppController.ReloadGame();
        }

        protected override void UnSetContent()
        {
            base.UnSetContent();

            _text.Destruct();
            _text = null;
        }
    }
}
