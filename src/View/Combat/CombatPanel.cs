/*
 * Drives the combat screen, which holds the arena background, both team boxes and the GUI
 * sub-panels, and turns taps and selections into calls on the TeamControll given by SetTeams.
 * InitChilds locates the fixed containers, OnShow builds the sub-panels and tap gestures on top of
 * them, and OnHide tears them down again. StartLoad can only run after OnShow, because
 * CompleteLoad updates the overlay that OnShow creates. The bottom-panel view is a small state
 * machine over _type/_subType: SelectFighter and ShowItems open a ShowAll list, ShowInfoPanel
 * narrows it to SelectOne, and BackListener, HideAll or a background tap step back toward None.
 */
using UnityEngine;
using System.Collections.Generic;
using App.Controller.Combat;
using App.Controller.Skills;
using App.Controller.Locations;
using App.Controller.Characters;
using App.Controller.Items;

using App.Core.GameObjectManager;
using App.Core.Effects;
using App.Core.ButtonsManager;
using App.Core.DisplayManager;
using App.Core.VibrationManager;
using App.View;
using App.View.Screens.Combat.Chat;
using App.Core.InputManager;

namespace App.View.Combat
{
	public class CombatPanel : VisualComponent
	{
		private GameObject _combatBg;
		private GameObject _arenaContainer;
		private GameObject _guiContainer;
		private GameObject _closerContainer;
		private GameObject _closerAllContainer;
		private GameObject _closerAll;

		private Quake _quakeEffect;
		private SkillInfoPanel _skillInfoPanel;
		private CharInfoPanel _charInfoPanel;
		private CharTurnPanel _charTurnPanel;
		private OverheadPanel _overheadPanel;
		private TimePanel _timePanel;
		private ChatPanel _chatPanel;
		private SelectCharacterPanel _selectCharacterPanel;


		/// <summary>
		/// Panel for skills and items along the screen bottom, built with a reference back to this
		/// panel in OnShow.
		/// </summary>
		private BottomPanel _bottomPanel;
		private TapGesture _tapGesture;
		private TapGesture _tapCloserGesture;
		private TapGesture _tapCloserAllGesture;
		private string _pathCombatBgCollection = "Source/Backgrounds/";
		private string _namePrefix = "item";
		
		private TeamControll _teamControll;
		
		private LightBackground _lightBackground;
		private Overlay _overlay;

		private SkillDisplayBox _skillDisplayBox;

		/// <summary>
		/// Current view state read and written by UpdateViewPanel; BackListener and HideAll branch
		/// on it.
		/// </summary>
		private ActiveType _type;
		private ActiveSubType _subType;
		
		private TextPanel _textPanel;

		/// <summary>
		/// Own fighter whose skills are listed, set in SelectFighter and cleared whenever the view
		/// falls back to None or Items.
		/// </summary>
		private Fighter _selectFighter;
		/// <summary>
		/// Skill picked in the bottom panel; comparing it with the next pick is how ShowInfoPanel
		/// detects a second tap on the same skill.
		/// </summary>
		private SkillData _selectSkill;

		/// <summary>
		/// Stays false from StartLoad until the background loader calls CompleteLoad.
		/// </summary>
		private bool _isCompleteLoad;

		/// <summary>
		/// While false, SelectFighter ignores taps and the None view shows the wait text instead of
		/// hint 0.
		/// </summary>
		private bool _isManualAttack;
		

		public CombatPanel() : base(string.Empty)
		{
		}
		
		static private bool _showHint = false;
		

		public override void PreInit()
		{
			SetBundlPrefab("gui", "CombatPanel");
		}

