/*
 * Same confirmation flow as Research but without a required-items panel. It shows the ResearchData
 * from Info["data"] with its duration and price, and maps the CanResearch code to Learn, to
 * Upgrade plus Close, or to Close alone. Learn calls StartResearch, Upgrade queues the laboratory
 * upgrade for after the dialog closes, and UnSetContent destructs the texts and picture made in
 * SetContent.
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
	public class ResearchWithoutItems : BaseMessage
	{
		private ResearchData _research;
		private TKText _titleText;
		private TKText _descriptionText;
		private TKText _errorText;
		private GameObject _pict;

		public ResearchWithoutItems()
			: base("Gui/Messages/MessageContent/ResearchWithoutItems", "ResearchWithoutItems")
		{

		}

		public override void PreInit(){
			SetBundlPrefab ("messages", "ResearchWithoutItems");
		}

		#region implemented abstract members of BaseMessage

		protected override void SetContent ()
		{
			base.SetContent ();

			SetTitle(Lang.Transl("Research"));

			_research = _data.Info["data"] as ResearchData;

			GameObject container = GOManager.GetChildByName(_clip, "Container");

			_titleText = new TKText(GOManager.GetChildByName(container, "TitleText"));
			_descriptionText = new TKText(GOManager.GetChildByName(container, "DescriptionText"));
			_errorText = new TKText(GOManager.GetChildByName(container, "ErrorText"));

			GameObject itemFace = GOManager.GetChildByName(container, "ItemFace");
			_pict = GOManager.GetChildByName(itemFace, "Pict");
			// Removes any picture left from a previous showing.
			GOManager.DestroyAllGhilds(_pict);


			// With no research, the texts stay unset and no buttons are added here.
			if(_research == null) {
				Debug.Log("_research is null");
				return;
			}

			// The result drives both the error text and which buttons appear below.
			int canResearch = ResearchController.CanResearch(_research);
			_titleText.SetText(_research.Title);
			_descriptionText.SetText(_research.Description + "\n" + Lang.Transl("Total time: {0}", TextUtils.SecondsToTime(_research.Duration, true)));

			GOManager.SetParent(_pict, ResearchFace.GetSprite(_research.Face));

			CurrencyBox priceBox = new CurrencyBox(GOManager.GetChildByName(container, "PriceContainer"));
			priceBox.SetPrice(_research.Currency);

			// Example: code 0 hides the error text and offers Learn; code 3 shows the error and
			// offers Upgrade; any other non-zero code shows the error with Close only.
			if(canResearch == 0){
				SetOkCancelButtons(Lang.Transl("Learn"), Lang.Transl("Close"), OkListener, HideMessage);
				_errorText.SetActive(false);
			} else {
				_errorText.SetText(ResearchController.GetErrorText(canResearch, _research));
				_errorText.SetActive(true);

				// Only code 3 leads to the laboratory upgrade; every other error leaves Close as
				// the sole button.
				if(canResearch == 3){
					SetOkCancelButtons(Lang.Transl("Upgrade"), Lang.Transl("Close"), UpgradeLabListener, HideMessage);
				} else {
					SetOkButtons(Lang.Transl("Close"), HideMessage);
				}
			}
		}

		private void UpgradeLabListener(object obj = null){
			AddOnCloseAction(LaboratoryController.OpenUpgradeLaboratory);
			HideMessage(obj);
		}

		private void OkListener(object obj = null){
			// Ignores the click when no research was loaded.
			if(_research == null) return;
			ResearchController.StartResearch(_research);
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
