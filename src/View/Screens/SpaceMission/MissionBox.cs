/*
 * Scroll-list cell for one mission. It finds its child panels once in the constructor and redraws
 * them when UpdateInfo gets a different MissionData. UpdateMissionObj chooses between the locked
 * panel and the open info, binds the start button and rebuilds the reward items. It then fills
 * either the regular mission panel with a blue back or the boss panel with a red back. Both panels
 * share UpdateProgress, which sizes a sliced bar per display type, and Destruct releases the
 * button binding, the reward items and the loaded face.
 */
using UnityEngine;
using System.Collections.Generic;

using App.Core;
using App.Core.ScrollManager;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Core.SpriteManager;
using App.Core.DisplayManager;
using App.Core.ButtonsManager;
using App.Core.HintManager;
using App.Core.InputManager;

using App.Controller.Skills;
using App.Controller.Combat;
using App.Controller.Quests;
using App.Controller.Locations;
using App.Controller.Items;

namespace App.View.Screens.SpaceMission
{
	public class MissionBox : BaseScrollItem
	{		
		List<MissionRewardItem> _itemsList = new List<MissionRewardItem>();
		/// <summary>
		/// Star sprites in order from Star1 to Star5, used to show boss difficulty.
		/// </summary>
		List<tk2dSprite>        _bossStarsList = new List<tk2dSprite>();
		
		public GameObject _clip = null;
		GameObject _missionFace = null;
		GameObject _lockedPanel = null;
		GameObject _generalInfo = null;
		GameObject _missionPanel = null;
		GameObject _bossPanel = null;
		GameObject _bossFace = null;
		GameObject _questMark = null;
		GameObject _reward = null;
		GameObject _beginButton = null;
		GameObject _itemsContainer = null;
		GameObject _itemContainer1 = null;
		GameObject _itemContainer2 = null; 
		GameObject _itemContainer3 = null;
		GameObject _itemContainer4 = null;
		GameObject _windowBack = null;
		GameObject _blueBack = null;
		GameObject _redBack = null;
		GameObject _yellowBack = null;
		
		TKText _missionTitle = null;
		TKText _bossNameText = null;
		TKText _lockText = null;
		
		MissionData _currData = null;
		
		/// <summary>
		/// Multiplier from progress to bar width in sprite units. UpdateProgress resets it for the
		/// display type before each use.
		/// </summary>
		float _progressDmsnPrcnt = 2.36f; 
		
		public MissionBox(GameObject clip) : base(clip)
		{
			_clip = clip;
			_lockedPanel = GOManager.GetChildByName(_clip, "LockedPanel");
			_lockText = new TKText(GOManager.GetChildByName(_lockedPanel, "LockText"));
			_missionTitle = new TKText(GOManager.GetChildByName(_clip, "MissionTitleText"));
			_bossPanel = GOManager.GetChildByName(_clip, "BossPanel");
			_bossFace = GOManager.GetChildByName(_bossPanel, "BossFace");

			GameObject bossStars = GOManager.GetChildByName(_bossPanel, "BossStars");
			_bossStarsList.Clear();
			// Stars that come back null are skipped, so the list can hold fewer than five, and the
			// difficulty count in UpdateBossInfo then runs over the stars that remain.
			for (int i = 1; i <= 5; i++)
			{
				GameObject goStar = GOManager.GetChildByName(bossStars, "Star" + i);	
				if (goStar != null) _bossStarsList.Add(goStar.GetComponent<tk2dSprite>());
			}
			
			_bossNameText = new TKText(GOManager.GetChildByName(_bossPanel, "BossName"));
			_missionPanel = GOManager.GetChildByName(_clip, "MissionPanel");
			_missionFace = GOManager.GetChildByName(_missionPanel, "MissionFaceContainer");
			_generalInfo = GOManager.GetChildByName(_clip, "GenralInfo");
			_reward = GOManager.GetChildByName(_generalInfo, "Reward");
			_beginButton = GOManager.GetChildByName(_clip, "MissionButton");
			_questMark = GOManager.GetChildByName(_missionPanel, "QuestMark");
			_itemsContainer = GOManager.GetChildByName(_reward, "Items");
			_itemContainer1 = GOManager.GetChildByName(_itemsContainer, "ItemContainer1");
			_itemContainer2 = GOManager.GetChildByName(_itemsContainer, "ItemContainer2");
			_itemContainer3 = GOManager.GetChildByName(_itemsContainer, "ItemContainer3");
			_itemContainer4 = GOManager.GetChildByName(_itemsContainer, "ItemContainer4");
			_windowBack = GOManager.GetChildByName(_clip, "WindowBack");
			_blueBack = GOManager.GetChildByName(_windowBack, "BlueBack");
			_redBack = GOManager.GetChildByName(_windowBack, "RedBack");
			_yellowBack = GOManager.GetChildByName(_windowBack, "YellowBack");
		}
		