		/// <summary>
		/// Runs before OnShow uses these containers; the quake effect shakes the whole arena
		/// container, and the closer-all objects start active here.
		/// </summary>
		protected override void InitChilds()
		{
            _arenaContainer = GOManager.GetChildByName(_clip, "ArenaContainer");
            _guiContainer = GOManager.GetChildByName(_clip, "GuiContainer");

            _combatBg = GOManager.GetChildByName(_arenaContainer, "CombatBg");
			_quakeEffect = new Quake(_arenaContainer);

			_closerContainer = GOManager.GetChildByName(_guiContainer,"CloserBottomPanel");
			GOManager.SetActive(_closerContainer, false);

			_closerAllContainer = GOManager.GetChildByName(_guiContainer,"CloserAllPanel");
			_closerAll = GOManager.GetChildByName(_guiContainer,"CloserAll");
			GOManager.SetActive(_closerAllContainer, true);
			GOManager.SetActive(_closerAll, true);
			
			_skillDisplayBox = new SkillDisplayBox(GOManager.GetChildByName(_arenaContainer, "SkillDisplayBox"));
			
		}
		
		protected override void DestructChilds()
		{
			// Releases only what InitChilds created; the sub-panels and gestures built in OnShow
			// are released in OnHide.
			_quakeEffect.Destruct();
			_quakeEffect = null;
			
			_arenaContainer = null;
            _guiContainer = null;
			_teamControll = null;
            _combatBg= null;
			_closerContainer = null;
			_closerAllContainer = null;
			_closerAll = null;
			
			_skillDisplayBox.Destruct();
			_skillDisplayBox = null;
		}
		
		protected override void OnShow()
		{
			// Overlay on the background that SetDark tints; CompleteLoad refreshes its children
			// once the background exists.
			_overlay = new Overlay(_combatBg);
            _skillInfoPanel = new SkillInfoPanel(GOManager.GetChildByName(_guiContainer, "SkillInfoPanel"));
            _charInfoPanel = new CharInfoPanel(GOManager.GetChildByName(_guiContainer, "CharInfoPanel"));
            _charTurnPanel = new CharTurnPanel(GOManager.GetChildByName(_guiContainer, "TopPanel"), this);
            _overheadPanel = new OverheadPanel(GOManager.GetChildByName(_guiContainer, "OverheadPanel"));
            _timePanel = new TimePanel(GOManager.GetChildByName(_guiContainer, "TimePanel"));
            _chatPanel = new ChatPanel();
            _chatPanel.Init(GOManager.GetChildByName(_guiContainer, "ChatPanel"));
            _selectCharacterPanel = new SelectCharacterPanel(GOManager.GetChildByName(_guiContainer, "SelectCharacterPanel"), this);
            
			_bottomPanel = new BottomPanel(GOManager.GetChildByName(_guiContainer, "BottomPanel"), this);
			
			_textPanel = new TextPanel(GOManager.GetChildByName(_guiContainer, "TextPanel"));

			// Taps on the arena background and on the closer strip both go to OnTapBgEvent, so
			// either one closes the character info or resets the view.
			_tapGesture = new TapGesture();
			_tapGesture.Target = _combatBg;
			_tapGesture.OnFinish = OnTapBgEvent;
			Gestures.Add(_tapGesture);
			
			_tapCloserGesture = new TapGesture();
			_tapCloserGesture.Target = _closerContainer;
			_tapCloserGesture.OnFinish = OnTapBgEvent;
			Gestures.Add(_tapCloserGesture);
			
			// The closer-all strip only dismisses the skill info panel opened by ShowSkillPanel.
			_tapCloserAllGesture = new TapGesture();
			_tapCloserAllGesture.Target = _closerAllContainer;
			_tapCloserAllGesture.OnFinish = OnTapCloserAllEvent;
			Gestures.Add(_tapCloserAllGesture);
			
			// The closer-all strip stays hidden until ShowSkillPanel shows it, while _closerAll
			// stays visible until StartManualAttack hides it.
			GOManager.SetActive(_closerAllContainer, false);
			GOManager.SetActive(_closerAll, true);
		}

