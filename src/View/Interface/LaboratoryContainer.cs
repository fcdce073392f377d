/*
 * Panel showing up to two laboratory slots. The slot buttons exist only between show and hide.
 * UpdateView fills them from the in-progress research list and shows as many slot objects as
 * MaxCountResearch allows. When the laboratory is disabled in the game, it shows only the Closer
 * object.
 */
using App.Controller.Laboratory;
using App.Core.ButtonsManager;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.Core.TaskManager;
using App.Localization;
using App.View.Screens;
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Interface
{
	public class LaboratoryContainer : ScreenPanel
	{
		private GameObject _topButtonObj;
		private GameObject _bottomButtonObj;
		private GameObject _closer;
		
		private LaboratoryButton _topButton;
		private LaboratoryButton _bottomButton;
		
		private List<ResearchData> _researchList;
		private TKText             _title;
		
		public LaboratoryContainer() {}
		
		protected override void OnInit()
		{
			base.OnInit();
			
			_title          = new TKText(_clip.GetChildByName("Label"), false);
			_title.SetText(Lang.Transl("Laboratory"), false);
			_topButtonObj    = _clip.GetChildByName("TopButton");
			_bottomButtonObj = _clip.GetChildByName("BottomButton");
			_closer          = _clip.GetChildByName("Closer");
		}
		
		protected override void OnDestruct()
		{
			base.OnDestruct();
			_topButtonObj = null;
			_bottomButtonObj = null;
			_closer = null;
			_title.Destruct();
			_title = null;
		}

		protected override void OnShow()
		{
            
			// The buttons are created before base.OnShow. UpdateView dereferences both of them and
			// OnHide destroys them, so they exist only while the panel is shown.
			_bottomButton = new LaboratoryButton(_bottomButtonObj);
			_topButton    = new LaboratoryButton(_topButtonObj);
			base.OnShow();
		}
		
		public override void UpdateView()
		{
			if(!CanUpdateView()) return;

			if(!LaboratoryController.IsEnabledInGame())
			{
				GOManager.SetActive(_closer, true);
				GOManager.SetActive(_topButtonObj, false);
				GOManager.SetActive(_bottomButtonObj, false);
				_title.SetActive(false);
			}
			else
			{
				GOManager.SetActive(_closer, false);
				_title.SetActive(true);
				
			_researchList = ResearchController.GetResearchInProgress();
			
			int maxCount = ResearchController.MaxCountResearch();
			
			// The bottom slot takes list[0] and the top slot list[1], each getting null when the
			// list is too short. For example, with maxCount 1 and one research, the bottom slot
			// shows it while the top slot is updated empty and hidden below. With maxCount 0, both
			// slots are hidden and neither is updated.
			if(maxCount>=1)
			{
				GOManager.SetActive(_bottomButtonObj, true);
				_bottomButton.UpdateInfo(_researchList.Count>0 ? _researchList[0]:null);
				_topButton.UpdateInfo(_researchList.Count>1 ? _researchList[1]:null);
			}
			else
			{
				GOManager.SetActive(_bottomButtonObj, false);
			}
			
			if(maxCount>=2)
			{
				
				GOManager.SetActive(_topButtonObj, true);
			}
			else
			{	
				GOManager.SetActive(_topButtonObj, false);
			}
			}
		}
		
		protected override void OnHide()
		{
			base.OnHide();
			_bottomButton.Destruct();
			_bottomButton = null;
			_topButton.Destruct();
			_topButton = null;
			_researchList = null;
		}

	}
}
