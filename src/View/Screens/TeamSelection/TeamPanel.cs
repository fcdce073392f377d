/*
 * Lets the player pick a team for a mission. Available characters sit in a horizontally scrolling
 * row of pivots, and the chosen ones sit in a row of selection slots. A pool of eleven reusable
 * card objects is attached to pivots as they scroll into a visible band and returned to a hidden
 * container when they leave it. One swipe gesture drives the interaction: a touch starts
 * undecided, becomes a scroll or a drag, and on release either eases the row back inside its
 * bounds or passes the dragged pivot to TeamPivotController to fill, swap or leave a slot.
 * SetMissionData has to be called before the panel is shown, because building the lists reads the
 * mission's ally without a null check. The fight and recharge buttons save the chosen team, then
 * start combat through a timed task queue or open the recharge screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Utils;
using UnityEngine;
using static UnityEngine.Object;
using App.Controller.Characters;
using App.Controller.Combat;
using App.Controller.Locations;

using App.Core.EventManager;
using App.Data;
using App.View;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using App.Core.ButtonsManager;
using App.Core.DisplayManager;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Core.SpriteManager;
using App.Core.TaskManager;
using App.View.Screens;


namespace App.View.Screens.TeamSelection
{
    public class TeamPanel : ScreenPanel
    {
        /// <summary>
        /// State of the current touch: No until the gesture is classified, Scroll while horizontal
        /// movement shifts the row, and Drag while one pivot follows the finger.
        /// </summary>
        private enum SwipeModeE
        {
            No,
            Scroll,
            Drag
        }

        /// <summary>
        /// CheckButtons enables fight and recharge only at or above this count, and ChoosenCardsCnt
        /// includes the mission's ally NPC when there is one.
        /// </summary>
        private const int MIN_IN_TEAM = 2;
        public bool ShowFirendsPanel = true;

        /// <summary>
        /// Set by the first fight press; later fight and recharge presses then return early, and
        /// CheckButtons keeps both buttons disabled until ResetScript clears it.
        /// </summary>
        private bool _lockButtons;
        /// <summary>
        /// True while UpdatePivotToView has row pivots tweening to their places; it blocks starting
        /// a scroll and the bounce in TweenOffset until TweeningCard clears it.
        /// </summary>
        private bool _tweeningCard;
        /// <summary>
        /// True while a tween on _offsetX is running; cleared by TweeningOffset when the tween
        /// completes and by StartTouch when a new touch begins.
        /// </summary>
        private bool _tweeningOffset;
        /// <summary>
        /// Read by the pivot filter in GetCurrTeam; it is set to false when there is no saved team
        /// and no ally, so that nothing gets placed in a slot.
        /// </summary>
        private bool _loadCharData = true;
        /// <summary>
        /// Set when a drag ends and cleared by SaveTeam, so OnHide saves the team only if a drag
        /// changed something since the last save.
        /// </summary>
        private bool _saveOnHide;
        /// <summary>
        /// When true, ResetScript moves the row back to its left edge; screens opened from here set
        /// it to false, so coming back keeps the scroll position.
        /// </summary>
        private bool _resetScrollOffset;

        /// <summary>
        /// Z depth for the pivot container and the pooled cards; OnInit sets it to 595.
        /// </summary>
        public int CardZIndex = 5;
        /// <summary>
        /// Number of filled selection slots, counting the ally; it is also subtracted from
        /// PivotList.Count to get how many pivots remain in the row.
        /// </summary>
        public int ChoosenCardsCnt;

        /// <summary>
        /// Horizontal position of the pivot row; the tweens address it by the string "_offsetX", so
        /// renaming the field breaks them silently.
        /// </summary>
        public float _offsetX;

        /// <summary>
        /// Screen width divided by a reference width for the display type, applied to cards and
        /// slots; it stays 0 for any other display type.
        /// </summary>
        private float _scaleMod;
        private int _zIndex = 5;
        private App.Core.ButtonsManager.SimpleButton _rechargeButton;
        private App.Core.ButtonsManager.GestureButton _fightButton;

        /// <summary>
        /// Parent of the scrolling row pivots; UpdatePivotsCards moves it to _offsetX, so every
        /// pivot under it scrolls together.
        /// </summary>
        public GameObject PivotsContainer;
        /// <summary>
        /// Chosen pivots are reparented here so they stay fixed in their slots while the row
        /// scrolls.
        /// </summary>
        public GameObject PivotsStaticContainer;
        /// <summary>
        /// One pivot per selectable character, in the order of _cardToChooseFrom, including pivots
        /// that have moved into slots.
        /// </summary>
        public List<Pivot> PivotList = new List<Pivot>();
        /// <summary>
        /// Team slots built from the SelectionPivot children, ordered by the number in their names.
        /// </summary>
        public List<Pivot> ChoosenSlotsList = new List<Pivot>();
        /// <summary>
        /// Holds pooled cards that no pivot is using, kept hidden at z -1000.
        /// </summary>
        private GameObject _cardsContainer;
        private GameObject _teamCurrContainer;
        private GameObject _startButtonContainer;
        private GameObject _leftPanelContainer;
        private tk2dSprite _plashka;

        private Zennerel_emitter _lightEmmiter;

        /// <summary>
        /// Last touch sample; it gives both the swipe angle and the per-move x delta.
        /// </summary>
        private Vector2 _prevTouchPos = Vector2.zero;
        /// <summary>
        /// x is the spacing between row items (Width / 6.02) and y is the height of the row; a
        /// release above y + 20 counts as moving toward the slots.
        /// </summary>
        private Vector2 _pivotsPositiontXY = Vector2.zero;
        /// <summary>
        /// Only y is read: a chosen pivot released above it but away from any slot goes back to its
        /// own slot instead of being removed.
        /// </summary>
        private Vector2 _slotsPaddingtXY = Vector2.zero;
        /// <summary>
        /// Offset from the finger to the pivot at touch start, so a dragged pivot keeps its grip
        /// point instead of jumping under the finger.
        /// </summary>
        private Vector2 _offsetDrag = Vector2.zero;

        /// <summary>
        /// How many item spacings fit across the scroll area; it can be fractional.
        /// </summary>
        private float _itemsInRow;
        /// <summary>
        /// Total width of the pivots still in the row; UpdateScrollItemsArea recomputes it before
        /// it is used.
        /// </summary>
        private float _scrollItemsWidth;
        private float _scrollItemsPadding;
        /// <summary>
        /// Half of the card's size: x is used as a half-width margin when placing and culling, and
        /// y as the snap distance to a slot.
        /// </summary>
        private Vector2 _scrollItemSize = Vector2.zero;
        /// <summary>
        /// x is the left edge of the scroll band and the largest allowed _offsetX; y is the right
        /// edge used for culling.
        /// </summary>
        private Vector2 _scrollArea = Vector2.zero;
        private SwipeGesture _gesture;
        private TaskExecutor _taskExecutor;

        /// <summary>
        /// The pool of eleven card objects; CardId equals the card's index in the pool.
        /// </summary>
        private readonly List<Card> _cardsList = new List<Card>();
        /// <summary>
        /// Rebuilt from the filled slots by UpdateChoosenList, in slot order; SaveTeam, the energy
        /// steps and CheckButtons read it.
        /// </summary>
        private readonly List<Card> _choosenCards = new List<Card>();
        /// <summary>
        /// Characters indexed by each pivot's StaticId; the ally, if any, is appended last.
        /// </summary>
        private List<CharacterData> _cardToChooseFrom = new List<CharacterData>();

        /// <summary>
        /// Character of a tapped card; any move clears it, so only a touch with no movement opens
        /// the inventory on release.
        /// </summary>
        private CharacterData _showBagData;
        private Pivot _clickedPivotRef;
        /// <summary>
        /// True when the touch began on Plashka or on a card; only then can a horizontal swipe
        /// scroll the row or fling it.
        /// </summary>
        private bool _isClickedScroll;
        private MissionData _missionData;
        private SwipeModeE _swipeMode;

        /// <summary>
        /// Has to be called before the panel is shown; OnHide sets the mission back to null.
        /// </summary>
        public void SetMissionData(MissionData data)
        {
            _missionData = data;
        }

        /// <summary>
        /// A new TaskExecutor is created on each show, the layout and lists are rebuilt by
        /// ResetScript, and the buttons are then set for the restored team.
        /// </summary>
        protected override void OnShow()
        {
            _taskExecutor = new TaskExecutor();
            _saveOnHide = false;

            Gui.BackgroundScrn.Show();
            Gui.BackgroundScrn.SetVisibleBottomPanel(true);
            Gui.BackgroundScrn.SetVisibleTopPanel(true);
            Gui.BackgroundScrn.SetTitle("CHOOSE GROUP");
            ResetScript();
            CheckButtons();
        }

        /// <summary>
        /// One-time lookup of the scene children and setup of sizes and buttons; ResetScript builds
        /// on the containers found here.
        /// </summary>
        protected override void OnInit()
        {
            _zIndex = 590;

            // Places cards 5 units behind the panel's base depth, giving 595.
            CardZIndex = _zIndex + 5;

            float maxX = DisplayController.Width;

            // Example: an Hd display 830 wide gives _scaleMod = 830 / 1660 = 0.5.
            if (DisplayController.DisplayType.Hd == DisplayController.CurrentDisplayType)
            {
                _scaleMod = maxX / 1660;
            }
            else if (DisplayController.DisplayType.FullHd == DisplayController.CurrentDisplayType)
            {
                _scaleMod = maxX / 2600;
            }
            else if (DisplayController.DisplayType.Retina == DisplayController.CurrentDisplayType)
            {
                _scaleMod = maxX / 2900;
            }

            PivotsStaticContainer = GOManager.GetChildByName(_clip, "PivotStaticContainer");
            _cardsContainer = GOManager.GetChildByName(_clip, "CardsContainer");
            // Unused pool cards are parked at z -1000, at the bottom-left corner of the screen.
            _cardsContainer.transform.position = new Vector3(DisplayController.MinX, DisplayController.MinY, -1000);

            PivotsContainer = GOManager.GetChildByName(_clip, "PivotContainer");
            PivotsContainer.transform.position = new Vector3(DisplayController.MinX, 0, PivotsContainer.transform.position.z);

            _teamCurrContainer = GOManager.GetChildByName(_clip, "TeamCurrContainer");
            _leftPanelContainer = GOManager.GetChildByName(_clip, "LeftPanelContainer");
            _startButtonContainer = GOManager.GetChildByName(_clip, "StartButton");
            // ResetScript destroys and recreates this button on every show, because OnHide
            // destroys it through DestructGesture.
            _fightButton = new GestureButton(_startButtonContainer, FightListener);
            _plashka = GOManager.GetChildByName(_clip, "Plashka").GetComponent<tk2dSprite>();

            // Plashka is stretched by width / 1.777 and height / 4.5; touches that start on it are
            // allowed to scroll the row.
            _plashka.scale = new Vector2(maxX / 1.777f, DisplayController.Height / 4.5f);

            var rechargeButtonObj = GOManager.GetChildByName(_leftPanelContainer, "RechargeButton");
            _rechargeButton = Buttons.Add(rechargeButtonObj, RechargeButtonListener);

            var groupNameLabel = new TKText(GOManager.GetChildByName(_clip, "GroupName"), false);
            groupNameLabel.SetText("Alpha");

            // The first show after init starts with the row at its left edge.
            _resetScrollOffset = true;
        }

        /// <summary>
        /// Rebuilds the gesture, the fight button, the layout values and all card lists; it runs on
        /// every show.
        /// </summary>
        public void ResetScript()
        {
            HOTween.Init();

            _lockButtons = false;
            // Removes the previous gesture so that only one swipe handler is registered at a time.
            if (_gesture != null)
            {
                Gestures.Remove(_gesture);
                _gesture.Destruct();
            }

            if (_fightButton != null)
            {
                _fightButton.Destruct();
            }
            _fightButton = null;
            _fightButton = new GestureButton(_startButtonContainer, FightListener);

            // Gesture init
            _gesture = new SwipeGesture
                       {
                           OnStart = StartTouch,
                           OnMove = MoveTouch,
                           OnFinish = EndTouch,
                           OnCancel = EndTouch
                       };
            // A cancelled touch also goes to EndTouch, so a drag that is interrupted still settles
            // into a slot or returns to the row.
            Gestures.Add(_gesture);

            _swipeMode = SwipeModeE.No;
            _prevTouchPos = Vector2.zero;
            ChoosenCardsCnt = 0;

            // Example: Width 960, Height 640, MinY 0 gives spacing 960 / 6.02 ≈ 159.5 and row y =
            // 150 + 160 / 4 = 190.
            _pivotsPositiontXY = new Vector2(DisplayController.Width / 6.02f, 150 + (DisplayController.Height - 480) / 4 + DisplayController.MinY);
            // With MinX -480 and spacing 159.5, the band runs from -460 to 6 × 159.5 - 480 - 20 ≈
            // 457.
            _scrollArea = new Vector2(DisplayController.MinX + 20, 6 * _pivotsPositiontXY.x + DisplayController.MinX - 20);
            _scrollItemsPadding = _pivotsPositiontXY.x;
            if (_resetScrollOffset)
            {
                _offsetX = _scrollArea.x;
            }

            PivotsContainer.transform.position = new Vector3(_scrollArea.x, 0, PivotsContainer.transform.position.z);
            UpdateAvailCardsList();
        }

        /// <summary>
        /// Builds the card pool, one row pivot per character, and the slot pivots, then moves the
        /// saved team into slots and lays out the rest of the row. PivotList is emptied by OnHide
        /// and OnDestruct rather than here, so this expects to run once per show.
        /// </summary>
        public void UpdateAvailCardsList()
        {
            ChoosenCardsCnt = 0;
            _cardToChooseFrom.Clear();
            _choosenCards.Clear();
            _cardsList.Clear();

            _cardToChooseFrom = CharactersController.GetCardInTeam();

            // Eleven hidden pooled cards with no character yet; UpdatePivotsCards gives them faces
            // as pivots come into view.
            for (var i = 0; i < 11; i++)
            {
                var characterCardData = new CharacterCard(null, true, false);
                characterCardData.ShowBottomInfo(true, false);
                var obj = characterCardData.Clip;
                obj.transform.position = new Vector3(0, 0, CardZIndex);
                obj.name = "Card: " + i;
                GOManager.SetParent(_cardsContainer, obj);
                var card = new Card
                           {
                               Busy = false, CardId = i, CharacterCardData = characterCardData, CardObj = characterCardData.Clip
                           };
                card.CardObj.SetActive(false);
                card.CardObj.transform.localScale = new Vector3(_scaleMod, _scaleMod, 1);
                _cardsList.Add(card);
            }

            // Half the first card's size; the pool is never empty here, so index 0 exists.
            _scrollItemSize = GOManager.GetSize(_cardsList[0].CardObj, true) / 2.0f;

            // Example: band -460 to 457 with spacing 159.5 gives |−917| / 159.5 ≈ 5.75 items.
            _itemsInRow = Mathf.Abs((_scrollArea.x - _scrollArea.y) / _scrollItemsPadding);

            // The ally goes at the end of the list, so its StaticId is the last index.
            if (_missionData.AllyNpc != null)
            {
                _cardToChooseFrom.Add(_missionData.AllyNpc);
            }

            var j = 0;
            foreach (var data in _cardToChooseFrom)
            {
                var pivotObj = new GameObject { name = "Pivot: " + j };
                GOManager.SetParent(PivotsContainer, pivotObj);
                pivotObj.transform.localPosition = Vector3.zero;
                // StaticId indexes _cardToChooseFrom and never changes; ViewId is the pivot's
                // place in the row and drops by one for each pivot before it that leaves the row.
                var pivot = new Pivot(pivotObj) { CardData = data, StaticId = j, CardId = j, ViewId = j };
                PivotList.Add(pivot);
                j++;
            }

            ChoosenSlotsList.Clear();
            j = 0;

            var leftPoint = GOManager.GetChildByName(_leftPanelContainer, "LeftPointSlot").transform.position.x;
            var rightPoint = GOManager.GetChildByName(_startButtonContainer, "RightPointSlot").transform.position.x;
            // Slots are centred between LeftPointSlot and RightPointSlot, at the height of the
            // start button.
            var middlePoint = leftPoint + (rightPoint - leftPoint) / 2.0f;
            var startPos = new Vector2(middlePoint, _startButtonContainer.transform.position.y);

            // Looks up SelectionPivot1 to SelectionPivotN, where N is the child count; names that
            // are not found are skipped.
            for (var i = 1; i <= _teamCurrContainer.transform.childCount; i++)
            {
                var slot = GOManager.GetChildByName(_teamCurrContainer, "SelectionPivot" + i);
                if (slot != null)
                {
                    var pivot = new Pivot(slot) { HasCard = false };
                    pivot.Clip.transform.localScale = new Vector3(_scaleMod, _scaleMod, 1);
                    var pivotWidth = GOManager.GetSize(pivot.Clip, false).x;
                    var padding = 40.0f;
                    pivotWidth += padding;
                    // Slot i goes at middle + (width + 40) × (i - 2), so with a width of 100,
                    // slots 1, 2 and 3 sit at -140, 0 and +140 from the middle.
                    pivot.Clip.transform.position = new Vector3(startPos.x + (pivotWidth * (i - 2)), startPos.y, pivot.Clip.transform.position.z);

                    ChoosenSlotsList.Add(pivot);
                    j++;
                }
            }

            // The x part works out to CenterX because the spacing is subtracted and then added
            // back; y is MaxY - row y + 10 + MinY.
            _slotsPaddingtXY = new Vector2(DisplayController.CenterX - _pivotsPositiontXY.x + (_pivotsPositiontXY.x), DisplayController.MaxY - _pivotsPositiontXY.y + 10.0f + DisplayController.MinY);

            if (_cardToChooseFrom.Count > 0)
            {
                _loadCharData = true;
                UpdatePivotsCards(true);
            }

            // Moves the saved team into slots before the row is laid out, so the row layout below
            // skips the pivots that are now chosen.
            GetCurrTeam();

            foreach (var pivot in PivotList.Where(pivot => !pivot.Choosen))
            {
                // Example: ViewId 2, spacing 159.5 and half width 60 give 2 × 159.5 + 60 = 379 in
                // the container's local space.
                var itemX = (_scrollItemsPadding * pivot.ViewId) + _scrollItemSize.x;
                pivot.Clip.transform.localPosition = new Vector3(itemX, _pivotsPositiontXY.y, 0);
            }
            UpdatePivotToView();
        }

        /// <summary>
        /// Matches the saved team, with the ally first, against the row pivots and moves each match
        /// into the slot of the same index.
        /// </summary>
        public void GetCurrTeam()
        {
            _loadCharData = true;

            // Copies the list so the stored team list is not changed by the edits below.
            var list = new List<CharacterData>(AppData.UserTeam.GetCharList());

            var newlist = new List<CharacterData>();

            // The ally goes first, so it always takes the first slot.
            if (_missionData.AllyNpc != null)
            {
                newlist.Add(_missionData.AllyNpc);
            }

            foreach (var d in list.Where(d => d != null))
            {
                newlist.Add(d);
            }

            list.Clear();
            list = new List<CharacterData>(newlist);

            // With no saved members and no ally, nothing is placed and ChoosenCardsCnt stays as
            // the caller left it.
            if (list.Count <= 0)
            {
                _loadCharData = false;
                return;
            }

            var listCnt = newlist.Count;

            if (listCnt > 0)
            {
                // Example: an ally plus three saved members gives 4 entries; both values become 3,
                // and the last saved member is dropped.
                ChoosenCardsCnt = Mathf.Clamp(listCnt, 1, 3);
                listCnt = Mathf.Clamp(listCnt, 0, 3);
            }

            for (var i = 0; i < listCnt; i++)
            {
                // Finds the row pivot with the same character Id that is not yet chosen; this
                // needs at least listCnt entries in ChoosenSlotsList.
                foreach (var pivot in PivotList.Where(pivot => _loadCharData && pivot.CardData.Id == list[i].Id && !pivot.Choosen))
                {
                    // Moves the pivot to the slot's x and y in world space and keeps its own z.
                    pivot.Clip.gameObject.transform.position = new Vector3(ChoosenSlotsList[i].Clip.gameObject.transform.position.x, ChoosenSlotsList[i].Clip.gameObject.transform.position.y, pivot.Clip.gameObject.transform.position.z);
                    pivot.Choosen = true;
                    // Reparenting to the static container stops the chosen pivot from moving with
                    // the scroll offset.
                    GOManager.SetParent(PivotsStaticContainer, pivot.Clip, false);

                    // The slot copies the pivot's identity; UpdateChoosenList later builds
                    // _choosenCards from these fields.
                    ChoosenSlotsList[i].CardData = pivot.CardData;
                    ChoosenSlotsList[i].HasCard = true;
                    ChoosenSlotsList[i].Choosen = true;
                    ChoosenSlotsList[i].CardData = pivot.CardData;
                    ChoosenSlotsList[i].CharacterCardData = pivot.CharacterCardData;
                    ChoosenSlotsList[i].CardId = pivot.CardId;
                    ChoosenSlotsList[i].StaticId = pivot.StaticId;

                    // A locked pivot cannot start a drag in MoveTouch, and a locked slot cannot be
                    // replaced or switched in EndTouch.
                    if (pivot.CardData.IsAllyNpc)
                    {
                        pivot.Locked = true;
                        ChoosenSlotsList[i].Locked = true;
                    }

                    // Closes the gap in the row: with ViewIds 0 to 4 and pivot 2 chosen, pivots 3
                    // and 4 become 2 and 3.
                    foreach (var currpivot in PivotList.Where(currpivot => currpivot.ViewId > pivot.ViewId))
                    {
                        currpivot.ViewId--;
                    }
                }
            }

            CheckButtons();

            UpdateChoosenList();
        }

        /// <summary>
        /// Both buttons need at least MIN_IN_TEAM chosen cards and no chosen card for which
        /// IsUpgrade returns true; _lockButtons overrides both checks.
        /// </summary>
        public void CheckButtons()
        {
            var noUpgrade = true;

            foreach (Card card in _choosenCards)
            {
                if (card != null && card.CardData != null)
                {
                    if (card.CardData.IsUpgrade())
                    {
                        noUpgrade = false;
                        break;
                    }
                }
            }

            if (_rechargeButton != null && _fightButton != null)
            {
                if (_lockButtons)
                {
                    _fightButton.SetActivate(false);
                    _rechargeButton.SetEnable(false);
                }
                else
                {
                    _rechargeButton.SetEnable(ChoosenCardsCnt >= MIN_IN_TEAM && noUpgrade);
                    _fightButton.SetActivate(ChoosenCardsCnt >= MIN_IN_TEAM && noUpgrade);

                    if (_missionData != null)
                    {
                        // The recharge button is hidden for boss combat, but its enabled state is
                        // still set above.
                        _rechargeButton.SetVisible(!_missionData.IsBossCombat);
                    }
                }
            }
        }

        /// <summary>
        /// Combat starts only if every chosen card has enough energy; otherwise the team is saved
        /// and the recharge screen opens.
        /// </summary>
        public void FightListener()
        {
            if (_lockButtons)
            {
                return;
            }

            // Locking comes first, so repeated presses are ignored, and removing the gesture stops
            // further drags while combat is being started.
            _lockButtons = true;

            Gestures.Remove(_gesture);
            if (_gesture != null)
            {
                _gesture.Destruct();
            }

            var allGreaterZero = true;

            foreach (Card card in _choosenCards)
            {
                // A card passes when GetEnergy() × 0.1 ≥ mission Energy: with GetEnergy() 80 it
                // has 8, so a mission costing 10 sends the player to recharge. Cards with null
                // data are skipped.
                if (card != null && _missionData != null && card.CardData != null && card.CardData.GetEnergy() * 0.1f < _missionData.Energy)
                {
                    allGreaterZero = false;
                    break;
                }
            }

            if (allGreaterZero)
            {
                StartCombatTask();
                // Blocks gestures until StartCombat hides the block.
                Gui.GestureBlock.Show();
            }
            else
            {
                SaveTeam();
                Gui.ShowScreen(Gui.ScreenType.RechargeTeam, _missionData);
            }

            _fightButton.SetActivate(false);
        }

        /// <summary>
        /// Saves first, so the stored team matches what goes into combat. When the mission costs
        /// energy, the queue plays the energy effect, pauses for 20, deducts energy, pauses for 75
        /// and then starts combat; with zero cost, only the combat task is queued.
        /// </summary>
        private void StartCombatTask()
        {
            SaveTeam();

            if (_missionData.Energy > 0)
            {
                _taskExecutor.AddInstantTask(new TaskAction(PlayCustomTeamEnergy));
                _taskExecutor.Pause(20);
                _taskExecutor.AddInstantTask(new TaskAction(DecreaseTeamEnergy));
                _taskExecutor.Pause(75);
            }
            _taskExecutor.AddInstantTask(new TaskAction(StartCombat));

        }

        /// <summary>
        /// Hides the gesture block shown by FightListener and hands the mission to the combat
        /// controller.
        /// </summary>
        public void StartCombat()
        {
            Gui.GestureBlock.Hide();
            CombatController.GotoCombat(_missionData);
        }

        /// <summary>
        /// For each pivot, finds the pooled card with the same CardId, then every chosen card for
        /// the same character, excluding the ally. That character spends the mission energy, and
        /// the card's CardUpdate component is refreshed.
        /// </summary>
        private void DecreaseTeamEnergy()
        {
            foreach (var pivot in PivotList)
            {
                foreach (Card card in _cardsList)
                {
                    if (card.CardId == pivot.CardId)
                    {
                        foreach (Card currCard in _choosenCards.Where(currCard => pivot.CardData != null && currCard.CardData.Id == pivot.CardData.Id && !pivot.CardData.IsAllyNpc))
                        {
                            currCard.CardData.UseEnergy(_missionData.Energy);
                            var cardUpdate = card.CardObj.GetComponent<CardUpdate>();
                            cardUpdate.UpdateCharData(pivot.CardData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Plays the energy effect on each pooled card whose displayed character is among the
        /// chosen cards; unlike DecreaseTeamEnergy, the ally is not excluded here.
        /// </summary>
        private void PlayCustomTeamEnergy()
        {
            foreach (var pivot in PivotList)
            {
                foreach (Card card in _cardsList)
                {
                    if (card.CardId == pivot.CardId)
                    {
                        foreach (Card currCard in _choosenCards.Where(currCard => currCard.CardData.Id == card.CharacterCardData.Data.Id))
                        {
                            card.CharacterCardData.PlayCustomEnergy(_missionData.Energy);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing while buttons are locked or no card is chosen; otherwise it opens the
        /// recharge screen, saves the team and keeps the scroll position for the return.
        /// </summary>
        public void RechargeButtonListener(object obj = null)
        {
            if (_lockButtons)
            {
                return;
            }

            if (_choosenCards != null && _choosenCards.Count > 0)
            {
                Gui.ShowScreen(Gui.ScreenType.RechargeTeam, _missionData);
                SaveTeam();
                _resetScrollOffset = false;
            }
        }

        /// <summary>
        /// Stores up to three non-ally character Ids in slot order, with 0 for empty places; for
        /// example, chosen [ally 7, 12, 30] saves 12, 30, 0.
        /// </summary>
        private void SaveTeam()
        {
            // Clearing the flag keeps OnHide from saving the same team again.
            _saveOnHide = false;

            var card1Id = 0;
            var card2Id = 0;
            var card3Id = 0;
            var packCards = new[] { 0, 0, 0 };

            var i = 0;

            foreach (var t in _choosenCards)
            {
                if (t != null && !t.CardData.IsAllyNpc)
                {
                    packCards[i] = t.CardData.Id;
                    i++;
                }
            }

            card1Id = packCards[0];
            card2Id = packCards[1];
            card3Id = packCards[2];

            CharactersController.SaveTeam(card1Id, card2Id, card3Id);
        }

        /// <summary>
        /// Rebuilds _choosenCards from the filled slots in slot order; that order is the order
        /// SaveTeam stores.
        /// </summary>
        public void UpdateChoosenList()
        {
            _choosenCards.Clear();
            foreach (var pivot in ChoosenSlotsList)
            {
                if (!pivot.HasCard)
                {
                    continue;
                }
                var card = new Card { CharacterCardData = pivot.CharacterCardData };
                if (card.CharacterCardData != null)
                {
                    card.CharacterCardData = pivot.CharacterCardData;
                }
                card.CardData = pivot.CardData;
                card.CardId = pivot.CardId;
                _choosenCards.Add(card);
            }
        }

        /// <summary>
        /// Takes no parameters so it can serve as a HOTween update callback, refreshing the pooled
        /// cards at every tween step.
        /// </summary>
        public void UpdatePivotsCardsPreload()
        {
            UpdatePivotsCards(false);
        }

        /// <summary>
        /// Moves the row container to _offsetX, then gives a free pooled card to each row pivot
        /// inside the visible band and takes cards back from pivots outside it.
        /// </summary>
        public void UpdatePivotsCards(bool instantLoad = false)
        {
            if (PivotsContainer == null)
            {
                return;
            }
            PivotsContainer.transform.position = new Vector3(_offsetX, PivotsContainer.transform.position.y, CardZIndex);

            var cnt = 0;
            foreach (var currPivot in PivotList)
            {
                // The band runs from MinX - half width - 30 to the right edge + half width + 30;
                // with MinX -480, half width 60 and right edge 457, that is -570 to 547 in world
                // x.
                if (currPivot.Clip.transform.position.x > DisplayController.MinX - _scrollItemSize.x - 30)
                {
                    if (currPivot.Clip.transform.position.x < _scrollArea.y + _scrollItemSize.x +30 && !currPivot.HasCard)
                    {
                        // Takes the first free pooled card; if all eleven are busy, the pivot
                        // stays without a card until one is freed.
                        foreach (var card in _cardsList.Where(card => !card.Busy))
                        {
                            GOManager.SetParent(currPivot.Clip, card.CardObj);
                            card.Busy = true;
                            card.CardObj.SetActive(true);
                            card.CardObj.transform.localPosition = Vector3.zero;
                            card.CardObj.transform.localScale = new Vector3(_scaleMod, _scaleMod, 1);
                            // The face is picked by StaticId, so a reused card shows the pivot's
                            // own character whatever its pool index.
                            card.CharacterCardData.UpdateFace(_cardToChooseFrom[currPivot.StaticId]);
                            currPivot.CardData = _cardToChooseFrom[currPivot.StaticId];
                            currPivot.CardId = card.CardId;
                            currPivot.CardObj = card.CardObj;
                            currPivot.HasCard = true;
                            break;
                        }
                        cnt++;
                    }
                }
                // A pivot outside the band gives up its card unless it is being dragged; a chosen
                // pivot's card stays attached, and only the pivot's fields are cleared.
                if (currPivot.Clip.transform.position.x < DisplayController.MinX - _scrollItemSize.x - 30 || currPivot.Clip.transform.position.x > _scrollArea.y + _scrollItemSize.x + 30)
                {
                    if (currPivot.HasCard && !currPivot.Drag)
                    {
                        currPivot.HasCard = false;
                        currPivot.CardObj = null;
                        currPivot.CardData = null;
                        foreach (var card in _cardsList.Where(card => card.Busy && card.CardId == currPivot.CardId && !currPivot.Choosen))
                        {
                            GOManager.SetParent(_cardsContainer, card.CardObj);
                            card.Busy = false;
                            card.CardObj.transform.localPosition = Vector3.zero;
                            card.CardObj.SetActive(false);
                            currPivot.HasCard = false;
                            currPivot.CardId = card.CardId;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves every row pivot that is neither chosen nor being dragged to the place given by its
        /// ViewId. Pivots near the screen tween there over 0.5 s, refreshing cards at each step;
        /// the others snap there.
        /// </summary>
        public void UpdatePivotToView()
        {
            foreach (var pivot in PivotList)
            {
                if (pivot.Choosen || pivot.Drag)
                {
                    continue;
                }
                var itemX = (_scrollItemsPadding * pivot.ViewId) + _scrollItemSize.x;
                // A pivot counts as near when it is within two item spacings of either screen
                // edge.
                if (pivot.Clip.transform.position.x - _pivotsPositiontXY.x * 2 < DisplayController.MinX + DisplayController.Width)
                {
                    if (pivot.Clip.transform.position.x + _pivotsPositiontXY.x * 2 > DisplayController.MinX)
                    {
                        // Stops any running tween on this pivot so the new target does not compete
                        // with an old one.
                        HOTween.Kill(pivot.Clip.transform);
                        HOTween.To(pivot.Clip.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(itemX, _pivotsPositiontXY.y, 0)).Ease(EaseType.Linear)
                                                                                .OnUpdate(new TweenDelegate.TweenCallback(UpdatePivotsCardsPreload))
                                                                                .OnComplete(new TweenDelegate.TweenCallback(TweeningCard))
                                                                                .UpdateType(UpdateType.FixedUpdate));
                        // Cleared by TweeningCard when a tween completes, so new scrolls wait
                        // until the row has settled.
                        _tweeningCard = true;
                        continue;
                    }
                }
                pivot.Clip.transform.localPosition = new Vector3(itemX, _pivotsPositiontXY.y, 0);
            }
        }

        #region Touches Handling
        /// <summary>
        /// Handles the start touch.
        /// </summary>
        /// <param name='evt'>
        /// Touch Event.
        /// </param>
        public void StartTouch(GestureEvent evt)
        {
            // Stops the offset tweens, because Kill(this) targets the _offsetX tweens, and resets
            // the per-touch state.
            HOTween.Kill(PivotsContainer.transform);
            HOTween.Kill(this);
            _swipeMode = SwipeModeE.No;
            _tweeningOffset = false;
            _clickedPivotRef = null;
            _isClickedScroll = false;

            if (evt.Target != null)
            {
                _isClickedScroll = evt.Target.GetInstanceID() == _plashka.gameObject.GetInstanceID();

                // Finds the pivot whose card object was touched; it becomes both the tap candidate
                // for the inventory and the drag source.
                foreach (var pivot in PivotList)
                {
                    if (pivot.CardData == null || pivot.CardObj == null || pivot.CardObj.GetInstanceID() != evt.Target.GetInstanceID())
                    {
                        continue;
                    }
                    _showBagData = pivot.CardData;
                    _clickedPivotRef = pivot;
                    _isClickedScroll = true;
                    HOTween.Kill(pivot.Clip.transform);
                    _offsetDrag = new Vector2(evt.Position.x - pivot.Clip.transform.position.x, evt.Position.y - pivot.Clip.transform.position.y);
                }
            }
            _prevTouchPos = evt.Position;
        }

        /// <summary>
        /// Handles the move touch.
        /// </summary>
        /// <param name='evt'>
        /// Touch Event.
        /// </param>
        private void MoveTouch(GestureEvent evt)
        {
            _showBagData = null;
            // The move counts as horizontal when the angle from the previous sample falls in one
            // of the two 90-degree bands checked below.
            var touchAngle = MathHelper.UnityCAngle(evt.Position, _prevTouchPos);
            var isHorizontalSwipe = (touchAngle > 45 && touchAngle < 135) || (touchAngle > 225 && touchAngle < 315);

            if (_swipeMode == SwipeModeE.Drag && _clickedPivotRef != null)
            {
                // The dragged pivot follows the finger at CardZIndex - 5, in front of the other
                // cards.
                _clickedPivotRef.Clip.transform.position = new Vector3(evt.Position.x - _offsetDrag.x, evt.Position.y - _offsetDrag.y, CardZIndex - 5);
            }

            if (_swipeMode == SwipeModeE.Scroll)
            {
                if (isHorizontalSwipe)
                {
                    // The row follows the finger: going from x 300 to 280 lowers _offsetX by 20.
                    _offsetX = _offsetX - (_prevTouchPos.x - evt.Position.x);
                    UpdatePivotsCards();
                }
                else
                {
                    // A move that is not horizontal ends the scroll, and the row bounces back into
                    // bounds.
                    _swipeMode = SwipeModeE.No;
                    TweenOffset();
                }
            }


            if (_swipeMode == SwipeModeE.No)
            {
                // A horizontal move in the lower half, with no card tween running, becomes a
                // scroll only if the touch began on Plashka or a card; in every other case an
                // unlocked touched pivot starts a drag.
                if (isHorizontalSwipe && evt.Position.y < DisplayController.CenterY && !_tweeningCard)
                {
                    HOTween.Kill(this);
                    if (_isClickedScroll)
                    {
                        _swipeMode = SwipeModeE.Scroll;
                    }
                }
                else if (_clickedPivotRef != null && !_clickedPivotRef.Locked)
                {
                    TweenManager.StopChildsTweens(_clickedPivotRef.CardObj);
                    _swipeMode = SwipeModeE.Drag;
                    _clickedPivotRef.Drag = true;
                    _clickedPivotRef.UpdateZ = true;
                    // Detaching the pivot makes its position independent of the scrolling
                    // container while it is dragged.
                    _clickedPivotRef.Clip.transform.parent = null;

                    // When a pivot leaves the row, the pivots after it shift down one place and
                    // tween to close the gap.
                    if (!_clickedPivotRef.Choosen)
                    {
                        foreach (var pivot in PivotList)
                        {
                            if (pivot.ViewId > _clickedPivotRef.ViewId)
                            {
                                pivot.ViewId = pivot.ViewId - 1;
                            }
                        }
                        UpdatePivotToView();
                    }
                }
            }
            _prevTouchPos = evt.Position;
        }

        /// <summary>
        /// Handles the release touch.
        /// </summary>
        /// <param name='evt'>
        /// Touch Event.
        /// </param>
        public void EndTouch(GestureEvent evt)
        {
            // Bounces the row back if it is out of bounds, then applies a fling if the touch began
            // on a scrollable target.
            TweenOffset();
            if (evt.Position.x != 0 && _isClickedScroll)
            {
                KineticScroll(evt);
            }

            if (_swipeMode == SwipeModeE.Drag && _clickedPivotRef != null)
            {
                // Any drag counts as a change, so OnHide saves the team if it has at least two
                // members.
                _saveOnHide = true;

                if (_clickedPivotRef.Clip.transform.position.y > _pivotsPositiontXY.y + 20 && !_clickedPivotRef.Choosen)
                {
                    // If get slot from choosen side
                    var pivot = _clickedPivotRef.GetNearestSlot(ChoosenSlotsList);
                    // An empty nearest slot takes the pivot at any distance; a filled one is
                    // replaced only if it is unlocked and within half a card height.
                    if (pivot != null)
                    {
                        if (pivot.HasCard)
                        {
                            if (!pivot.Locked && Vector2.Distance(pivot.Clip.transform.position, _clickedPivotRef.Clip.transform.position) < _scrollItemSize.y)
                            {
                                Pivot oldChoosenPivot = TeamPivotController.GetPivotFromSlot(pivot);
                                TeamPivotController.RemoveFromChoosenSlot(oldChoosenPivot);
                                TeamPivotController.AddToChoosenCard(_clickedPivotRef, pivot);
                            }
                            else
                            {
                                TeamPivotController.ReturnToBooster(_clickedPivotRef);
                            }
                        }
                        else
                        {
                            TeamPivotController.AddToChoosenCard(_clickedPivotRef, pivot);
                        }
                    }
                    else
                    {
                        TeamPivotController.ReturnToBooster(_clickedPivotRef);
                    }
                }
                // Return to the booster
                else if (_clickedPivotRef.Clip.transform.position.y < _pivotsPositiontXY.y + 20 && !_clickedPivotRef.Choosen)
                {
                    TeamPivotController.ReturnToBooster(_clickedPivotRef);
                }
                // If pivot already choosen
                else if (_clickedPivotRef.Choosen)
                {
                    var pivot = _clickedPivotRef.GetNearestSlot(ChoosenSlotsList);
                    // A chosen pivot released near another slot switches into it unless that slot
                    // is locked; released far away, it goes back to its own slot if it is above
                    // the y threshold and leaves the team otherwise.
                    if (Vector2.Distance(pivot.Clip.transform.position, _clickedPivotRef.Clip.transform.position) < _scrollItemSize.y)
                    {
                        if (!pivot.Locked)
                        {
                            TeamPivotController.SwitchChoosenSlot(_clickedPivotRef, pivot);
                        }
                        else
                        {
                            TeamPivotController.ReturnToChoosenSlot(_clickedPivotRef);
                        }
                    }
                    else if(_clickedPivotRef.Clip.transform.position.y > _slotsPaddingtXY.y)
                    {
                        TeamPivotController.ReturnToChoosenSlot(_clickedPivotRef);
                    }
                    else
                    {
                        TeamPivotController.RemoveFromChoosenSlot(_clickedPivotRef);
                    }
                }

                // Puts the row back in order after any change of membership.
                UpdatePivotToView();
            }
            CheckButtons();

            // A tap with no movement opens the inventory for that character; the team is saved
            // first only when more than two cards are chosen.
            if (_showBagData != null && !_lockButtons)
            {
                if (_choosenCards.Count > 2)
                {
                    SaveTeam();
                }
                Gui.InventoryScrn.SetCharacter(_showBagData);
                Gui.ShowScreen(Gui.ScreenType.Inventory);
                _resetScrollOffset = false;
                _showBagData = null;
            }

            _clickedPivotRef = null;
            _swipeMode = SwipeModeE.No;
        }

        /// <summary>
        /// Completion callback of the offset tweens; it allows new flings and bounces.
        /// </summary>
        public void TweeningOffset()
        {
            _tweeningOffset = false;
        }
        #endregion

        /// <summary>
        /// Saves the team if a drag changed it and at least two slots are filled, then destroys all
        /// pivots and cards. It also drops the gesture, the fight button and the mission data, so
        /// the next show needs SetMissionData again.
        /// </summary>
        protected override void OnHide()
        {
            if (_saveOnHide && ChoosenCardsCnt >= 2)
            {
                SaveTeam();
            }

            foreach (Transform pivot in PivotsContainer.transform)
            {
                Destroy(pivot.gameObject);
            }
            foreach (Transform pivot in PivotsStaticContainer.transform)
            {
                Destroy(pivot.gameObject);
            }
            foreach (Transform card in _cardsContainer.transform)
            {
                Destroy(card.gameObject);
            }
            PivotList.ForEach(delegate(Pivot pivot)
                              {
                                  Destroy(pivot.Clip);
                              });
            PivotList.Clear();
            _cardToChooseFrom.Clear();
            _cardsList.Clear();
            DestructGesture();
            _missionData = null;
        }

        #region Tweens
        /// <summary>
        /// Kineticscroll the specified evt.
        /// </summary>
        /// <param name='evt'>
        /// Evt.
        /// </param>
        public void KineticScroll(GestureEvent evt)
        {
            // A fling needs more than 3 units of movement since the last sample, a scroll or
            // undecided touch, a last sample in the lower half of the screen, and no offset tween
            // already running.
            if (Mathf.Abs(_prevTouchPos.x - evt.Position.x) > 3
                && (_swipeMode == SwipeModeE.Scroll || _swipeMode == SwipeModeE.No)
                && _prevTouchPos.y < DisplayController.Height / 2f
                && !_tweeningOffset)
            {
                // The delta is clamped to ±100 and multiplied by 15: a delta of -40 aims 600 units
                // to the left of the current offset.
                var itemX = Mathf.Clamp(evt.Position.x - _prevTouchPos.x, -100, 100);
                var neededPos = _offsetX + itemX * 15;
                var isTweening = false;
                UpdateScrollItemsArea();
                // Lowest offset the row may reach, so that the last card stays in view.
                var rightCardWidth = _scrollItemsWidth - (_itemsInRow * _scrollItemsPadding) - _scrollArea.x - (_scrollItemsPadding - (_scrollItemSize.x * 2));

                if (itemX < 0)
                {
                    if (-neededPos > rightCardWidth)
                    {
                        neededPos = -rightCardWidth;
                    }
                    isTweening = true;
                }
                else if (itemX > 0)
                {
                    if (neededPos > _scrollArea.x)
                    {
                        neededPos = _scrollArea.x;
                    }
                    isTweening = true;
                }

                if (isTweening)
                {
                    _tweeningOffset = true;
                    HOTween.Kill(this);
                    // The offset eases out over 1.5 s, and the cards are refreshed at each step so
                    // that pivots scrolling into view receive cards.
                    HOTween.To(this, 1.5f, new TweenParms().Prop("_offsetX", neededPos).Ease(EaseType.EaseOutExpo)
                                                           .OnUpdate(new TweenDelegate.TweenCallback(UpdatePivotsCardsPreload))
                                                           .OnComplete(new TweenDelegate.TweenCallback(TweeningOffset))
                                                           .UpdateType(UpdateType.FixedUpdate));
                }
            }
        }

        /// <summary>
        /// Bounces the row back only when no drag is active and no other tween is running. An
        /// offset past the left edge returns to it; if the remaining row fits in the band, the row
        /// also returns to the left edge; otherwise an offset past the right limit returns to that
        /// limit.
        /// </summary>
        public void TweenOffset()
        {
            if ((_swipeMode == SwipeModeE.Scroll || _swipeMode == SwipeModeE.No) && !_tweeningCard && !_tweeningOffset)
            {
                HOTween.Kill(this);
                UpdateScrollItemsArea();

                if (_offsetX > _scrollArea.x)
                {
                    _tweeningOffset = true;
                    HOTween.To(this, 1, new TweenParms().Prop("_offsetX", _scrollArea.x).Ease(EaseType.EaseOutExpo)
                                                        .OnUpdate(new TweenDelegate.TweenCallback(UpdatePivotsCardsPreload))
                                                        .OnComplete(new TweenDelegate.TweenCallback(TweeningOffset))
                                                        .UpdateType(UpdateType.FixedUpdate));
                }
                else
                {
                    var neededPos = 0.0f;
                    var isNeedToUpdate = false;

                    // Example: 5.75 items fit in the band and 4 pivots remain in the row, so the
                    // row returns to the left edge.
                    if (PivotList.Count - ChoosenCardsCnt <= _itemsInRow)
                    {
                        neededPos = _scrollArea.x;
                        isNeedToUpdate = true;
                    }
                    else
                    {
                        var maxWidth = _scrollItemsWidth - (_itemsInRow * _scrollItemsPadding) - _scrollArea.x;
                        if (_offsetX < -maxWidth)
                        {
                            neededPos = -maxWidth + (_scrollItemsPadding - (_scrollItemSize.x * 2));
                            isNeedToUpdate = true;
                        }
                    }

                    if (isNeedToUpdate)
                    {
                        _tweeningOffset = true;
                        HOTween.To(this, 1, new TweenParms().Prop("_offsetX", neededPos).Ease(EaseType.EaseOutExpo)
                                                            .OnUpdate(new TweenDelegate.TweenCallback(UpdatePivotsCardsPreload))
                                                            .OnComplete(new TweenDelegate.TweenCallback(TweeningOffset)).
                                                             UpdateType(UpdateType.FixedUpdate));
                    }
                }
            }
        }

        /// <summary>
        /// Example: 8 pivots with 3 chosen and a spacing of 159.5 give 5 × 159.5 = 797.5.
        /// </summary>
        private void UpdateScrollItemsArea()
        {
            _scrollItemsWidth = (PivotList.Count - ChoosenCardsCnt) * _scrollItemsPadding;
        }
        /// <summary>
        /// Tweens the card.
        /// </summary>
        public void TweeningCard()
        {
            foreach (var pivot in PivotList)
            {
                if (pivot.UpdateZ && !pivot.Drag)
                {
                    pivot.UpdateZ = false;
                    pivot.Clip.transform.position = new Vector3(pivot.Clip.transform.position.x, pivot.Clip.transform.position.y, CardZIndex);
                }
            }
            _tweeningCard = false;
        }
        #endregion

        /// <summary>
        /// Unregisters and destroys the gesture and the fight button; ResetScript recreates both on
        /// the next show.
        /// </summary>
        private void DestructGesture()
        {
            Gestures.Remove(_gesture);
            if (_gesture != null)
            {
                _gesture.Destruct();
            }

            if (_fightButton != null)
            {
                _fightButton.Destruct();
            }
            _fightButton = null;
        }

        /// <summary>
        /// Full teardown: it releases the scene references, the gesture, the button, the task
        /// executor and all pivots and cards. Setting _resetScrollOffset means a later init starts
        /// at the left edge.
        /// </summary>
        protected override void OnDestruct()
        {
            _plashka = null;
            _teamCurrContainer = null;
            _startButtonContainer = null;
            _plashka = null;

            if (_gesture != null)
            {
                _gesture.Destruct();
                Gestures.Remove(_gesture);
                _gesture = null;
            }

            TweenManager.StopChildsTweens(_clip);

            if (_fightButton != null)
            {
                _fightButton.Destruct();
            }
            _fightButton = null;

            if (_taskExecutor != null)
            {
                _taskExecutor.Destruct();
            }
            _taskExecutor = null;

            foreach (Transform pivot in PivotsContainer.transform)
            {
                Destroy(pivot.gameObject);
            }
            foreach (Transform pivot in PivotsStaticContainer.transform)
            {
                Destroy(pivot.gameObject);
            }
            foreach (Transform card in _cardsContainer.transform)
            {
                Destroy(card.gameObject);
            }
            PivotsStaticContainer = null;
            PivotsContainer = null;
            _cardsContainer = null;
            PivotList.ForEach(delegate(Pivot pivot)
                              {
                                  Destroy(pivot.Clip);
                              });
            PivotList.Clear();
            _cardToChooseFrom.Clear();
            _cardsList.Clear();
            _resetScrollOffset = true;
        }
    }
}
