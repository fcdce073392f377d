/*
 * Hosts RechargePanel as a screen at z-index 580. InitChilds creates the panel on the "Recharge"
 * child. OnShow expects a MissionData as the screen data and only then hands it to the panel and
 * shows it, while OnHide hides the panel and background and clears the image loader's queue and
 * cache. DecreasePanelEnergy and GetEnergyItemsLeft let outside code reach the panel's energy
 * counter.
 */
using App.Controller.Locations;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using Holoville.HOTween;
using UnityEngine;

namespace App.View.Screens.Recharge
{
	public class RechargeTeamScreen : ScreenComponent
	{
		private const int DefaultZIndex = 0;

		public RechargePanel RechargePanelScript;
		private MissionData _missionData;

		#region PreInit Method

		public RechargeTeamScreen() : base(string.Empty, 580)
		{
		}

		public override void PreInit()
		{
			this.SetBundlPrefab("gui", "RechargeTeamWindow");
		}

		#endregion

		#region InitChilds Methods

		protected override void InitChilds()
		{
			if (this.RechargePanelScript == null)
			{
				this.RechargePanelScript = new RechargePanel();
			}

			this.RechargePanelScript.Init(GOManager.GetChildByName(this._clip, "Recharge"));

			this._isInit = true;
		}

		#endregion

		#region Show/Hide Methods

		protected override void OnShow()
		{
			base.OnShow();

			// Data that isn't a MissionData, null included, leaves the panel hidden.
			this._missionData = this._data as MissionData;

			if (this._missionData == null)
			{
				return;
			}

			HOTween.Init();

			this.RechargePanelScript.MissionCurrData = this._missionData;
			this.RechargePanelScript.Show();
		}

		protected override void OnHide()
		{
			base.OnHide();

			this.RechargePanelScript.Hide();
			Gui.BackgroundScrn.Hide();

			this._missionData = null;

			ImageLoader.CleanInTurn();
			ImageLoader.CleanCashe();
		}

		#endregion

		/// <summary>
		/// Lowers the counter and then redraws, so the new count and the card states appear
		/// together.
		/// </summary>
		public void DecreasePanelEnergy()
		{
			this.RechargePanelScript.DecreasePanelEnergy();
			this.RechargePanelScript.UpdatePanel();
		}

		public int GetEnergyItemsLeft()
		{
			return this.RechargePanelScript.EnergyLeft;
		}

		#region Destruct Methods

		protected override void DestructChilds()
		{
			if (this.RechargePanelScript != null)
			{
				this.RechargePanelScript.Destruct();
			}
			this.RechargePanelScript = null;
		}

		#endregion
	}
}
