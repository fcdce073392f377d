/*
 * Runs a laboratory screen with two tabs, research and upgrade, each backed by its own panel that
 * InitChilds creates hidden. OnShow loads a background prefab, builds the two tab buttons and
 * selects the research tab. If data was passed, it also asks the research panel to jump to that
 * research. OnHide undoes these steps. While shown, the screen listens for the ServerResearch
 * event and, like OnCompleteShow, opens the research screen when the controller reports new
 * researches and no dialog is showing.
 */
using System;
using App.View.Messages;
using UnityEngine;
using App.Core.GameObjectManager;
using App.Controller.Laboratory;
using System.Collections.Generic;
using App.Core.FrameManager;
using App.Server;
using App.Localization;
using App.Core.EventManager;

namespace App.View.Screens.Laboratory
{
	public class LaboratoryScreen : ScreenComponent
	{
		private GameObject _content = null;
		private GameObject _typesPanel = null;
		private ShowType _currentType = ShowType.Research;
		private GameObject _bg;
		private GameObject _verticalLine;
		private List<ScreenTypeButton> _typesButton = null;

		private ResearchPanel _researchPanel;
		private UpgradePanel _upgradePanel;

		public enum ShowType : int
		{
			Research,
			Upgrade
		}

		public LaboratoryScreen() : base(String.Empty, 580)
		{
		}
	
		public override void PreInit()
		{	
			SetBundlPrefab("gui", "Laboratory");
		}
		
		public override void Init(int zIndex = 0)
		{
			// Any requested z index is ignored, and the base is always initialised with 0.
			base.Init(0);
		}
		
		protected override void InitChilds()
		{
			_content = GOManager.GetChildByName(_clip, "Content");
			_bg = GOManager.GetChildByName(_content, "Bg");
			_typesPanel = GOManager.GetChildByName(_clip, "TypesPanel");

			_upgradePanel = new UpgradePanel();
			_upgradePanel.Init(GOManager.GetChildByName(_content, "UpgradePanel"));
			_researchPanel = new ResearchPanel();
			_researchPanel.Init(GOManager.GetChildByName(_content, "ResearchPanel"));
			_researchPanel.Hide();
			_upgradePanel.Hide();
			SetCompleteLoadContent(false);
		}

		private void LoadBackground()
		{
			// The load flag lets this run once per show. A second call before UnLoadBackground
			// returns early, so the prefab is not added twice under _bg.
			if(IsCompleteLoadContent())
			{
				return;
			}
			var bgItem = GOManager.Instantiate(GOManager.Load(GOManager.GetPrefabPath() + "Gui/LaboratoryBg"));
			GOManager.SetActive(bgItem, true);
			GOManager.SetParent(_bg, bgItem, true);
			_verticalLine = GOManager.GetChildByName(bgItem, "VerticalLine");
			SetCompleteLoadContent(true);
		}
		
		private void UnLoadBackground()
		{
			if(!IsCompleteLoadContent())
			{
				return;
			}
			GOManager.DestroyAllGhilds(_bg);
			_verticalLine = null;
			// After the background children are destroyed, unused assets are released so the
			// loaded background does not stay in memory between visits.
			Resources.UnloadUnusedAssets();
			SetCompleteLoadContent(false);
		}
	
		protected override void DestructChilds()
		{
			_content = null;
			_typesPanel = null;
			_upgradePanel.Destruct();
			_upgradePanel = null;
			_researchPanel.Destruct();
			_researchPanel = null;
			_bg = null;
			_verticalLine = null;
			SetCompleteLoadContent(false);
		}

		public override void OnCompleteShow()
		{
			base.OnCompleteShow();
			ServerResearchComplete();
		}
		
		protected override void OnShow()
		{
			base.OnShow();
			Gui.BackgroundScrn.Show(false);
			Gui.BackgroundScrn.SetTitle(Lang.Transl("Laboratory"));
			Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, true);
			Gui.BackgroundScrn.SetVisibleTopPanel(true, true);
			AppEvents.AddListener(AppEventType.ServerResearch, ServerResearchComplete);
			_typesButton = new List<ScreenTypeButton>();
			// The button object TypeButton1 carries the Upgrade tab and TypeButton0 carries the
			// Research tab.
			_typesButton.Add(new ScreenTypeButton(GOManager.GetChildByName(_typesPanel, "TypeButton1"), ShowType.Upgrade, SetType, Lang.Transl("Upgrade")));
			_typesButton.Add(new ScreenTypeButton(GOManager.GetChildByName(_typesPanel, "TypeButton0"), ShowType.Research, SetType, Lang.Transl("Research")));
			// The background must load before SetType, because UpdateInfo toggles _verticalLine,
			// which is found inside the loaded prefab.
			LoadBackground();
			SetType(ShowType.Research);
			if(_data != null)
			{
				// Non-int data looks up research id 0. SetData returns early if the lookup gives
				// null.
				var resData = ResearchController.GetResearchById(_data is int ? (int)_data : 0);
				_researchPanel.SetData(resData);
			}
		}
		
		protected override void OnHide()
		{
			base.OnHide();
			Gui.BackgroundScrn.Hide();
			AppEvents.RemoveListener(AppEventType.ServerResearch, ServerResearchComplete);
			_typesButton.ForEach(delegate(ScreenTypeButton e) { e.Destruct(); });
			_typesButton.Clear();
			_typesButton = null;
			UnLoadBackground();
			_researchPanel.Hide();
			_upgradePanel.Hide();
		}
		
		private void ServerResearchComplete()
		{
			List<ResearchData> newResearchItem = ResearchController.GetNewResearches();
			if(newResearchItem != null && newResearchItem.Count > 0 && !Gui.DialogScrn.IsShow())
			{
				Gui.ShowScreen(Gui.ScreenType.Research, newResearchItem);
			}
		}
		
		public void SetType(object data)
		{
			// A payload that is not a ShowType keeps the current tab but still updates the buttons
			// and panels.
			_currentType = data is ShowType ? (ShowType)data : _currentType;
			UpdateTypeButtons();
			UpdateInfo();
		}
		
		private void UpdateTypeButtons()
		{
			foreach (var item in _typesButton)
			{
				// A button whose data is not a ShowType is treated as the Research button.
				ShowType getData = (ShowType)(item.GetData() is ShowType ? item.GetData() : ShowType.Research);
				item.SetActive(!(getData == _currentType));
			}
		}

		protected override void UpdateInfo()
		{
			// The two switches decide each panel on its own. Research shows only the research
			// panel, while Upgrade shows only the upgrade panel plus the vertical line, which is
			// hidden first for every case.
			GOManager.SetActive(_verticalLine, false);
			switch(_currentType)
			{
				case ShowType.Research:
					_researchPanel.Show();
				break;
				default: _researchPanel.Hide(); break;
			}
			switch(_currentType)
			{
				case ShowType.Upgrade:
					_upgradePanel.Show();
					GOManager.SetActive(_verticalLine, true);
				break;
				default: _upgradePanel.Hide(); break;
			}
		}
	}
}
