/*
 * Shows the team's cards before a mission, marks who lacks energy, and starts combat once every
 * card has enough. OnInit finds the child objects and wires the buttons once. OnShow rebuilds one
 * RechargeItem per pivot, fills the items through GetCurrTeam, and refreshes the counter and the
 * start button. The owning screen must set MissionCurrData before Show, because the energy checks
 * read its Energy. Starting combat queues an animation, the energy deduction and the scene change
 * on a TaskExecutor, and _combatStarted holds the start button still while that runs.
 */
using System.Collections.Generic;
using App.Controller.Characters;
using App.Controller.Combat;
using App.Controller.Items;
using App.Controller.Locations;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Core.TaskManager;
using App.Data;
using App.Localization;
using App.Social;
using App.View.Messages;
using UnityEngine;

namespace App.View.Screens.Recharge
{
	public class RechargePanel : ScreenPanel
	{
		/// <summary>
		/// Count of item 10007 read in OnShow; after that it only changes through
		/// DecreasePanelEnergy and is not re-read.
		/// </summary>
		public int EnergyLeft;
		/// <summary>
		/// Set once the combat sequence is queued so UpdateStartButton stops changing the button;
		/// reset on every OnShow.
		/// </summary>
		private bool _combatStarted;

		/// <summary>
		/// Rebuilt from the pivots on each show and emptied on hide, so it holds items only while
		/// the panel is shown.
		/// </summary>
		private List<RechargeItem> _rechargeItemsList = new List<RechargeItem>();
		private GameObject _rechargePivots;

		private SimpleButton _addEnergy;
		private SimpleButton _askEnergy;
		private GestureButton _startButton;
		private TKText _energyLeftCount;

		/// <summary>
		/// Runs the queued combat steps in order; created once in OnInit and destructed in
		/// OnDestruct.
		/// </summary>
		private TaskExecutor _taskExecutor;

		public MissionData MissionCurrData;

		protected override void OnInit()
		{
			// task executor
			this._taskExecutor = new TaskExecutor();

			#region Card Containers

			var c1 = GOManager.GetChildByName(this._clip, "PivotsContainer");

			#endregion

			#region Add Energy Container

			var c2 = GOManager.GetChildByName(this._clip, "AddEnergyContainer");
			var addEnergy = GOManager.GetChildByName(c2, "AddEnergybutton");
			var askEnergy = GOManager.GetChildByName(c2, "AskEnergybutton");

			#endregion

			#region Start Fight Container

			var c3 = GOManager.GetChildByName(this._clip, "Fight");
			var titleMesh = GOManager.GetChildByName(this._clip, "Title").GetComponent<tk2dTextMesh>();
			// The energy counter sits under the add-energy container, not the fight container.
			this._energyLeftCount = new TKText(GOManager.GetChildByName(c2, "EnergyLeft"), false);

			titleMesh.text =
				Lang.Transl("Mecha requires ENERGY, which restores over time.\n You can  use ENERGY RECHARGE ITEMS to fill it up to FULL instantly.");

			#endregion

			// init pivots
			this._rechargePivots = GOManager.GetChildByName(c1, "RechargePivots");

			// The whole "Fight" object acts as the start button, and UpdateStartButton drives
			// whether it is active.
			this._startButton = new GestureButton(
				c3,
				this.StartButtonListener,
				null
			);

			#region AddEnergy/AskEnergy buttons init

			#region AddEnergy button

			this._addEnergy = Buttons.Add(addEnergy, this.AddEnergy);

			#endregion

			#region AskEnergy button

			this._askEnergy = Buttons.Add(askEnergy, this.AskEnergy);

			#endregion

			#endregion
		}

		#region Add Energy Methods

		public void AddEnergy(object obj = null)
		{
			Gui.ShowScreen(Gui.ScreenType.Energy);
		}

		/// <summary>
		/// With a loaded social session this sends an energy request; otherwise it only starts
		/// login, and nothing here repeats the request after login.
		/// </summary>
		public void AskEnergy(object obj = null)
		{
			Debug.Log("Ask for energy");

			if (SocialApi.Data.IsLoad)
			{
				SocialApi.AskEnergy();
			}
			else
			{
				SocialApi.Login();
			}
		}

		#endregion

