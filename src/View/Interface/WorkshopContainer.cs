/*
 * Shows a workshop entry panel. When the workshop is enabled, the panel is tappable, opens the
 * workshop screen, and shows how many character cards are upgrading along with a countdown for the
 * one that finishes soonest. UpdateView rebuilds the button and recounts the cards, then
 * StartTimer ticks EnterFrame once per second. When the countdown reaches zero, EnterFrame stops
 * the timer and calls UpdateView again. OnHide destroys the button, forgets the tracked card and
 * stops the ticking.
 */
using System;

namespace App.View.Interface
{
	public class WorkshopContainer : App.View.Screens.ScreenPanel
	{
		private UnityEngine.GameObject _countBox;

		private App.Core.ButtonsManager.GestureButton _button;

		private App.View.TKText _countText;

		private App.View.TKText _timeText;

		/// <summary>
		/// This is the upgrading card with the smallest remaining time found by the last
		/// UpdateView, and EnterFrame reads its time on each tick.
		/// </summary>
		private App.Controller.Characters.CharacterData _character;

		private UnityEngine.GameObject _closer;

		private UnityEngine.GameObject _bg;

		private App.View.TKText _title;

		public WorkshopContainer()
		{
		}

		protected override void OnInit()
		{
			base.OnInit();
			this._countBox = App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "CountBox");
			this._countText = new App.View.TKText(App.Core.GameObjectManager.GOManager.GetChildByName(this._countBox, "CountText"), false);
			this._timeText = new App.View.TKText(App.Core.GameObjectManager.GOManager.GetChildByName(this._countBox, "TimeText"), false);
			this._closer = App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "Closer");
			this._bg = App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "Bg");
			this._title = new App.View.TKText(App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "Label"), false);
			this._title.SetText(App.Localization.Lang.Transl("Workshop"), false);
		}

		protected override void OnDestruct()
		{
			base.OnDestruct();
			this._countBox = null;
			this._countText.Destruct();
			this._countText = null;
			this._timeText.Destruct();
			this._timeText = null;
			this._title.Destruct();
			this._title = null;
			this._closer = null;
			this._bg = null;
		}

		public override void UpdateView()
		{
			if (!this.CanUpdateView())
			{
				return;
			}
			// The earlier button is destroyed first, so repeated UpdateView calls do not leave two
			// gesture handlers on the clip.
			if (this._button != null)
			{
				this._button.Destruct();
				this._button = null;
			}
			// When the workshop is disabled, the panel shows the closer, hides the background and
			// title, and returns without creating a button.
			if (!App.Controller.Workshop.WorkshopController.IsEnabledInGame())
			{
				App.Core.GameObjectManager.GOManager.SetActive(this._closer, true);
				App.Core.GameObjectManager.GOManager.SetActive(this._bg, false);
				this._title.SetActive(false);
				return;
			}
			App.Core.GameObjectManager.GOManager.SetActive(this._closer, false);
			this._title.SetActive(true);
			this._button = new App.Core.ButtonsManager.GestureButton(this._clip, new Action(this.OnClickListener), null, null);
			System.Collections.Generic.List<App.Controller.Characters.CharacterData> allCard = App.Controller.Characters.CharactersController.GetAllCard();
			int upgradeCount = 0;
			// This starts at int.MaxValue so the first upgrading card always replaces it. If no
			// card is upgrading, it stays there and no timer starts. Example: upgrade times of 120
			// and 45 give upgradeCount 2, soonestTime 45 and _character set to the 45-second card.
			// On a tie the earlier card in the list is kept, because the comparison is strict.
			int soonestTime = int.MaxValue;
			foreach (App.Controller.Characters.CharacterData current in allCard)
			{
				if (current.IsUpgrade())
				{
					upgradeCount++;
					if (soonestTime > current.UpgradeTime())
					{
						soonestTime = current.UpgradeTime();
						this._character = current;
					}
				}
			}
			App.Core.GameObjectManager.GOManager.SetActive(this._countBox, upgradeCount > 0);
			this._countText.SetText(TextUtils.CurrencyFormat(upgradeCount), false);
			if (soonestTime < int.MaxValue)
			{
				this.StartTimer();
				this._timeText.SetText(TextUtils.SecondsToTime(soonestTime, true), false);
			}
		}

		protected override void OnHide()
		{
			base.OnHide();
			if (this._button != null)
			{
				this._button.Destruct();
				this._button = null;
			}
			this._character = null;
			this.StopTimer();
		}

		private void OnClickListener()
		{
			Gui.ShowScreen(Gui.ScreenType.Workshop, null, true, false, false);
		}

		private void StartTimer()
		{
			// Without a tracked card there is nothing to count down, so no per-second callback is
			// registered.
			if (this._character == null)
			{
				return;
			}
			App.Core.FrameManager.FrameCreator.AddEverySeconds(new Action(this.EnterFrame));
			this.EnterFrame();
		}

		private void StopTimer()
		{
			App.Core.FrameManager.FrameCreator.RemoveEverySeconds(new Action(this.EnterFrame));
		}

		private void EnterFrame()
		{
			int num = this._character.UpgradeTime();
			// At zero or below the upgrade is over, so ticking stops and UpdateView recounts. That
			// recount may pick the next card and start the timer again.
			if (num <= 0)
			{
				this.StopTimer();
				this.UpdateView();
				return;
			}
			this._timeText.SetText(TextUtils.SecondsToTime(num, true), false);
		}
	}
}
