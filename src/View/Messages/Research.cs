/*
 * Research confirmation dialog. It reads a ResearchData from Info["data"] and shows its title,
 * description with total duration, picture, price and required items, then picks buttons from the
 * CanResearch result. Learn starts the research through ResearchController, and Upgrade queues the
 * laboratory upgrade screen for after the dialog closes. UnSetContent releases the texts, the
 * picture and the items panel that SetContent created.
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
	public class Research : BaseMessage
	{
		private ResearchData _research;
		private TKText _titleText;
		private TKText _descriptionText;
		private TKText _errorText;
		private GameObject _pict;
		private NeedItemsPanel _needItemsPanel;

		public Research()
			: base("Gui/Messages/MessageContent/Research", "Research")
		{

		}

		public override void PreInit(){
			SetBundlPrefab("messages", "Research");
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
			// Clears any picture left from a previous showing before a new one is attached.
			GOManager.DestroyAllGhilds(_pict);

			// With no research, the texts stay unset and no buttons are added here.
			if(_research == null){
				Debug.Log("_research is null");
				return;
			}
			int canResearch = ResearchController.CanResearch(_research);
			_titleText.SetText(_research.Title);
			_descriptionText.SetText(_research.Description + "\n" + Lang.Transl("Total time: {0}", TextUtils.SecondsToTime(_research.Duration, true)));

			GOManager.SetParent(_pict, ResearchFace.GetSprite(_research.Face));

			CurrencyBox priceBox = new CurrencyBox(GOManager.GetChildByName(container, "PriceContainer"));
			priceBox.SetPrice(_research.Currency);

			// Code 0 allows learning. Any other code shows ResearchController's error text, and
			// code 3 also offers the laboratory upgrade instead of Close alone.
			if(canResearch == 0){
				SetOkCancelButtons(Lang.Transl("Learn"), Lang.Transl("Close"), OkListener, HideMessage);
				_errorText.SetActive(false);
			} else {
				_errorText.SetText(ResearchController.GetErrorText(canResearch, _research));
				_errorText.SetActive(true);

				if(canResearch == 3){
					SetOkCancelButtons(Lang.Transl("Upgrade"), Lang.Transl("Close"), UpgradeLabListener, HideMessage);
				} else {
					SetOkButtons(Lang.Transl("Close"), HideMessage);
				}
			}

			// The items panel is filled for every CanResearch result, including blocked ones.
			_needItemsPanel = new NeedItemsPanel(GOManager.GetChildByName(container, "ItemsContainer"));
			_needItemsPanel.SetLabel(Lang.Transl("Required items:"));
			_needItemsPanel.UpdateInfo(_research.NeedItems);
		}

		private void UpgradeLabListener(object obj = null){
			// The upgrade screen is queued before hiding so that it opens after the dialog closes.
			AddOnCloseAction(LaboratoryController.OpenUpgradeLaboratory);
			HideMessage(obj);
		}

		private void OkListener(object obj = null){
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

			_needItemsPanel.Destruct();
			_needItemsPanel = null;
		}

		#endregion
	}
}