		public override void UpdateInfo(object data)
		{
			MissionData mission = data as MissionData;
			
			_isInit = (mission != null);
			
			GOManager.SetActive(_clip, _isInit);
			
			if (!_isInit) return;
			
			// The same object as last time causes no redraw. The check compares references, so
			// edits to the same MissionData object do not show until a different object is passed.
			if (_currData == mission) return;
			_currData = mission;
			
			UpdateMissionObj();
		}
		
		/// <summary>
		/// Bound as the begin button's handler with the current mission as its argument. Any
		/// argument that is not MissionData, including the default null, does nothing.
		/// </summary>
		public void StartButton(object obj = null)
		{
			MissionData mission = obj as MissionData;
			
			if (mission != null)
			{
				CombatController.SelectMission(mission);
			}
		}
		
		private void UpdateMissionInfo()
		{
			// Old face children are removed first so that repeated updates don't stack mission
			// images in the container.
			GOManager.DestroyAllGhilds(_missionFace);
			ImageLoader.LoadFromBundl(_missionFace, "images_missions", _currData.Face);
			
			GameObject progressContainer = GOManager.GetChildByName(_missionPanel, "Progress");
			UpdateProgress(progressContainer);
			
			GameObject comboGO = GOManager.GetChildByName(_missionPanel, "ExpIcon");
			TKText comboText = new TKText(GOManager.GetChildByName(comboGO, "ExpText"));
			comboText.SetText(_currData.Exp.ToString());
			
			GameObject energyGO = GOManager.GetChildByName(_missionPanel, "EnergyIcon");
			TKText energyText = new TKText(GOManager.GetChildByName(energyGO, "NeedText"));
			energyText.SetText("" + _currData.Energy.ToString());
			
			GameObject dollarIcon = GOManager.GetChildByName(_missionPanel, "DollarIcon");
			TKText dollarText = new TKText(GOManager.GetChildByName(dollarIcon, "DollarText"));
			dollarText.SetText(_currData.Gold.ToString());
			UpdateQuestMark();
			TKText difficultyText = new TKText(GOManager.GetChildByName(_missionPanel, "DifficultyText"));
			difficultyText.SetText(_currData.GetDifficulty());
		}
		private void UpdateQuestMark()
		{
			List<QuestData> quests = QuestController.GetVisibleQuest();
			bool isQuest=false;
			foreach (QuestData q in quests)
			{
				// The mark shows when any visible, unfinished quest has an unfinished task of type
				// pass_campaign_mission whose TriggerValue equals this mission's Id as a string;
				// for example, Id 12 matches the value "12".
				if (q.IsComplete()==false)
				{
					foreach (QuestTaskData task in q.TaskList)
					{
						if (task.IsComplete()==false)
							if (task.TriggerType=="pass_campaign_mission")
								if (task.TriggerValue==_currData.Id.ToString()) isQuest = true;
					}
				}
			}
			_questMark.SetActive(isQuest);
		}
		
		private void UpdateBossInfo()
		{
			GameObject progressContainer = GOManager.GetChildByName(_bossPanel, "Progress");
			UpdateProgress(progressContainer);
			
			GameObject comboGO = GOManager.GetChildByName(_bossPanel, "ExpIcon");
			TKText comboText = new TKText(GOManager.GetChildByName(comboGO, "ExpText"));
			comboText.SetText(_currData.Exp.ToString());
			
			GameObject dollarIcon = GOManager.GetChildByName(_bossPanel, "DollarIcon");
			TKText dollarText = new TKText(GOManager.GetChildByName(dollarIcon, "DollarText"));
			dollarText.SetText(_currData.Gold.ToString());
			
			TKText difficultyText = new TKText(GOManager.GetChildByName(_bossPanel, "DifficultyText"));
			difficultyText.SetText(_currData.GetDifficulty());
			
			// Stars are counted from 1, and those past Difficulty are dimmed to half alpha. With
			// Difficulty 3 and five stars, stars 1 to 3 stay opaque and stars 4 and 5 drop to 0.5.
			int counter = 1;
			foreach (tk2dSprite star in _bossStarsList)
			{
				SpriteManager.SetAlpha(star, 1.0f);
				if (counter > _currData.Difficulty)
				{
					SpriteManager.SetAlpha(star, 0.5f);
				}
				counter++;
			}
		}
		
		private void UpdateProgress(GameObject progressContainer)
		{
			float progressWidth = 0; 
			if (DisplayController.CurrentDisplayType == DisplayController.DisplayType.HD)
			{
				_progressDmsnPrcnt = 2.36f;
			}
			else if (DisplayController.CurrentDisplayType == DisplayController.DisplayType.FullHd)
			{
				_progressDmsnPrcnt = 3.56f;
			}
			else 
			{
				_progressDmsnPrcnt = 4.72f;
			}
			// Zero or negative progress leaves the bar width at 0. Otherwise, for example, a
			// PercentProgress of 50 on an HD display gives 50 × 2.36 = 118.
			if (_currData.PercentProgress() > 0) progressWidth = _currData.PercentProgress() * _progressDmsnPrcnt;
			
			tk2dSlicedSprite _progressImage = GOManager.GetChildByName(progressContainer, "MissionProgressImage").GetComponent<tk2dSlicedSprite>();
			TKText _progressText = new TKText(GOManager.GetChildByName(progressContainer, "ProgressText"));
			
			_progressImage.dimensions = new Vector2(progressWidth, _progressImage.dimensions.y);
			// Complete missions show the translated Complete label. Others show Progress with
			// Count over Progress, for example Progress 2/5.
			if (_currData.IsComplete())
				_progressText.SetText(Localization.Lang.Transl("Complete"));
			else
				_progressText.SetText(Localization.Lang.Transl("Progress") + " " + _currData.Count + "/" + _currData.Progress);
		}
		
