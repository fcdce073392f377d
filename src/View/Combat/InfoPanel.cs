/*
 * Shows a card with details of one skill, or of the item a skill was created from, that slides in
 * from below the screen. The constructor records the laid-out position as the shown spot and parks
 * the content 120 display-scaled units lower, inactive. SetData stores the skill and Show renders
 * it and tweens the content up over 0.2 seconds, while Hide tweens it down and deactivates it at
 * the end. The Info button opens the combat panel's skill panel for the same skill, and Back calls
 * whatever listener SetListener installed.
 */
using UnityEngine;
using System.Collections.Generic;
using App.Controller.Skills;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Core.ButtonsManager;
using App.Core.DisplayManager;
using App.View;
using App.Controller.Items;
using Holoville.HOTween;

namespace App.View.Combat
{
	public class InfoPanel
	{
		private GameObject _container;
		private GameObject _content;
		private Vector3 _showPosition = new Vector3();
		private Vector3 _hidePosition = new Vector3();
		
		/// <summary>
		/// Guards Show and Hide so repeated calls neither restart the slide nor deactivate the
		/// content twice.
		/// </summary>
		private bool _isShow;
		
		private SkillData _skill;
		
		private TKText _nameText;
		private TKText _energyText;
		private TKText _leftInfoText;
		private TKText _rightInfoText;
		
		private GameObject _imageSkill;
		private GameObject _skillContainer;

		private GameObject _itemContainer;
		private GameObject _imageItem;

		private GameObject _infoContainer;
		private GameObject _infoContent;
		private Vector3 _sizeScroll = new Vector3();
		
		private SimpleButton _infoButton;
		private SimpleButton _backButton;

		private CombatPanel _combatPanel;
		private System.Action<object> _backListener;

		
		public InfoPanel(GameObject container, CombatPanel combatPanel)
		{
			_container = container;
			_combatPanel = combatPanel;

			_content = GOManager.GetChildByName(_container, "Content");
			_showPosition = _content.transform.localPosition;
			// DisplayController.Mult scales the 120 offset to the current display.
			_hidePosition = _showPosition - new Vector3(0, (float)DisplayController.Mult(120), 0);
			_content.transform.localPosition = _hidePosition;
			
			GOManager.SetActive(_content, false);
			
			_nameText = new TKText(GOManager.GetChildByName(_content, "NameText"), false);
            _energyText = new TKText(GOManager.GetChildByName(_content, "EnergyText"), false);
            
            _infoContainer = GOManager.GetChildByName(_content, "InfoContainer");
            _infoContent = GOManager.GetChildByName(_infoContainer, "Content");
            _leftInfoText = new TKText(GOManager.GetChildByName(_infoContent, "InfoLeftText"), false);
			_rightInfoText = new TKText(GOManager.GetChildByName(_infoContent, "InfoRightText"), false);
			
			_skillContainer = GOManager.GetChildByName(_content, "Skill");
			_imageSkill = GOManager.GetChildByName(_skillContainer, "Pict");
			
			_itemContainer = GOManager.GetChildByName(_content, "Item");
			_imageItem = GOManager.GetChildByName(_itemContainer, "Pict");
			
			_infoButton = Buttons.Add(GOManager.GetChildByName(_content, "InfoButton"), InfoClickListener);
			_infoButton.SetLabel(Localization.Lang.Transl("Info"));
			
			_backButton = Buttons.Add(GOManager.GetChildByName(_content, "BackButton"), BackClickListener);
			_backButton.SetLabel(Localization.Lang.Transl("Back"));
			
			GameObject topPointer = GOManager.GetChildByName(_infoContainer, "TopPointer");
			GameObject bottomPointer = GOManager.GetChildByName(_infoContainer, "BottomPointer");
			_sizeScroll = GOManager.Distance(topPointer, bottomPointer);
		}
		
