/*
 * Fills the tournament tab of the tournament screen from TournamentController and AppData. OnInit
 * caches the child objects and text wrappers once by child name, and OnDestruct releases them.
 * OnShow fills the enemy list, asks for fresh tournament data and subscribes UpdateView to the
 * ServerTournament event. UpdateView redraws the division, league, rewards and remaining time.
 * When less than a day is left, a fixed-frame countdown ticks the time text until StopTimer
 * removes it, which OnHide and OnDestruct also do.
 */
using System;
using System.Collections.Generic;
using App.Controller.Items;
using App.Controller.Tournament;
using App.Core.EventManager;
using App.Core.GameObjectManager;
using App.Core.FrameManager;
using App.Localization;
using App.Data;
using UnityEngine;

namespace App.View.Screens.Tournament
{	
	public class TournamentPanel:ScreenPanel
	{
		/// <summary>
		/// The number of enemy slots, looked up in OnInit as children "Item0" to "Item4" and filled
		/// in OnShow; the prefab needs at least this many.
		/// </summary>
		private int _maxEnemies = 5;
		private List<EnemyBox> _enemyBoxes;
		
		/// <summary>
		/// The number of guaranteed-reward slots, looked up as "Item0" to "Item2" under
		/// GrantedAwardPanel.
		/// </summary>
		private int _countGrantedItems = 3;
		private List<GrantedItem> _grantedItems;
		
		private DivisionData _divisionData;
		private DivisionData _nextDivisionData;
		
		private TKText _leagueText;
		private TKText _divisionText;
		private TKText _nextText;
		private TKText _ratingText;
		private TKText _timeText;
		private TKText _winText;
		
		private GameObject _grantedPict;
		private GameObject _nextRatingPict;
		
		private GameObject _colorLeagueContainer;
		private GameObject _colorDivisionContainer;
		private GameObject _colorBgContainer;
		
		private TKText _itemTitleText;
		private TKText _itemDescriptionText;
		private TKText _divisionNumberText;
		
		public TournamentPanel()
		{
			
		}
		
		/// <summary>
		/// Lookups go by child name, so renaming an object in the prefab breaks them; every wrapper
		/// created here except the title's is destructed in OnDestruct.
		/// </summary>
		protected override void OnInit()
		{
			base.OnInit();
			
			_enemyBoxes = new List<EnemyBox>();
			GameObject enemyContainer = GOManager.GetChildByName(_clip, "FightersPanel");
			GameObject items = GOManager.GetChildByName(enemyContainer, "Items");
			for (int i = 0; i < _maxEnemies; i++){
				_enemyBoxes.Add(new EnemyBox(GOManager.GetChildByName(items, "Item" + i)));
			}
			
			
			GameObject grantedAwardPanel = GOManager.GetChildByName(_clip, "GrantedAwardPanel");
			// This title never changes, so its wrapper is destructed right after the text is set
			// and is not kept.
			TKText title = new TKText(GOManager.GetChildByName(grantedAwardPanel, "TitleText"));
			title.SetText(Lang.Transl("Guaranted rewards if the following targets are met"));
			title.Destruct();
			
			_grantedItems = new List<GrantedItem>();
			for (int i = 0; i < _countGrantedItems; i++){
				_grantedItems.Add(new GrantedItem(GOManager.GetChildByName(grantedAwardPanel, "Item" + i)));
			}
			
			GameObject generalAwardPanel = GOManager.GetChildByName(_clip, "GeneralAwardPanel");
			_ratingText = new TKText(GOManager.GetChildByName(generalAwardPanel, "RatingText"));
			_timeText = new TKText(GOManager.GetChildByName(generalAwardPanel, "TimeText"));
			_winText = new TKText(GOManager.GetChildByName(generalAwardPanel, "WinText"));
			
			GameObject item = GOManager.GetChildByName(generalAwardPanel, "Item");
			_grantedPict = GOManager.GetChildByName(item, "Pict");
			
			GameObject titlePanel = GOManager.GetChildByName(_clip, "TitlePanel");
			_leagueText = new TKText(GOManager.GetChildByName(titlePanel, "LeagueText"));
			_divisionText = new TKText(GOManager.GetChildByName(titlePanel, "DivisionText"));
			_nextText = new TKText(GOManager.GetChildByName(titlePanel, "NextText"));
			_leagueText.SetColor(Css.GOLD_COLOR);
			_divisionText.SetColor(Css.GOLD_COLOR);
			
			_nextRatingPict = GOManager.GetChildByName(titlePanel, "RatingPict");
			_colorDivisionContainer = GOManager.GetChildByName(titlePanel, "DivisionPict");
			_colorLeagueContainer = GOManager.GetChildByName(titlePanel, "LeaguePict");
			// This background container sits under the general award "Item", not under TitlePanel
			// like the two containers above.
			_colorBgContainer = GOManager.GetChildByName(item, "Bg");
			
			_itemTitleText = new TKText(GOManager.GetChildByName(generalAwardPanel, "ItemNameText"));
			_itemDescriptionText = new TKText(GOManager.GetChildByName(generalAwardPanel, "ItemDescriptionText"));
			
			_divisionNumberText = new TKText(GOManager.GetChildByName(titlePanel, "DivisionNumberText"));
		}
		
