/*
 * Dialog for a research already running: it shows the research details and a live countdown, and
 * offers to finish it at once for donate currency. A per-second FrameCreator callback refreshes
 * the remaining time and the price in the DonateBox on the OK button until time runs out.
 * UnSetContent removes that callback before it destructs the texts the callback writes to.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Core;
using App.Core.GameObjectManager;
using App.Core.FrameManager;
using App.Core.ButtonsManager;
using App.Controller.Laboratory;
using App.Controller.Currency;
using App.Localization;
using App.Core.ScrollManager;
using App.Controller.Items;

namespace App.View.Messages
{
	public class ResearchAccelerate : BaseMessage
	{
		private ResearchData _research;
		private TKText _titleText;
		private TKText _descriptionText;
		private TKText _timeText;
		private TKText _infoText;
		private GameObject _pict;
		private DonateBox _donateBox;

		public ResearchAccelerate()
			: base("Gui/Messages/MessageContent/ResearchAccelerate", "ResearchAccelerate")
		{

		}

		public override void PreInit(){
			SetBundlPrefab("messages", "ResearchAccelerate");
		}

		#region implemented abstract members of BaseMessage

		protected override void SetContent ()
		{
			base.SetContent ();

			SetTitle(Lang.Transl("Researching"));

			GameObject container = GOManager.GetChildByName(_clip, "Content");

			_research = _data.Info["data"] as ResearchData;

			_titleText = new TKText(GOManager.GetChildByName(container, "TitleText"));
			_descriptionText = new TKText(GOManager.GetChildByName(container, "DescriptionText"));
			_timeText = new TKText(GOManager.GetChildByName(container, "TimeText"));
			_infoText = new TKText(GOManager.GetChildByName(container, "InfoText"));
			_infoText.SetText(Lang.Transl("Research in progress:"));

			GameObject itemFace = GOManager.GetChildByName(container, "ItemFace");
			_pict = GOManager.GetChildByName(itemFace, "Pict");
			GOManager.DestroyAllGhilds(_pict);

			if(_research == null) return;

			_titleText.SetText(_research.Title);
			_descriptionText.SetText(_research.Description + "\n" + Lang.Transl("Total time: {0}", TextUtils.SecondsToTime(_research.Duration, true)));

			GOManager.SetParent(_pict, ResearchFace.GetSprite(_research.Face));

			// This price is computed from the time left at opening, with factor 1, and only
			// decides whether the OK button is enabled. The timer later refreshes the displayed
			// price but not the enabled state.
			int price = CurrencyController.GetAcceleratePrice(_research.ResearchTimeLeft(), 1f);
			List<SimpleButton> buttons = SetOkCancelPriceButtons(Lang.Transl("Finish now"), Lang.Transl("Return"), OkListener, HideMessage);
			// The first returned button is the OK button, and its DonateBox child shows the price.
			SimpleButton okButton = buttons[0];

			_donateBox = new DonateBox(GOManager.GetChildByName(okButton.GetComponent(), "DonateBox"));
			bool canBuy = CurrencyController.CanBuyDonate(price);
			okButton.SetEnable(canBuy);

			int timeLeft = _research.ResearchTimeLeft();
			// When time has already run out, no timer starts and the time text is left unset.
			if(timeLeft > 0){
				StartTimer();
				UpdateTimeLeft(timeLeft);
			}
		}

		private void StartTimer(){
			FrameCreator.AddEverySeconds(EnterFrame);
			// Runs one tick at once so that the text is correct before the first second passes.
			EnterFrame();
		}

		private void StopTimer(){
			FrameCreator.RemoveEverySeconds(EnterFrame);
		}

		private void EnterFrame(){

			int timeLeft = _research.ResearchTimeLeft();
			// At zero or below, the callback removes itself and the last shown time stays in
			// place.
			if(timeLeft <= 0) {
				StopTimer();
			} else {
				UpdateTimeLeft(timeLeft);
			}
		}

		private void UpdateTimeLeft(int time){
			_timeText.SetText(Lang.Transl("Time left: {0}", TextUtils.SecondsToTime(time, true)));
			// The price is recomputed from the current remaining time, so it follows the countdown
			// on each tick.
			_donateBox.SetPrice(CurrencyController.GetAcceleratePrice(_research.ResearchTimeLeft(), 1f), CurrencyController.GetDonateInUser());
		}

		private void OkListener(object obj = null){
			if(_research == null) return;
			ResearchController.AccelerateResearch(_research);
			HideMessage(obj);
		}

		protected override void UnSetContent (){
			base.UnSetContent ();

			// Stops the per-second callback so it no longer reads _research or writes to the texts
			// after they are cleared below.
			StopTimer();

			_research = null;

			GOManager.DestroyAllGhilds(_pict);
			_pict = null;

			_titleText.Destruct();
			_titleText = null;

			_descriptionText.Destruct();
			_descriptionText = null;

			_timeText.Destruct();
			_timeText = null;

			_infoText.Destruct();
			_infoText = null;

			_donateBox.Destruct();
			_donateBox = null;
		}

		#endregion
	}
}
