using App.Core.GameObjectManager;
using App.Localization;

namespace App.View.Messages
{
    /// <summary>
    /// A message with a text and one button; ShowMessage.Text may give its title, the button's
    /// label and an action run once the message has closed.
    /// </summary>
    public class TextMessage : BaseMessage
    {
        private TKText _text;

        public TextMessage()
            : base("Gui/Messages/MessageContent/TextMessage", "TextMessage")
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("messages", "TextMessage");
        }

        protected override void SetContent()
        {
            base.SetContent();

            SetTitle(_data.Info.ContainsKey("title") ? _data.Info["title"] as string : Lang.Transl("Message"));
            SetOkButtons(_data.Info.ContainsKey("ok") ? _data.Info["ok"] as string : Lang.Transl("Ok"), OkListener);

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
            AddOnCloseAction(_data.OkAction);
            HideMessage();
        }
    }
}
