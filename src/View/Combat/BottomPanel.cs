/*
 * Drives the combat screen's bottom bar. It switches between a default state, an items list and a
 * skill info panel, and shows or hides the Back, Exit and Items buttons to match. Button clicks
 * are passed up to the owning CombatPanel. The public calls ShowItems, SelectWeapoon and Hide
 * change the view. Every view change goes through SetType, then UpdateView, then UpdateButtons.
 * Button visibility is applied through a TaskExecutor queue, so it takes effect after any queued
 * pause rather than at once.
 */
using App.Core;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using UnityEngine;
using App.Controller.Skills;
using App.Core.DisplayManager;
using App.Core.TaskManager;
using App.Localization;
using App.Controller.User;
using App.Controller.Locations;
using App.Controller.Quests;

namespace App.View.Combat
{
	public class BottomPanel
	{
		private GameObject _container;
		private GameObject _content;

		private bool _isShow; //Show all
		private bool _showButtons; //Show container of buttons
		private CombatPanel _combatPanel;

		private ItemsPanel _itemsPanel;
		private InfoPanel _infoPanel;

		private SimpleButton _itemsButton;
		private SimpleButton _backButton;
		private SimpleButton _exitButton;
		private string _hintText = string.Empty;

		/// <summary>
		/// Starts as None, the enum default, so the constructor's UpdateView hides both sub-panels.
		/// </summary>
		private ViewType _currentType;

		private bool _isManualAttack;
		private TaskExecutor _taskExecutor;

		/// <summary>
		/// Read only inside the queued button task, so a mission set before that task runs still
		/// counts. While it is null or its Id is not above zero, Exit and Items stay hidden.
		/// </summary>
		private MissionData _missionData;

		private enum ViewType
		{
			None = 0,
			Default = 1,
			Items = 2,
			Info = 3
		}

		public BottomPanel(GameObject container, CombatPanel combatPanel)
		{
			_container = container;
			_content = _container.GetChildByName("Content");
			_combatPanel = combatPanel;


			_itemsButton = Core.ButtonsManager.Buttons.Add(_container.GetChildByName("ItemsButton"), ItemsListener);
			_exitButton = Core.ButtonsManager.Buttons.Add(_container.GetChildByName("ExitButton"), ExitListener);
			_backButton = Core.ButtonsManager.Buttons.Add(_container.GetChildByName("BackButton"), BackListener);

			_itemsButton.SetLabel(Lang.Transl("Items"));
			_exitButton.SetLabel(Lang.Transl("Exit"));
			_backButton.SetLabel(Lang.Transl("Back"));

			_itemsPanel = new ItemsPanel(_content.GetChildByName("ItemsPanel"), _combatPanel);
			_infoPanel = new InfoPanel(_content.GetChildByName("InfoPanel"), _combatPanel);
			// The info panel's own control also routes to the combat panel's back handler.
			_infoPanel.SetListener(BackListener);

			_taskExecutor = new TaskExecutor();
			UpdateView();
			UpdateButtons();
		}

		private void BackListener(object obj)
		{
			_combatPanel.BackListener();
		}

		private void ExitListener(object obj)
		{
			_combatPanel.ExitListener();
		}

		private void ItemsListener(object obj)
		{
			_combatPanel.ShowItems();
			// Reports the items-panel selection to the trigger system. In this class the view
			// changes to Items only through ShowItems.
			TriggerController.Add("select_panel_items", "0");
		}

		private void SetType(ViewType type)
		{
			// Repeating Info is not skipped, so SelectWeapoon, which loads new skill data first,
			// still re-shows the info panel for a second skill.
			if (_currentType == type && type != ViewType.Info)
			{
				return;
			}
			_currentType = type;
			UpdateView();
		}

		private void UpdateView()
		{
			
			if (_currentType == ViewType.Items)
			{
				_itemsPanel.Show();
				_infoPanel.Hide(true);

			} else
			if (_currentType == ViewType.Info)
			{
				_itemsPanel.Hide(true);
				_infoPanel.Show();
				
			} else
			if (_currentType == ViewType.Default)
			{

				_itemsPanel.Hide(true);
				_infoPanel.Hide(true);
				
			}
			else
			{
				_itemsPanel.Hide(true);
				_infoPanel.Hide(true);
				
			}
			UpdateButtons();
		}

		public void SetManualAttack(bool value)
		{
			_isManualAttack = value;
		}

		public void UpdateButtons()
		{
			// The Info view hides all three buttons. Example: in Items, showButtons and showBack
			// are both true, so only Back is visible. In Default or None, Back is hidden and Exit
			// and Items appear once the tutorial is finished and the mission Id is above zero.
			bool showButtons = _currentType != ViewType.Info;

			bool showBack = _currentType != ViewType.Default && _currentType != ViewType.None;

			// When buttons go from hidden to shown, a pause of 10 is queued before the visibility
			// task. This includes the first call, because _showButtons starts false. Hiding is
			// queued without the pause.
			if (!_showButtons && showButtons)
			{
				_taskExecutor.Pause(10);
			}
			_taskExecutor.AddInstantTask(new TaskAction(delegate
			{
				bool isPve = _missionData != null && _missionData.Id > 0;

				_backButton.SetVisible(showBack && showButtons);
				_exitButton.SetVisible(!showBack && UserController.IsFinishTutorual() && showButtons && isPve);
				_itemsButton.SetVisible(!showBack && UserController.IsFinishTutorual() && showButtons && isPve);
			}), false);
			_showButtons = showButtons;
		}

		public void Destruct()
		{
			_container = null;
			_content = null;
			_combatPanel = null;

			// Unregistering from the shared button registry stops clicks from reaching this
			// destroyed panel's listeners.
			Core.ButtonsManager.Buttons.Remove(_itemsButton);
			_itemsButton = null;
			Core.ButtonsManager.Buttons.Remove(_exitButton);
			_exitButton = null;
			Core.ButtonsManager.Buttons.Remove(_backButton);
			_backButton = null;

			_itemsPanel.Destruct();
			_itemsPanel = null;
			_infoPanel.Destruct();
			_infoPanel = null;

			_taskExecutor.Destruct();
			_taskExecutor = null;

			_missionData = null;
		}
		
		public void SelectWeapoon(SkillData skill)
		{
			// Data is set before the view switch so the info panel shows the new skill when
			// UpdateView calls Show.
			_infoPanel.SetData(skill);
			SetType (ViewType.Info);
		}
		
		public void ShowItems()
		{
			SetType(ViewType.Items);
		}

		public void Hide()
		{
			SetType(ViewType.None);
		}

		public void SetData (MissionData missionData)
		{
			_missionData = missionData;
		}
	}
}