		/// <summary>
		/// Clears any earlier background and loads the one named by the combat's PointBg into
		/// _combatBg; IsCompleteLoad reports false until the loader calls CompleteLoad with the new
		/// object.
		/// </summary>
		public void StartLoad()
		{
			_isCompleteLoad = false;
			string pointBg = App.Data.AppData.Combat.PointBg;
			GOManager.DestroyAllGhilds(_combatBg);

            AssetManager.AssetLoader.LoadBackground(_combatBg, "combat", pointBg, CompleteLoad);
		}
		
		/// <summary>
		/// Builds the light controller from the loaded background; SetLightColor depends on it, so
		/// SetLightColor is only usable after this has run.
		/// </summary>
		private void CompleteLoad(GameObject value)
		{
			_isCompleteLoad = true;
			_lightBackground = new LightBackground(value);

			_overlay.UpdateChilds();
		}

		public bool IsCompleteLoad()
		{
			return _isCompleteLoad;
		}

		public void SetLightColor(Color c)
		{
			_lightBackground.SetLightColor(c);
		}
		
		/// <summary>
		/// Returns null when the arena has no FloorEmmiter child.
		/// </summary>
		public Zennerel_emitter GetEmmiter()
		{
			GameObject floor = GOManager.GetChildByName(_arenaContainer, "FloorEmmiter");
			if (floor != null) {
				return floor.GetComponent<Zennerel_emitter>();
			}
			else {
				return null;
			}
		}

		/// <summary>
		/// Undoes OnShow and removes the loaded background.
		/// </summary>
		protected override void OnHide()
		{
			_overlay.Destruct();
			_overlay = null;
			
			GOManager.DestroyAllGhilds(_combatBg);

			_skillInfoPanel.Destruct();
			_skillInfoPanel = null;
			
			_charInfoPanel.Destruct();
			_charInfoPanel = null;
			
			_charTurnPanel.Destruct();
			_charTurnPanel = null;

			Gestures.Remove(_tapGesture);
			_tapGesture.Destruct();
			_tapGesture = null;
			
			Gestures.Remove(_tapCloserGesture);
			_tapCloserGesture.Destruct();
			_tapCloserGesture = null;
			
			Gestures.Remove(_tapCloserAllGesture);
			_tapCloserAllGesture.Destruct();
			_tapCloserAllGesture = null;
			
			// The light background only exists if loading finished, so it may still be null here.
			if (_lightBackground != null) {
				_lightBackground.Destruct();
			}
			_lightBackground = null;
			
			_overheadPanel.Destruct();
			_overheadPanel = null;
			
			_timePanel.Destruct();
			_timePanel = null;
			
			_chatPanel.Destruct();
			_chatPanel = null;
			
			_selectCharacterPanel.Destruct();
			_selectCharacterPanel = null;
			
			_bottomPanel.Destruct();
			_bottomPanel = null;
			
			_textPanel.Destruct();
			_textPanel = null;

			_selectFighter = null;
		}

		//------------------------------- PUBLIC -------------------------------
		public GameObject GetTeamContainer(bool isEnemy)
		{
			// Enemies sit in the right-hand box and the player's team in the left-hand one.
			return GOManager.GetChildByName(_arenaContainer, isEnemy ? "RightTeamBox" : "LeftTeamBox");
		}
		
		public TeamControll GetTeamControll()
		{
			return _teamControll;
		}
		
		public void ShowUseSkill(object skill)
		{
			_textPanel.ShowSkill(skill as SkillData);
		}
		
		public void QuakeArena()
		{
			_quakeEffect.Show(QuakeType.Linear, 15, 15);
			Vibration.Start();
		}
		
		public void HideInfoPanel()
		{
			_teamControll.UnSelectWeapoon();
		}
		
		/// <summary>
		/// Toggles the info panel: a second call for the fighter already shown closes it, and any
		/// other fighter replaces the content. The closer strip is shown exactly while the panel is
		/// open, so a tap outside the panel closes it through OnTapBgEvent.
		/// </summary>
		public void ShowCharInfo(Fighter fighter)
		{
			if (_charInfoPanel.IsShow() && _charInfoPanel.GetFighter() == fighter)
			{
				_charInfoPanel.Hide();
				GOManager.SetActive(_closerContainer, false);
			}
			else
			{
				_charInfoPanel.Show(fighter);
				GOManager.SetActive(_closerContainer, true);
			}
		}
		