		/// <summary>
		/// Releases the wrappers made in OnInit, then stops the countdown; StopTimer also requests
		/// a tournament refresh.
		/// </summary>
		protected override void OnDestruct()
		{
			base.OnDestruct();
			_enemyBoxes.ForEach(delegate(EnemyBox e) {
				e.Destruct();
			});
			
			_enemyBoxes.Clear();
			_enemyBoxes = null;
			
			_grantedItems.ForEach(delegate(GrantedItem e) {
				e.Destruct();
			});
			
			_grantedItems.Clear();
			_grantedItems = null;
			
			_leagueText.Destruct();
			_leagueText = null;
			
			_divisionText.Destruct();
			_divisionText = null;
			
			_nextText.Destruct();
			_nextText = null;
			
			_ratingText.Destruct();
			_ratingText = null;
			
			_timeText.Destruct();
			_timeText = null;
			
			_winText.Destruct();
			_winText = null;
			
			GOManager.DestroyAllGhilds(_grantedPict);
			_grantedPict = null;
			
			_colorDivisionContainer = null;
			_colorLeagueContainer = null;
			_colorBgContainer = null;
			
			_itemDescriptionText.Destruct();
			_itemDescriptionText = null;
			
			_itemTitleText.Destruct();
			_itemTitleText = null;
			
			_divisionNumberText.Destruct();
			_divisionNumberText = null;
			
			StopTimer();
		}		
		
		/// <summary>
		/// Slots past the end of the enemy list get null; with 3 enemies, slots 3 and 4 receive
		/// UpdateInfo(null).
		/// </summary>
		protected override void OnShow()
		{
			base.OnShow();
			
			List<TournamentUserData> enemies = TournamentController.GetEnemies();
			for (int i = 0; i < _maxEnemies; i++){
				if(i < enemies.Count){
					_enemyBoxes[i].UpdateInfo(enemies[i]);
				}else{
					_enemyBoxes[i].UpdateInfo(null);
				}
			}
			
			TournamentController.RefreshUserTournament();
			// UpdateView runs whenever ServerTournament fires until OnHide removes the listener;
			// the refresh asked for above is what is expected to fire it.
			AppEvents.AddListener(AppEventType.ServerTournament, UpdateView);
		}
		
		public override void UpdateView()
		{
			Debug.Log("UpdateView");
			if(!CanUpdateView()) return;
			_divisionData = TournamentController.GetCurrentDivision();
			_nextDivisionData = TournamentController.GetNextDivision();
			
			// With no current division, the panel keeps whatever it showed before.
			if(_divisionData == null) return;
			
			List<AwardData> grantedAward = _divisionData.GrantedAward;
			List<int> grantedAwardNeedCounts = _divisionData.GrantedAwardNeedCounts;
			
			// GrantedAwardNeedCounts needs an entry for each GrantedAward index; with 2 awards,
			// slot 2 gets (null, 0).
			for (int i = 0; i < _countGrantedItems; i++){
				if(i < grantedAward.Count){
					_grantedItems[i].UpdateInfo(grantedAward[i], grantedAwardNeedCounts[i]);
				}else{
					_grantedItems[i].UpdateInfo(null, 0);
				}
			}
			
			// All colour variants are turned off first so that only the one for the current league
			// stays on.
			GOManager.DeactivateAllChilds(_colorDivisionContainer);
			GOManager.DeactivateAllChilds(_colorLeagueContainer);
			GOManager.DeactivateAllChilds(_colorBgContainer);
			
			// League numbers are offset by one to match the child names, e.g. League.Number 0
			// turns on "Pict-1" and "Bg-1".
			int current = _divisionData.League.Number + 1;
			GOManager.SetActive(GOManager.GetChildByName(_colorDivisionContainer, "Pict-" + current), true);
			GOManager.SetActive(GOManager.GetChildByName(_colorLeagueContainer, "Pict-" + current), true);
			GOManager.SetActive(GOManager.GetChildByName(_colorBgContainer, "Bg-" + current), true);
			
			SetTournamentMainRewardTitle(_divisionData.Id);
			_divisionNumberText.SetText(_divisionData.Number.ToString());
			_leagueText.SetText(_divisionData.League.Title);
			_divisionText.SetText(_divisionData.Title);
			_ratingText.SetText(Css.WHITE_TEXT + Lang.Transl("Rating:") + " " + Css.GOLD_TEXT + TextUtils.CurrencyFormat(AppData.Tournament.PvpRating));
			_winText.SetText(Css.WHITE_TEXT + Lang.Transl("Wins:") + " " + Css.GOLD_TEXT + TextUtils.CurrencyFormat(AppData.Tournament.CountWinWeek));
			
			
			// The "Next" text and rating icon show only when there is a next division, and the
			// text holds its StartPvpRating.
			bool active = _nextDivisionData != null;
			_nextText.SetActive(active);
			GOManager.SetActive(_nextRatingPict, active);
			if(active){
				_nextText.SetText(Css.WHITE_TEXT + Lang.Transl("Next:") + " " + Css.GOLD_TEXT + TextUtils.CurrencyFormat(_nextDivisionData.StartPvpRating));
			}
			
			
			GOManager.DestroyAllGhilds(_grantedPict);
			// ChampionAward.Items needs at least one entry; the picture area is cleared first so
			// old faces do not stack.
			ItemData item = _divisionData.ChampionAward.Items[0];
			if(item != null){
				GOManager.SetParent(_grantedPict, ItemController.GetFace(item, 0.7f));
				
				_itemTitleText.SetText(item.Title);
				_itemDescriptionText.SetText(item.Info);
			}
			
			
			_timeLeft = AppData.Tournament.GetTimeLeft();
			int days = TextUtils.CountDays(_timeLeft);
			
			// With one or more days left, only the day count is shown; below a day, the seconds
			// countdown starts from the same _timeLeft.
			if(days > 0){
				_timeText.SetText(Css.GOLD_TEXT + days + " " + Css.WHITE_TEXT + TextUtils.CountDaysTitle(days));
			}else{
				UpdateTime();
				StartTimer();
			}
		}
		