		/// <summary>
		/// Content is activated first so a repeated Show can refresh the text in place without
		/// restarting the slide.
		/// </summary>
		public void Show()
		{
			GOManager.SetActive(_content, true);
			if (_isShow) {
				UpdateView();
				return;
			}
			
			// Stops a running hide tween, whose completion would otherwise deactivate the content
			// after it has slid back in.
			HOTween.Kill(_content.transform);
			_content.transform.localPosition = _hidePosition; 
			
			_isShow = true;
			
			UpdateView();
			
			HOTween.To(_content.transform, 0.2f,
			                   new TweenParms()
			                   	.Prop("localPosition", _showPosition)
			                   	.Ease(EaseType.EaseInOutQuad)
			                   	.OnStepComplete(delegate () {	
			}));
		}
		
		
		/// <summary>
		/// Returns at once when already hidden. With useTween false it snaps down and deactivates
		/// immediately; otherwise the content stays active until the tween finishes.
		/// </summary>
		public void Hide(bool useTween = true)
		{
			if (!_isShow)
				return;
				
			_isShow = false;
			
			if (!useTween) {
				_content.transform.localPosition = _hidePosition; 
				GOManager.SetActive(_content, false);
				return;
			}
			
			HOTween.To(_content.transform, 0.2f, 
			                   new TweenParms()
			                   	.Prop("localPosition", _hidePosition)
			                   	.Ease(EaseType.EaseInOutQuad)
			                   	.OnStepComplete(delegate () {
			       GOManager.SetActive(_content, false);
			})); 
		}
		
		/// <summary>
		/// Hides without a tween, then restores the content to its original layout position before
		/// releasing references and buttons.
		/// </summary>
		public void Destruct()
		{
			Hide(false);
			_content.transform.localPosition = _showPosition;
			
			_container = null;
			_content = null;
			
			_nameText.Destruct();
			_nameText = null;
			
			_energyText.Destruct();
			_energyText = null;
		
	    	_leftInfoText.Destruct();
			_leftInfoText = null;
			
			_rightInfoText.Destruct();
			_rightInfoText = null;
			
			_skillContainer = null;
			_itemContainer = null;
			
			GOManager.DestroyAllGhilds(_imageSkill);
			_imageSkill = null;
			
			GOManager.DestroyAllGhilds(_imageItem);
			_imageItem = null;

			_infoContent = null;
			_infoContainer = null;
			
			Buttons.Remove(_infoButton);
			_infoButton.Destruct();
			_infoButton = null;
			
			Buttons.Remove(_backButton);
			_backButton.Destruct();
			_backButton = null;
			
			_combatPanel = null;
			_backListener = null;
		}
		
		/// <summary>
		/// Only stores the skill; the view changes on the next Show.
		/// </summary>
		public void SetData(SkillData skill)
		{
			_skill = skill;
		}
		
		/// <summary>
		/// Does nothing until SetData has supplied a skill. An item-backed skill shows the item's
		/// title with its count (Title "Potion", Count 3 gives "Potion (x3)"), its info line and
		/// its face at 0.7 scale. A plain skill shows its own title, info and sprite, and leaves
		/// the image empty when SkillFace has no sprite.
		/// </summary>
		private void UpdateView()
		{
			if (_skill == null)
				return;

			ItemData item = _skill.ItemCreator;
			
			if (item != null) {
				_nameText.SetText(item.Title + " (x" + item.Count.Value + ")");
				_energyText.SetText(item.Info);
				
				_leftInfoText.SetText(_skill.GetInfoLeftPart(true));
				_rightInfoText.SetText(_skill.GetInfoRightPart(true));
				
				GOManager.SetActive(_skillContainer, false);
				GOManager.SetActive(_itemContainer, true);
				
				GOManager.DestroyAllGhilds(_imageItem);
				GOManager.SetParent(_imageItem, ItemController.GetFace(item, 0.7f), true);
			}else{
				_nameText.SetText( _skill.Title);
				_energyText.SetText(_skill.GetInfo());
				
				_leftInfoText.SetText(_skill.GetInfoLeftPart(true));
				_rightInfoText.SetText(_skill.GetInfoRightPart(true));
				
				GOManager.SetActive(_skillContainer, true);
				GOManager.SetActive(_itemContainer, false);
				
				GOManager.DestroyAllGhilds(_imageSkill);
                
			    GameObject skill = SkillFace.GetSprite(_skill.Face);
				if (skill != null) {
					GOManager.SetParent(_imageSkill, skill, true);
				}
			}
		}

		private void InfoClickListener(object obj = null)
		{
			_combatPanel.ShowSkillPanel(_skill);
		}

		/// <summary>
		/// Back does nothing unless a listener was set.
		/// </summary>
		private void BackClickListener(object obj = null)
		{
			if (_backListener != null) {
				_backListener(obj);
			}
		}
		
		public void SetListener(System.Action<object> backListener)
		{
			_backListener = backListener;
		}
	}
}
