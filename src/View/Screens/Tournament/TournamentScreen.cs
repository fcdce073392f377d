/*
 * Hosts the tournament screen, which switches between a fight (tournament) panel and a rating
 * panel. The panels are bound once to prefab children in InitChilds. Each show sets up the shared
 * background and makes two type buttons, which OnHide destroys again. SetType keeps the chosen
 * type, hides the button for that type, and UpdateInfo shows the matching panel and hides the
 * other.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Core.GameObjectManager;
using App.Core;
using App.Controller.Characters;
using App.Localization;
using App.Controller.Items;
using App.Core.HintManager;
using App.Core.EventManager;
using App.Core.InputManager;
using App.Data;

namespace App.View.Screens.Tournament
{
	public class TournamentScreen:ScreenComponent
	{
		public enum ShowType{
			Tournament,
			Rating
		}
		private CharacterData _character;
		
		private GameObject _content;
		
		private GameObject _typesPanel;
		private ShowType _currentType;
		private List<ScreenTypeButton> _typesButton;
		
		private TournamentPanel _tournamentPanel = new TournamentPanel();
		private RatingPanel _ratingPanel = new RatingPanel();
		
		public TournamentScreen():base(string.Empty, 580){}
		
		public override void PreInit()
		{
			SetBundlPrefab("gui", "Tournament");
		}
		
		protected override void InitChilds()
		{
			_content = GOManager.GetChildByName(_clip, "Content");
			_typesPanel = GOManager.GetChildByName(_clip, "TypesPanel");
			
			_tournamentPanel.Init(GOManager.GetChildByName(_content, "TournamentPanel"));
			_ratingPanel.Init(GOManager.GetChildByName(_content, "RatingPanel"));
		}
		
		protected override void DestructChilds()
		{
			_tournamentPanel.Destruct();
			_ratingPanel.Destruct();
		}
		
		protected override void OnShow()
		{
			base.OnShow();
			Gui.BackgroundScrn.Show();
			Gui.BackgroundScrn.SetTitle(Lang.Transl("Tournament"));
			Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, true);
			Gui.BackgroundScrn.SetVisibleTopPanel(true, true);
			
			
			_typesButton = new List<ScreenTypeButton>();
			_typesButton.Add(new ScreenTypeButton(GOManager.GetChildByName(_typesPanel, "TypeButton1"), ShowType.Tournament, SetType, Lang.Transl("Fight")));
			_typesButton.Add(new ScreenTypeButton(GOManager.GetChildByName(_typesPanel, "TypeButton0"), ShowType.Rating, SetType, Lang.Transl("Rating")));

			UpdateTypeButtons();
			
			// _data is the value the screen was opened with; if it is not a ShowType, the previous
			// type stays, which on the first show is Tournament.
			SetType(_data);
			
			AppEvents.AddListener(AppEventType.ServerCharacters, UpdateServerInfo);
		}
		
		/// <summary>
		/// Also the click callback of both type buttons, each passing its own ShowType.
		/// </summary>
		public  void SetType(object data)
		{
			_currentType = data is ShowType ? (ShowType)data : _currentType;
			UpdateTypeButtons();
			UpdateInfo();
		}
		
		private void UpdateTypeButtons()
		{
			foreach (ScreenTypeButton typeButton in _typesButton){
				// Only the button for the type not on screen stays visible; a button whose data is
				// not a ShowType counts as Tournament.
				ShowType type = typeButton.GetData() is ShowType ? (ShowType)typeButton.GetData() : ShowType.Tournament;
				typeButton.SetActive(type != _currentType);
			}
		}
		
		/// <summary>
		/// The type buttons are destroyed here and rebuilt on the next OnShow.
		/// </summary>
		protected override void OnHide()
		{
			base.OnHide();
			
			Gui.BackgroundScrn.Hide();
			
			_typesButton.ForEach(delegate(ScreenTypeButton e) {
				e.Destruct();
			});
			
			_typesButton.Clear();
			_typesButton = null;
			
			AppEvents.RemoveListener(AppEventType.ServerCharacters, UpdateServerInfo);
			
			_tournamentPanel.Hide();
			_ratingPanel.Hide();
		}
		
		private void UpdateServerInfo()
		{
			if(!IsInit() || !IsShow()) return;
		}
		
		/// <summary>
		/// Exactly one panel is shown for the current type, and the other is hidden.
		/// </summary>
		protected override void UpdateInfo()
		{
			if(_currentType == ShowType.Tournament){
				_tournamentPanel.Show();
			}else{
				_tournamentPanel.Hide();
			}
			
			if(_currentType == ShowType.Rating){
				_ratingPanel.Show();
			}else{
				_ratingPanel.Hide();
			}
		}
	}
}
