/*
 * Shows one tournament opponent with name, rating, win count and photo, plus an Attack button that
 * starts combat against that opponent. UpdateInfo fills the box and activates it. SetActive
 * registers or removes the button, and Destruct tears everything down.
 */
using UnityEngine;
using App.Controller.Combat;
using App.Controller.Tournament;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Localization;

namespace App.View.Screens.Tournament
{
	public class EnemyBox
	{
		private GameObject _container;
		private GameObject _pict;
		private GameObject _attackButton;
		
		private TKText _nameText;
		private TKText _ratingText;
		private TKText _levelText;
		
		private TournamentUserData _data;
		private bool _isActive;
		
		public EnemyBox(GameObject clip)
		{
			_container = clip;
			
			_attackButton = GOManager.GetChildByName(_container, "AttackButton");

			_nameText = new TKText(GOManager.GetChildByName(_container, "NameText"));
			_levelText = new TKText(GOManager.GetChildByName(_container, "LevelText"));
			_ratingText = new TKText(GOManager.GetChildByName(_container, "RatingText"));

			var userPict = GOManager.GetChildByName(_container, "UserPict");
			_pict = GOManager.GetChildByName(userPict, "Pict");
		}
		
		public void SetActive(bool value)
		{
			// The _isActive guard prevents adding the button twice, or removing it when it was
			// never added.
			if (_isActive == value)
			{
				return;
			}
			
			_isActive = value;
			
			if (value)
			{
				SimpleButton sButton = Buttons.Add(_attackButton, OnClick);
				sButton.SetLabel(Lang.Transl("Attack"));
			}
			else
			{
				// Deactivating also clears the loaded portrait.
				GOManager.DestroyAllGhilds(_pict);
				Buttons.Remove(_attackButton);
			}
		}
		
		private void OnClick(object obj)
		{
			// Uses whatever data UpdateInfo last stored.
			CombatController.GotoCombat(_data);
		}

		/// <summary>
		/// Null data hides the container and returns without touching the button state. Otherwise
		/// the texts are filled, the old photo is cleared before the new one loads, and the box is
		/// activated.
		/// </summary>
		public void UpdateInfo(TournamentUserData data)
		{
			_data = data; 
			bool isInit = _data != null;
			GOManager.SetActive(_container, isInit);
			
			if (!isInit)
			{
				return;
			}
			
			_nameText.SetText(_data.Name);
			_ratingText.SetText(TextUtils.CurrencyFormat(_data.PvpRating));
			_levelText.SetText(Css.GOLD_TEXT + Lang.Transl("Wins:") + " " + Css.WHITE_TEXT + TextUtils.CurrencyFormat(_data.WinCount));
			
 			GOManager.DestroyAllGhilds(_pict);
			WebImageLoader.Load(_pict, _data.Photo, WebImageLoader.AnchorType.TopLeft);
			
			SetActive(true);
		}

		public void Destruct()
		{
			SetActive(false);
			_data = null;
			
			_attackButton = null;
			_nameText.Destruct();
			_nameText = null;
			_levelText.Destruct();
			_levelText = null;
			_ratingText.Destruct();
			_ratingText = null;
			
			GOManager.DestroyAllGhilds(_pict);
			_pict = null;
		}
	}
}
