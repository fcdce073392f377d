/*
 * Message telling the player they lack currency, showing the text passed in Info["text"] and
 * offering either to open the bank screen or to close.
 */
using App.Core;
using App.Core.GameObjectManager;
using App.Localization;

namespace App.View.Messages
{
	public class NoMoney : BaseMessage
	{
		private TKText _text;

		public NoMoney()
			: base("Gui/Messages/MessageContent/NoMoney", "NoMoney")
		{

		}

		public override void PreInit(){
			SetBundlPrefab("messages", "NoMoney");
		}

		#region implemented abstract members of BaseMessage

		protected override void SetContent ()
		{
			base.SetContent ();

			SetTitle(Lang.Transl("Information"));
			SetOkCancelButtons(Lang.Transl("Bank"), Lang.Transl("Close"), OkListener, HideMessage);

			_text = new TKText(GOManager.GetChildByName( _clip, "InfoText"));
			_text.SetText(_data.Info["text"] as string);
		}

		protected override void UnSetContent ()
		{
			base.UnSetContent ();
			_text.Destruct();
			_text = null;
		}

		private void OkListener(object obj = null){
			// The bank screen is queued as a close action instead of being shown directly, so it
			// opens once the message closes.
			HideMessage();
			AddOnCloseAction(()=> Gui.ShowScreen(Gui.ScreenType.Bank, null));
		}
		#endregion
	}
}
