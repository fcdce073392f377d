/*
 * Screen that shows the team panel and item panel for a mission. The prefab is loaded from a
 * bundle, child panels are wired once the clip exists, and they are filled only when the shown
 * data is MissionData. On hide it saves the selected combat item and clears the image loader's
 * queue and cache.
 */
using App.Controller.Locations;
using App.Core.GameObjectManager;

namespace App.View.Screens.TeamSelection
{
	public class TeamSelectionScreen : ScreenComponent
	{
		private MissionData _missionData;
		private ItemsPanel _itemsPanel;

		public TeamPanel TeamPanelScript = new TeamPanel();

		public TeamSelectionScreen() : base(string.Empty, 590)
		{
		}

		public override void PreInit()
		{
			SetBundlPrefab("gui", "TeamSelectionWindow");
		}

		protected override void InitChilds()
		{
			// Children can only be located once the prefab clip has been created.
			if (_clip == null) return;

			if (TeamPanelScript == null) TeamPanelScript = new TeamPanel();

			var teamSelection = GOManager.GetChildByName(_clip, "TeamSelection");
			TeamPanelScript.Init(teamSelection);

			var leftPanelContainer = GOManager.GetChildByName(teamSelection, "LeftPanelContainer");
			_itemsPanel = new ItemsPanel(GOManager.GetChildByName(leftPanelContainer, "ItemsContainer"));
		}

		protected override void OnShow()
		{
			base.OnShow();

			Holoville.HOTween.HOTween.Init();

			// Any data that is not MissionData leaves the panels unpopulated and hidden.
			_missionData = _data as MissionData;

			if (_missionData == null)
			{
				return;
			}

			TeamPanelScript.SetMissionData(_missionData);
			TeamPanelScript.Show();
			_itemsPanel.SetActive(true);
		}

		protected override void OnHide()
		{
			base.OnHide();
			// The background screen is hidden as well, and the item panel is deactivated even if
			// OnShow exited early.
			Gui.BackgroundScrn.Hide();
			TeamPanelScript.Hide();
			_missionData = null;
			
			_itemsPanel.SetActive(false);

			App.Controller.Items.ItemController.SaveSelectCombatItem();

			App.Core.ImageManager.ImageLoader.CleanInTurn();
			App.Core.ImageManager.ImageLoader.CleanCashe();
		}

		protected override void DestructChilds()
		{
			if (TeamPanelScript != null)
			{
				TeamPanelScript.Destruct();
			}
			TeamPanelScript = null;

			_itemsPanel.Destruct();
			_itemsPanel = null;
		}
	}
}