		private void UpdateRewardContainer()
		{
			this._itemContainer1.SetActive(false);
			this._itemContainer2.SetActive(false);
			this._itemContainer3.SetActive(false);
			this._itemContainer4.SetActive(false);
			
			// One of four layouts is shown by reward count: four or more rewards use container 4,
			// and smaller counts use the container with that number. With no rewards, all
			// containers stay hidden and the loop below does not run.
			GameObject itemContainer = this._itemContainer4;
			if (_currData.ListItems.Count >= 4) 
			{
				this._itemContainer4.SetActive(true);
				itemContainer = this._itemContainer4;
			}
			else if (_currData.ListItems.Count == 3) 
			{
				this._itemContainer3.SetActive(true);
				itemContainer = this._itemContainer3;
			}
			else if (_currData.ListItems.Count == 2) 
			{
				this._itemContainer2.SetActive(true);
				itemContainer = this._itemContainer2;
			}
			else if (_currData.ListItems.Count == 1) 
			{
				this._itemContainer1.SetActive(true);
				itemContainer = this._itemContainer1;
			}
			
			// Previous reward items release their tap gestures before the list is rebuilt.
			this._itemsList.ForEach(e => e.Destruct());
			this._itemsList.Clear();
			
			// Rewards fill children Item1 to ItemN of the chosen container. A reward whose child
			// comes back null gets no item.
			for (int i = 1; i < _currData.ListItems.Count+1; i++)
			{
				GameObject itemClip = GOManager.GetChildByName(itemContainer, "Item"+i);
				
				if (itemClip != null)
				{
					MissionRewardItem missionRewardItem = new MissionRewardItem(itemClip, _currData.ListItems[i-1]);
					this._itemsList.Add(missionRewardItem);
				}
			}
		}
		
		private void UpdateMissionObj()
		{
			if (_currData == null || this._clip == null)
			{
				ImagePool.UnLoad(_missionFace);
				return;
			}
			
			this._generalInfo.SetActive(_currData.Open);
			this._lockedPanel.SetActive(!_currData.Open);
			this._beginButton.SetActive(_currData.Open);
			
			// The literal two-character sequence backslash-n is removed from the title, not turned
			// into a line break.
			this._missionTitle.SetText(_currData.Title.Replace("\\n", ""));
			this._lockText.SetText(_currData.ReqDescription);
			
			// The button is bound on every redraw, with the current mission as its argument.
			Buttons.Add(this._beginButton, StartButton, _currData);
			UpdateRewardContainer();
			
			// A locked mission hides both detail panels, yet the backs and the matching info
			// method below still run, chosen by IsBossCombat alone.
			this._missionPanel.SetActive(_currData.Open && !_currData.IsBossCombat);
			this._bossPanel.SetActive(_currData.Open && _currData.IsBossCombat);
			if (_currData.IsBossCombat)
			{
				GOManager.SetActive(_blueBack, false);
				GOManager.SetActive(_yellowBack, false);
				GOManager.SetActive(_redBack, true);
				UpdateBossInfo();
			}
			else
			{
				GOManager.SetActive(_blueBack, true);
				GOManager.SetActive(_yellowBack, false);
				GOManager.SetActive(_redBack, false);
				UpdateMissionInfo();
			}
		}
		
		public void ClearFace()
		{
			GOManager.DestroyAllGhilds(_missionFace);	
		}
		
		/// <summary>
		/// base.Destruct runs first. Then the face images, the begin-button binding and each reward
		/// item are released before the references are dropped.
		/// </summary>
		public override void Destruct()
		{
			base.Destruct();
			
			GOManager.DestroyAllGhilds(_missionFace);
			
			Buttons.Remove(_beginButton);

			_itemsList.ForEach(e => e.Destruct());
			_itemsList.Clear();
			
			_clip = null;
			_itemsList = null;
			_missionFace = null;
			_bossPanel = null;
			_missionPanel = null;
			_lockedPanel = null;
			_reward = null;
			_beginButton = null;
			_itemsContainer = null;
			_itemContainer1 = null;
			_itemContainer2 = null; 
			_itemContainer3 = null;
			_itemContainer4 = null;
			_windowBack = null;
			_blueBack = null;
			_yellowBack = null;
			_redBack = null;
			
			_missionTitle.Destruct();
			_missionTitle = null;
			ImagePool.UnLoad(_missionFace);
			_missionFace = null;
		}
	}
}