		/// <summary>
		/// Hides every slot, removes the reward picture and its hint, stops the countdown and
		/// unsubscribes UpdateView.
		/// </summary>
		protected override void OnHide()
		{
			base.OnHide();
			_enemyBoxes.ForEach(delegate(EnemyBox e) {
				e.SetActive(false);
			});
			
			_grantedItems.ForEach(delegate(GrantedItem e) {
				e.SetActive(false);
			});
			
			GOManager.DestroyAllGhilds(_grantedPict);
			
			App.Core.HintManager.Hint.Remove(_grantedPict);
			
			StopTimer();
			
			AppEvents.RemoveListener(AppEventType.ServerTournament, UpdateView);
		}
		
		//------------------------------------------
		// TIMER
		//------------------------------------------
		
		
		
		private int _frameCounter;
		private int _timeLeft;
		
		/// <summary>
		/// Runs on each fixed frame; every 60 calls take one off _timeLeft and redraw, and the
		/// countdown stops once it reaches zero.
		/// </summary>
		private void EnterFrame()
		{
			_frameCounter++;
			if(_frameCounter < 60) return;
			
			_timeLeft--;
			_frameCounter = 0;
			
			UpdateTime();
			if(_timeLeft <= 0){
				StopTimer();
			}
		}
		
		private void UpdateTime()
		{
			_timeText.SetText(Css.GOLD_TEXT + TextUtils.SecondsToTime(_timeLeft, true));
		}
		
		private void StartTimer()
		{
			FrameCreator.AddFixed(EnterFrame);
		}
		
		/// <summary>
		/// Besides removing the frame callback, this also requests fresh tournament data.
		/// </summary>
		private void StopTimer()
		{
			TournamentController.RefreshUserTournament();
			FrameCreator.RemoveFixed(EnterFrame);
		}
		
		/// <summary>
		/// Receives the division Id; Id 15 gets the gold "Reward for 1-st place" title, any other
		/// Id gets the white "Reward for promotion" title. The wrapper is temporary and destructed
		/// at the end.
		/// </summary>
		private void SetTournamentMainRewardTitle(float division)
		{
			GameObject generalAwardPanel = GOManager.GetChildByName(_clip, "GeneralAwardPanel");
			TKText _titleText = new TKText(GOManager.GetChildByName(generalAwardPanel, "TitleText"));
			Debug.Log("SetTournamentMainRewardTitle division="+division);
			if (division == 15){
				Debug.Log("SetTournamentMainRewardTitle 1");
				_titleText.SetColor(Css.GOLD_COLOR);
				_titleText.SetText(Lang.Transl("Reward for 1-st place"));
			}
			else{
				Debug.Log("SetTournamentMainRewardTitle 2");
				_titleText.SetColor(Css.WHITE_COLOR);
				_titleText.SetText(Lang.Transl("Reward for promotion"));
			}
			_titleText.Destruct();
		}
		
	}
}