		/// <summary>
		/// Shows the closer-all strip with the panel, so the next tap on it reaches
		/// OnTapCloserAllEvent and hides both again.
		/// </summary>
		public void ShowSkillPanel(SkillData skill)
		{
			_skillInfoPanel.Show(skill);
			GOManager.SetActive(_closerAllContainer, true);
		}
		
		public void UpdateCharTurn (object fighters)
		{
			// Takes an untyped argument; anything other than a List<Fighter> is ignored.
			if (fighters is List<Fighter>)
			{
				_charTurnPanel.UpdateView(fighters as List<Fighter>);
			}
		}

		public void ShowDefault(object character)
		{

		}
		
		public void SetTeams(TeamControll teamControll)
		{
			_teamControll = teamControll;
		}
		
		public void ShowWhiteLight()
		{
		}
		
		/// <summary>
		/// Does nothing before the component is initialised. Otherwise it fades the overlay to dark
		/// grey (0.3 per channel) or back to white.
		/// </summary>
		public void SetDark(bool value)
		{
			if (!_isInit)
				return;

			if (value)
			{
				_overlay.ColorTo(new Color(0.3f,0.3f,0.3f, 1), 10 );
			}
			else
			{
				_overlay.ColorTo(new Color(1, 1, 1, 1), 10 );
			}
		}
		
		public void DisplayEffect(int id, SkillData skill, Vector3 position, bool isEnemy)
		{
			_skillDisplayBox.Add(id, skill, position, isEnemy);
		}
		
		public void ShowTimePanel(int seconds, System.Action onTimeLeft)
		{
			_timePanel.Show(seconds, onTimeLeft);
			_chatPanel.Show();
		}
		
		/// <summary>
		/// Enemy taps only toggle their info and reset the view. A tap on the fighter already
		/// selected, or on one that CanAttackOnThis rejects, only toggles info. Any other own
		/// fighter becomes the selection and opens its skill list (Character/ShowAll).
		/// </summary>
		public void SelectFighter(Fighter fighter)
		{
            Debug.Log("SelectFighter");
            if (!_isManualAttack) {
                return;
            }

            if (fighter.IsEnemy())
            {
                ShowCharInfo(fighter);
                UpdateViewPanel(ActiveType.None, ActiveSubType.None);
            }
            else
            if (_selectFighter == fighter || !fighter.CanAttackOnThis())
            {
                ShowCharInfo(fighter);
            }
            else
            {
                _selectFighter = fighter;
                UpdateViewPanel(ActiveType.Character, ActiveSubType.ShowAll);

                // With the info panel already open, the call switches it to the new fighter;
                // otherwise the selection is reported to the quest triggers.
                if (_charInfoPanel.IsShow())
                {
                    ShowCharInfo(fighter);
                }
                else
                {
                    // Falls back to character id 0 when the fighter has no character data.
                    int ch_id = 0;
                    if (_selectFighter != null && _selectFighter.GetCharacterData() != null) {
                        ch_id = _selectFighter.GetCharacterData().Tid.Value;
                    }
                    App.Controller.Quests.TriggerController.Add("select_character", ch_id.ToString(), 1);
                    App.Controller.Quests.TriggerController.Add("health_percent_on_select", fighter.GetCharacterData().PercentHealth(0).ToString(), 1);
                    App.Controller.Quests.TriggerController.Add("charge_percent_on_select", fighter.GetCharacterData().PercentCharge(0).ToString(), 1);
                }
            }
		}
		
