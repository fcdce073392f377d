/*
 * Tells the player a research is required, showing its title, description, level and picture from
 * Info["data"]. When Info["canGoToResearch"] is true, a Research button queues opening the
 * laboratory screen on that research's Id. Otherwise only Close is shown.
 */
using UnityEngine;
using App.Core;
using App.Core.GameObjectManager;
using App.Controller.Laboratory;
using App.Localization;
using App.Core.ScrollManager;
using App.Controller.Items;

namespace App.View.Messages
{
	public class ResearchNeed : BaseMessage
	{

		private ResearchData _research;
		private TKText _titleText;
		private TKText _descriptionText;
		private TKText _infoText;
		private TKText _levelText;
		private GameObject _pict;

		public ResearchNeed()
			: base(string.Empty, "ResearchNeed")
		{
			
		}

		public override void PreInit(){
			SetBundlPrefab("messages", "ResearchNeed");
		}

		#region implemented abstract members of BaseMessage

		protected override void SetContent ()
		{
			base.SetContent ();

			SetTitle(Lang.Transl("Message"));

			_research = _data.Info["data"] as ResearchData;
			// Any value that is not a boxed bool, including null, counts as false.
			bool canGoToResearch = _data.Info["canGoToResearch"] is bool && (bool)_data.Info["canGoToResearch"];

			GameObject container = GOManager.GetChildByName(_clip, "Content");

			_titleText = new TKText(GOManager.GetChildByName(container, "TitleText"));
			_descriptionText = new TKText(GOManager.GetChildByName(container, "DescriptionText"));
			_infoText = new TKText(GOManager.GetChildByName(container, "InfoText"));
			_levelText = new TKText(GOManager.GetChildByName(container, "LevelText"));

			GameObject itemFace = GOManager.GetChildByName(container, "ItemFace");
			_pict = GOManager.GetChildByName(itemFace, "Pict");
			GOManager.DestroyAllGhilds(_pict);

			// Without research data, no texts or buttons are set here.
			if(_research == null) return;

			
			_infoText.SetText(Lang.Transl("You need research"));

			_titleText.SetText(_research.Title);
			_descriptionText.SetText(_research.Description);
			_levelText.SetText(Lang.Transl("Level: {0}", _research.Level));

			GOManager.SetParent(_pict, ResearchFace.GetSprite(_research.Face));

			if(canGoToResearch){
				SetOkCancelButtons(Lang.Transl("Research"), Lang.Transl("Close"), OkListener, HideMessage);
			} else {
				SetOkButtons(Lang.Transl("Close"), HideMessage);
			}
		}

		private void OkListener(object obj){
			// The Id is copied to a local so that the queued action does not read _research, which
			// UnSetContent sets to null when the dialog is torn down.
			int id = _research.Id;
			AddOnCloseAction(()=> {
				Gui.ShowScreen(Gui.ScreenType.Laboratory, id);
				_research = null;
			});

			// Hides after queueing, so the laboratory screen is shown on close.
			HideMessage(null);
		}

		protected override void UnSetContent (){
			base.UnSetContent ();

			_research = null;

			GOManager.DestroyAllGhilds(_pict);
			_pict = null;

			_titleText.Destruct();
			_titleText = null;

			_descriptionText.Destruct();
			_descriptionText = null;

			_infoText.Destruct();
			_infoText = null;

			_levelText.Destruct();
			_levelText = null;

		}

		#endregion
	}
}
