/*
 * Read-only research dialog: it shows the title, description and picture of the ResearchData in
 * Info["data"] and explains why the research cannot be started now. Only Close is offered, except
 * for CanResearch code 3, which also offers opening the laboratory upgrade after the dialog hides.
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
	public class ResearchInfo : BaseMessage
	{
		private ResearchData _research;
		private TKText _titleText;
		private TKText _descriptionText;
		private TKText _errorText;
		private GameObject _pict;

		public ResearchInfo()
			: base("Gui/Messages/MessageContent/ResearchInfo", "ResearchInfo")
		{

		}

		public override void PreInit(){
			SetBundlPrefab("messages", "ResearchInfo");
		}

		#region implemented abstract members of BaseMessage

		protected override void SetContent ()
		{
			base.SetContent ();

			SetTitle(Lang.Transl("Research"));

			GameObject container = GOManager.GetChildByName(_clip, "Content");

			_research = _data.Info["data"] as ResearchData;

			_titleText = new TKText(GOManager.GetChildByName(container, "TitleText"));
			_descriptionText = new TKText(GOManager.GetChildByName(container, "DescriptionText"));
			_errorText = new TKText(GOManager.GetChildByName(container, "ErrorText"));

			GameObject itemFace = GOManager.GetChildByName(container, "ItemFace");
			_pict = GOManager.GetChildByName(itemFace, "Pict");
			GOManager.DestroyAllGhilds(_pict);

			// Without research data, the dialog is left with empty texts and no buttons set here.
			if(_research == null) return;
			_titleText.SetText(_research.Title);
			_descriptionText.SetText(_research.Description);

			GOManager.SetParent(_pict, ResearchFace.GetSprite(_research.Face));

			// A research at or above MaxLevel that is also complete is reported as maxed out, and
			// CanResearch is not consulted.
			if(_research.Level >= _research.MaxLevel && _research.IsComplete()){
				_errorText.SetText(Lang.Transl("Maximum level of research has been reached"));
				SetOkButtons(Lang.Transl("Close"), HideMessage);
				return;
			}

			int canResearch = ResearchController.CanResearch(_research);

			// Unlike Research, the error text is written for every code, including 0.
			_errorText.SetText(ResearchController.GetErrorText(canResearch, _research));

			if(canResearch == 3){
				SetOkCancelButtons(Lang.Transl("Upgrade"), Lang.Transl("Close"), UpgradeLabListener, HideMessage);
			} else {
				SetOkButtons(Lang.Transl("Close"), HideMessage);
			}

		}

		private void UpgradeLabListener(object obj = null){
			// Queued before hiding so that the upgrade screen opens once the dialog is closed.
			AddOnCloseAction(LaboratoryController.OpenUpgradeLaboratory);
			HideMessage(obj);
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

			_errorText.Destruct();
			_errorText = null;
		}

		#endregion
	}
}