		/// <summary>
		/// A second pick of the same non-item skill whose target is Self or AllAllies applies it at
		/// once to the selected fighter. Every pick then moves the current view type to SelectOne
		/// for that skill.
		/// </summary>
		public void ShowInfoPanel(SkillData skill)
		{
			_teamControll.SelectWeapoon(skill);
			
			if (_selectSkill == skill && _selectSkill.ItemCreator == null) {
				
				if (_selectSkill.Target == SkillData.TargetType.Self || _selectSkill.Target == SkillData.TargetType.AllAllies) {
					_teamControll.OnFighterClick(_selectFighter);
				}
			}
			
			_selectSkill = skill;
			
			UpdateViewPanel(_type, ActiveSubType.SelectOne);
		}
		
		/// <summary>
		/// Converts an item into the general skill named by its SkillClass, tags that skill with
		/// the item, and handles it as a skill pick. Null items, and items whose skill lookup
		/// returns null, are ignored.
		/// </summary>
		public void ShowInfoPanel(ItemData item)
		{
			if (item == null) {
				return;
			}
			
			SkillData skill = SkillController.GetGeneralSkillByName(null, item.SkillClass);
			if (skill != null) {
				skill.ItemCreator = item;
				ShowInfoPanel(skill);
			}
		}
		
		/// <summary>
		/// Acts as a toggle, because UpdateViewPanel turns a repeated Items/ShowAll request into
		/// None.
		/// </summary>
		public void ShowItems()
		{
			Debug.Log("ShowItems");
			UpdateViewPanel(ActiveType.Items, ActiveSubType.ShowAll);
		}
		
		/// <summary>
		/// Enables player input. _closerAll is hidden for the whole manual phase and shown again by
		/// EndManualAttack.
		/// </summary>
		public void StartManualAttack()
		{
			_bottomPanel.SetManualAttack(true);
			_isManualAttack = true;
			
			GOManager.SetActive(_closerAll, false);
		}
		
		public void EndManualAttack()
		{
			_bottomPanel.SetManualAttack(false);
			_isManualAttack = false;
			GOManager.SetActive(_closerAll, true);
		}
		
		public void ResetOnDeffault()
		{
            Debug.Log("ResetOnDeffault");
			UpdateViewPanel(ActiveType.None, ActiveSubType.None);
		}
		
		/// <summary>
		/// In the Items view this goes through ShowItems: from SelectOne it returns to the full
		/// item list, and from ShowAll the toggle closes it. Any other view is reset to None.
		/// </summary>
		public void HideAll()
		{
            Debug.Log("HideAll");
			if (_type == ActiveType.Items) {
				ShowItems();
			}else
			{
				UpdateViewPanel(ActiveType.None, ActiveSubType.None);
			}	
		}
		
		public void ExitListener()
		{
			_teamControll.Surrender();
		}
		
		/// <summary>
		/// Steps one level back: SelectOne returns to ShowAll of the same type, ShowAll closes to
		/// None, and the None view does nothing.
		/// </summary>
		public void BackListener()
		{
            Debug.Log("BackListener");
			if (_type == ActiveType.Items) {
				if (_subType == ActiveSubType.SelectOne) {
					UpdateViewPanel(ActiveType.Items, ActiveSubType.ShowAll);
				}
				else {
					UpdateViewPanel(ActiveType.None, ActiveSubType.None);
				}
			}else
			if (_type == ActiveType.Character)
			{
				if (_subType == ActiveSubType.SelectOne) {
					UpdateViewPanel(ActiveType.Character, ActiveSubType.ShowAll);
				}
				else {
					UpdateViewPanel(ActiveType.None, ActiveSubType.None);
				}
			}
		}
		
        private void OnTapCloserAllEvent(object evt)
        {
			_skillInfoPanel.Hide(true);

			GOManager.SetActive(_closerAllContainer, false);
		}

        /// <summary>
        /// The first tap closes the character info if it is open; only a tap with no info shown
        /// resets the whole view.
        /// </summary>
        private void OnTapBgEvent(object evt)
        {
            Debug.Log("OnTapBgEvent");
			
			if (_charInfoPanel.IsShow())
			{
				HideCharInfo();
			}
			else
			{
				UpdateViewPanel(ActiveType.None, ActiveSubType.None);

				GOManager.SetActive(_closerContainer, false);
			}
        }
		