		/// <summary>
		/// Enables the start button only if every filled card has enough energy. Null items, empty
		/// cards and a missing mission are skipped, so they never block it, and nothing changes
		/// once combat is starting.
		/// </summary>
		public void UpdateStartButton()
		{
			if (this._startButton == null)
			{
				return;
			}

			if (this._rechargeItemsList == null)
			{
				return;
			}
			if (this._combatStarted)
			{
				return;
			}

			var flag = true;

			foreach (var item in this._rechargeItemsList)
			{
				if (item != null)
				{
					if (this.MissionCurrData != null)
					{
						if (item.GetCharData() != null)
						{
							// A card is ready when a tenth of its energy reaches the mission cost:
							// energy 300 gives 30, so a mission costing 40 fails and disables the
							// button, while one costing 30 passes.
							if (item.GetCharData().GetEnergy() * 0.1f < this.MissionCurrData.Energy)
							{
								flag = false;
								break;
							}
						}
					}
				}
			}

			this._startButton.SetActivate(flag);
		}

		protected override void OnShow()
		{
			// Items from the previous show were destructed in OnHide; clearing here also covers
			// the first show.
			this._rechargeItemsList.Clear();

			// init card pivots
			for (var i = 1; i < this._rechargePivots.transform.childCount + 1; i++)
			{
				var item = GOManager.GetChildByName(this._rechargePivots, "RechargePivot" + i);

				if (item != null)
				{
					this._rechargeItemsList.Add(new RechargeItem(item));
				}
			}

			this._combatStarted = false;

			Gui.BackgroundScrn.Show();
			Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, true);
			Gui.BackgroundScrn.SetVisibleTopPanel(false);
			Gui.BackgroundScrn.SetTitle("RECHARGE TEAM");

			// The item count is read fresh on every show; later changes go through
			// DecreasePanelEnergy.
			this.EnergyLeft = ItemController.CountItems(10007);
			this._energyLeftCount.SetText("x " + this.EnergyLeft, false);

			// Cards must be filled before the button check, because UpdateStartButton reads each
			// item's character data.
			this.GetCurrTeam();

			this.UpdateStartButton();
		}

		/// <summary>
		/// Redraws the counter and every card from the current data, then re-evaluates the start
		/// button.
		/// </summary>
		public void UpdatePanel()
		{
			if (this._energyLeftCount == null)
			{
				return;
			}

			if (this._rechargeItemsList == null)
			{
				return;
			}

			this._energyLeftCount.SetText("x " + this.EnergyLeft, false);
			this._rechargeItemsList.ForEach(e => e.UpdateButton());
			this._rechargeItemsList.ForEach(e => e.UpdateWholeItem(e.GetCharData()));
			this._rechargeItemsList.ForEach(e => e.UpdateItemRedBars(this.MissionCurrData.Energy));
			this.UpdateStartButton();
		}

		/// <summary>
		/// Lowers only the local counter, clamped at zero; UpdatePanel must follow for the new
		/// value to appear.
		/// </summary>
		public void DecreasePanelEnergy()
		{
			this.EnergyLeft--;
			if (this.EnergyLeft < 0)
			{
				this.EnergyLeft = 0;
			}
		}
		/// <summary>
		/// Repeats the readiness test from UpdateStartButton at click time. On success it disables
		/// the button and shows the gesture blocker so no more input arrives while the combat
		/// sequence runs.
		/// </summary>
		public void StartButtonListener()
		{
			var flag = true;

			foreach (var item in this._rechargeItemsList)
			{
				if (item != null)
				{
					if (this.MissionCurrData != null)
					{
						if (item.GetCharData() != null)
						{
							if (item.GetCharData().GetEnergy() * 0.1f < this.MissionCurrData.Energy)
							{
								flag = false;
								break;
							}
						}
					}
				}
			}

			if (flag)
			{
				this.StartCombatTask();

				this._startButton.SetActivate(false);
				Gui.GestureBlock.Show();
			}
			else
			{
				ShowMessage.Text("Charge your team !");
			}
		}

