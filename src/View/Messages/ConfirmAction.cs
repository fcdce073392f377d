/*
 * Shows a confirmation with the text from the message data's "text" entry and Ok/Cancel buttons.
 * Ok registers the caller's OkAction through AddOnCloseAction and then hides the message, while
 * Cancel only hides it.
 */
using UnityEngine;
using App.Core;
using App.Localization;
using App.Core.GameObjectManager;
using App.Controller.Combat;

namespace App.View.Messages
{
    /// <summary>
    /// Простое сообщие с текстом и двумя кнопками
    /// </summary>
    public class ConfirmAction: BaseMessage
    {
        private TKText _text;

        public ConfirmAction()
            : base("Gui/Messages/MessageContent/ConfirmAction", "ConfirmAction")
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("messages", "ConfirmAction");
        }

        protected override void SetContent()
        {
            base.SetContent();

            SetTitle(Lang.Transl("Confirmation"));
            SetOkCancelButtons(Lang.Transl("Ok"), Lang.Transl("Cancel"), OkListener, HideMessage);

            _text = new TKText(GOManager.GetChildByName(_clip, "InfoText"));
            _text.SetText(_data.Info["text"] as string);
        }

        protected override void UnSetContent()
        {
            base.UnSetContent();

            _text.Destruct();
            _text = null;
        }

        private void OkListener(object obj = null)
        {
            // The action is registered before HideMessage is called rather than invoked directly.
            AddOnCloseAction(_data.OkAction);
            HideMessage();
        }
    }
}