		public void HideCharInfo()
		{
			_charInfoPanel.Hide();
			GOManager.SetActive(_closerContainer, false);
		}
		
		
		/// <summary>
		/// Single place where the view state changes. It first resets the team target and the text,
		/// then each branch sets the darkening, the targeting, the panels and the selection for its
		/// state. It needs SetTeams to have run, since it calls _teamControll unconditionally.
		/// </summary>
		private void UpdateViewPanel(ActiveType type, ActiveSubType subType)
		{
			// A repeated request for the full item list closes it instead, so the items button
			// toggles.
			if (_type == ActiveType.Items && 
			    type == ActiveType.Items && 
			    _subType == ActiveSubType.ShowAll && 
			    subType == ActiveSubType.ShowAll) {
				type = ActiveType.None;
				subType = ActiveSubType.None;
			}
			
			_type = type;
			_subType = subType;
			
			_teamControll.SetTargetUserTeam();
			
			_textPanel.ShowWait();
			
			// Item view: no fighter is selected. A chosen item targets the enemy team with no
			// acting fighter, while the list view clears the skill.
			if (_type == ActiveType.Items) {
				SetDark(true);
				_selectFighter = null;
				_teamControll.UnSelectFighter();
				_teamControll.ActiveItems(true);
				
				_textPanel.Hide();
				if (_subType == ActiveSubType.SelectOne)
				{
					_bottomPanel.SelectWeapoon(_selectSkill);
					_teamControll.SetTargetEnemyTeam(null, _selectSkill);
				}
				else
				{
					_bottomPanel.ShowItems();
					_selectCharacterPanel.Hide();
					_selectSkill = null;
					_teamControll.UnSelectWeapoon();
				}
			}else
			if (_type == ActiveType.Character)
			{
				_teamControll.ActiveItems(false);
				SetDark(true);
				
				if (_subType == ActiveSubType.SelectOne)
				{
					_bottomPanel.SelectWeapoon(_selectSkill);
					_selectCharacterPanel.SelectWeapoon(_selectSkill);
					_teamControll.SetTargetEnemyTeam(_selectFighter, _selectSkill);
					HideCharInfo();
				}
				else
				{
					_teamControll.SelectFighter(_selectFighter);
					_teamControll.SetTargetNobody();
					
					_textPanel.ShowHint(1);
					_bottomPanel.Hide();
					_selectCharacterPanel.Show(_selectFighter);
					_selectSkill = null;
					_teamControll.UnSelectWeapoon();
				}
			}
			else
			{
				// Default view clears every selection and lifts the darkening; hint 0 only appears
				// while the player may act.
				_teamControll.ActiveItems(false);
				_teamControll.UnSelectFighter();
				_bottomPanel.Hide();
				if (_isManualAttack) {
					_textPanel.ShowHint(0);
				} else {
					_textPanel.ShowWait();
					
					_bottomPanel.Hide();
					_teamControll.SetTargetNobody();
				}
				
				_selectCharacterPanel.Hide();
				_selectFighter = null;
				_teamControll.UnSelectWeapoon();
				
				SetDark(false);
			}
		}
		
		public void OnMoveLine(Vector3 position)
		{
			_teamControll.MoveSelectLine(position);
		}
		
		public void OnCompleteMoveLine(Vector3 position)
		{
			_teamControll.CompleteMoveSelectLine(position);
		}
		
		public void SetData(MissionData missionData)
		{
			// The bottom panel exists only between OnShow and OnHide; outside that window the
			// mission data is dropped.
			if (_bottomPanel != null) {
				_bottomPanel.SetData(missionData);
			}
		}
		
		enum ActiveType
		{
			None,
			Character,
			Items,
		};
		
		enum ActiveSubType
		{
			None,
			ShowAll,
			SelectOne,
			/// <summary>
			/// Sub-state inside a type: ShowAll lists entries and SelectOne has one skill or item
			/// picked.
			/// </summary>
			Use
		};
	}
}