		/// <summary>
		/// Queues the energy animation, a pause of 20, the energy deduction, a pause of 75, and the
		/// move to combat. The BlockRechargeTimeApear calls run at once rather than through the
		/// executor.
		/// </summary>
		private void StartCombatTask()
		{
			this._combatStarted = true;

			this._taskExecutor.AddInstantTask(new TaskAction(this.PlayCustomTeamEnergy));
			this._taskExecutor.Pause(20);
			this._taskExecutor.AddInstantTask(new TaskAction(this.DecreaseTeamEnergy));

			foreach (var item in this._rechargeItemsList)
			{
				item.BlockRechargeTimeApear();
			}

			this._taskExecutor.Pause(75);

			this._taskExecutor.AddInstantTask(new TaskAction(this.StartCombat));
		}

		/// <summary>
		/// Last queued step; hides the gesture blocker that StartButtonListener showed, then leaves
		/// for combat.
		/// </summary>
		public void StartCombat()
		{
			Gui.GestureBlock.Hide();
			CombatController.GotoCombat(this.MissionCurrData);
		}

		/// <summary>
		/// Takes the mission cost from each active card's character and skips the ally NPC, so only
		/// the player's own team pays. Each card view is then refreshed with the changed data.
		/// </summary>
		private void DecreaseTeamEnergy()
		{
			if (this.MissionCurrData == null)
			{
				return;
			}

			foreach (var item in this._rechargeItemsList)
			{
				if (item.Active && !item.GetCharData().IsAllyNpc)
				{
					item.GetCharData().UseEnergy(this.MissionCurrData.Energy);

					var cardUpdate = item.Card.GetComponent<CardUpdate>();
					cardUpdate.UpdateCharData(item.GetCharData());
				}
			}
		}

		/// <summary>
		/// Plays the energy animation on every active card, including the ally NPC that
		/// DecreaseTeamEnergy skips.
		/// </summary>
		private void PlayCustomTeamEnergy()
		{
			if (this.MissionCurrData == null)
			{
				return;
			}

			foreach (var item in this._rechargeItemsList)
			{
				if (item.Active)
				{
					item.CardObj.PlayCustomEnergy(this.MissionCurrData.Energy);
				}
			}
		}

		/// <summary>
		/// Builds the display order: the mission's ally NPC first if there is one, then the team
		/// members that aren't null. Example: an ally plus two members over four pivots fills items
		/// 0 to 2 and clears item 3. If there is nobody, the items are left as they are.
		/// </summary>
		public void GetCurrTeam()
		{
			var charDataList = new List<CharacterData>(AppData.UserTeam.GetCharList());
			var charDataListWithAllyNpc = new List<CharacterData>();

			if (this.MissionCurrData.AllyNpc != null)
			{
				charDataListWithAllyNpc.Add(this.MissionCurrData.AllyNpc);
			}

			foreach (var item in charDataList)
			{
				if (item != null)
				{
					charDataListWithAllyNpc.Add(item);
				}
			}

			charDataList.Clear();

			charDataList = new List<CharacterData>(charDataListWithAllyNpc);

			if (charDataList.Count > 0)
			{
				var j = 0;

				foreach (var item in this._rechargeItemsList)
				{
					if (charDataList.Count > j)
					{
						item.UpdateWholeItem(charDataList[j]);
						item.UpdateItemRedBars(this.MissionCurrData.Energy);
					}
					else
					{
						item.UpdateWholeItem(null);
					}
					j++;
				}
			}
		}

		/// <summary>
		/// Drops the mission so the next show needs a fresh one, and destructs every item built in
		/// OnShow.
		/// </summary>
		protected override void OnHide()
		{
			this.MissionCurrData = null;

			if (this._rechargeItemsList != null)
			{
				this._rechargeItemsList.ForEach(e => e.Destruct());
				this._rechargeItemsList.Clear();
			}
		}

		/// <summary>
		/// Releases the buttons and the executor created in OnInit.
		/// </summary>
		protected override void OnDestruct()
		{
			if (this._startButton != null)
			{
				this._startButton.Destruct();
			}
			this._startButton = null;

			Buttons.Remove(this._addEnergy);
			if (this._addEnergy != null)
			{
				this._addEnergy.Destruct();
			}
			this._addEnergy = null;

			Buttons.Remove(this._askEnergy);
			if (this._askEnergy != null)
			{
				this._askEnergy.Destruct();
			}
			this._askEnergy = null;

			if (this._taskExecutor != null)
			{
				this._taskExecutor.Destruct();
			}
			this._taskExecutor = null;
		}
	}
}
