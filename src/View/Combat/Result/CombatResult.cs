/*
 * Shows the end-of-combat screen. It fills a right-hand info panel from AppData.CombatResult with
 * the mission title, time and damage text, the gold and rating award, up to three item awards and
 * three character results, then slides the panels in from the right. Show(missionData) sets the
 * mission that OnShow reads. InitChilds records where the info panel, double-reward button and
 * button box rest, plus their off-screen ends, which the show, hide and destruct steps all rely
 * on. After a victory a mission-progress bar is tweened. The Complete, Replay and escape paths all
 * run AnimateHide, whose last task hides the combat scene.
 */
using System.Collections.Generic;
using App.Controller.Combat;
using App.Controller.Currency;
using App.Controller.Items;
using App.Controller.Locations;
using App.Controller.User;
using App.Core;
using App.Core.ButtonsManager;
using App.Core.DisplayManager;
using App.Core.GameObjectManager;
using App.Core.TaskManager;
using App.Data;
using App.Localization;
using App.Server;
using App.Statistic;
using DevTools.DebugConsole;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

namespace App.View.Combat.Result
{
    /// <summary>
    /// Screen component built from the "CombatResult" prefab of the "gui" bundle. It holds three
    /// character slots and three item slots, created once in InitChilds and reused on every show.
    /// </summary>
    public class CombatResult : VisualComponent
    {
        private GameObject _content;
        private GameObject _nextButtonContainer;
        private GameObject _nextBigButtonContainer;
        private GameObject _resetButtonContainer;
        private GameObject _doubleRewardButtonContainer;
        private GameObject _priceCompleteContainer;
        private GameObject _buttonsBox;
        /// <summary>
        /// Combat outcome read from AppData.CombatResult in OnShow. When it is null, OnShow stops
        /// after registering the buttons.
        /// </summary>
        private CombatResultData _data;
        private TKText _titleText;
        private TKText _awardText;
        private TKText _damageText;
        private GameObject _infoPanel;
        private GameObject _itemsBox;
        private List<ItemAwardResult> _itemsAward;
        private SimpleButton _nextButton;
        private SimpleButton _nextBigButton;
        private SimpleButton _resetButton;
        private SimpleButton _doubleRewardButton;
        private TaskExecutor _taskExecutor;
        private StatusBar _statusBar;
        private PriceBox _priceBox;
        private RatingBox _ratingBox;
        /// <summary>
        /// Set in OnShow: true when at least one of the three item slots received an item.
        /// </summary>
        private bool _showItems = false;
        /// <summary>
        /// Set in OnShow: true when the gold award is above zero. It controls the award text and
        /// the price box.
        /// </summary>
        private bool _showCredits = false;
        private MissionData _missionData;
        /// <summary>
        /// Resting positions captured in InitChilds. Each matching end position is the same point
        /// moved right by half the display width. For example, a start x of 100 on a 1280-wide
        /// display gives an end x of 740.
        /// </summary>
        private Vector3 _infoPanelPosition = new Vector3();
        private Vector3 _doubleRewardPosition = new Vector3();
        private Vector3 _buttonsBoxPosition = new Vector3();
        private Vector3 _infoPanelPositionEnd = new Vector3();
        private Vector3 _doubleRewardEnd = new Vector3();
        private Vector3 _buttonsBoxEnd = new Vector3();
        /// <summary>
        /// Public because HOTween tweens it by the field name "ProgressCount" in ShowTweenProgress.
        /// Renaming it breaks that tween.
        /// </summary>
        public float ProgressCount;
        /// <summary>
        /// Gold award kept from OnShow so OnCompleteShow can display twice this amount.
        /// </summary>
        private int _awardGold;
        private Zennerel_emitter _goldEmitter;

        /// <summary>
        /// One entry per character slot; InitChilds fills exactly three.
        /// </summary>
        private List<CharacterResult> _characterResults = new List<CharacterResult>();

        /// <summary>
        /// Passes an empty name; the prefab is chosen in PreInit instead.
        /// </summary>
        public CombatResult() : base(string.Empty)
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("gui", "CombatResult");
        }

        /// <summary>
        /// Replaces the given mission with the one LocationController returns for its Id, so the
        /// progress counts read later are current. A null mission stays null, and then the title
        /// stays empty and the progress bar is hidden.
        /// </summary>
        public void Show(MissionData missionData)
        {
            _missionData = missionData;
            if (_missionData != null)
            {
                _missionData = LocationController.GetMissionById(_missionData.Id);
            }
            Show();
        }

        /// <summary>
        /// Resolves the prefab children by name. Each resting position must be read before
        /// SetStartCondition moves the panel off-screen; otherwise the off-screen spot would be
        /// stored as the resting one.
        /// </summary>
        protected override void InitChilds()
        {
            _content = GOManager.GetChildByName(_clip, "Content");
            GameObject rightPanel = GOManager.GetChildByName(_content, "RightPanel");
            _infoPanel = GOManager.GetChildByName(rightPanel, "InfoPanel");
            _infoPanelPosition = _infoPanel.transform.localPosition;
            _infoPanelPositionEnd = new Vector3(_infoPanelPosition.x + DisplayController.Width / 2f, _infoPanelPosition.y, _infoPanelPosition.z);

            GameObject itemsContainer = GOManager.GetChildByName(_infoPanel, "ItemsContainer");
            _itemsBox = GOManager.GetChildByName(itemsContainer, "Items");

            _priceBox = new PriceBox(GOManager.GetChildByName(_infoPanel, "PriceContainer"));
            _ratingBox = new RatingBox(GOManager.GetChildByName(_infoPanel, "RatingContainer"));

            GameObject priceContainer = GOManager.GetChildByName(_infoPanel, "PriceContainer");
            GameObject priceBox = GOManager.GetChildByName(priceContainer, "PriceBox");
            GameObject goldImg = GOManager.GetChildByName(priceBox, "GoldImg");
            // The gold particle emitter is optional. _goldEmitter stays null when "Lighting" is
            // not found, and OnCompleteShow checks for that.
            GameObject emiter = GOManager.GetChildByName(goldImg, "ApearenceEmmiter");
            GameObject particle = GOManager.GetChildByName(emiter, "Lighting");
            DebugConsole.Log("emiter: " + particle);
            if (particle != null)
            {
                _goldEmitter = particle.GetComponent<Zennerel_emitter>();
            }

            _titleText = new TKText(GOManager.GetChildByName(_infoPanel, "TitleText"));
            _awardText = new TKText(GOManager.GetChildByName(_infoPanel, "AwardText"));
            _damageText = new TKText(GOManager.GetChildByName(_infoPanel, "DamageText"));
            _statusBar = new StatusBar(GOManager.GetChildByName(_infoPanel, "Progress"), 0, 0);

            _priceCompleteContainer = GOManager.GetChildByName(_infoPanel, "PriceCompleteContainer");
            GameObject priceCompleteBox = GOManager.GetChildByName(_priceCompleteContainer, "PriceBox");
            TKText priceCompleteText = new TKText(GOManager.GetChildByName(priceCompleteBox, "PriceText"));
            // The completion price text always shows a fixed 10, formatted by
            // TextUtils.CurrencyFormat. Its container stays hidden until CompleteUpdateProgress
            // finds Count equal to Progress.
            priceCompleteText.SetText(TextUtils.CurrencyFormat(10));
            GOManager.SetActive(_priceCompleteContainer, false);

            _doubleRewardButtonContainer = GOManager.GetChildByName(rightPanel, "DoubleRewardButton");
            _doubleRewardPosition = _doubleRewardButtonContainer.transform.localPosition;
            _doubleRewardEnd = new Vector3(_doubleRewardPosition.x + DisplayController.Width / 2f, _doubleRewardPosition.y, _doubleRewardPosition.z);

            _buttonsBox = GOManager.GetChildByName(rightPanel, "ButtonsBox");
            _buttonsBoxPosition = _buttonsBox.transform.localPosition;
            _buttonsBoxEnd = new Vector3(_buttonsBoxPosition.x + DisplayController.Width / 2f, _buttonsBoxPosition.y, _buttonsBoxPosition.z);

            _nextButtonContainer = GOManager.GetChildByName(_buttonsBox, "NextButton");
            _nextBigButtonContainer = GOManager.GetChildByName(_buttonsBox, "NextBigButton");
            _resetButtonContainer = GOManager.GetChildByName(_buttonsBox, "ReplayButton");

            // Puts the three panels off-screen so the first AnimateShow slides them in.
            SetStartCondition();

            _itemsAward = new List<ItemAwardResult>();
            GameObject charContainer = GOManager.GetChildByName(_content, "CharacterBox");
            _characterResults = new List<CharacterResult>();
            // Children are expected to be named "Char0" to "Char2" and "Item0" to "Item2". The
            // loops in OnShow and AnimateShow index exactly three slots.
            for (int i = 0; i < 3; i++)
            {
                _characterResults.Add(new CharacterResult(GOManager.GetChildByName(charContainer, "Char" + i)));
            }
            for (int i = 0; i < 3; i++)
            {
                _itemsAward.Add(new ItemAwardResult(GOManager.GetChildByName(_itemsBox, "Item" + i), i));
            }
            _taskExecutor = new TaskExecutor();
        }

        /// <summary>
        /// Restores the resting positions first, so the prefab is not left moved off-screen. It
        /// then unregisters the buttons and destructs each helper.
        /// </summary>
        protected override void DestructChilds()
        {
            _infoPanel.transform.localPosition = _infoPanelPosition;
            _doubleRewardButtonContainer.transform.localPosition = _doubleRewardPosition;
            _buttonsBox.transform.localPosition = _buttonsBoxPosition;

            _content = null;
            Buttons.Remove(_nextButtonContainer);
            _nextButtonContainer = null;
            Buttons.Remove(_resetButtonContainer);
            _resetButtonContainer = null;
            Buttons.Remove(_nextBigButtonContainer);
            _nextBigButtonContainer = null;
            Buttons.Remove(_doubleRewardButtonContainer);
            _doubleRewardButtonContainer = null;
            _buttonsBox = null;
            _infoPanel = null;
            _itemsBox = null;
            _titleText.Destruct();
            _titleText = null;
            _awardText.Destruct();
            _awardText = null;
            _damageText.Destruct();
            _damageText = null;

            _priceBox.Destruct();
            _priceBox = null;
            _ratingBox.Destruct();
            _ratingBox = null;

            _characterResults.ForEach(e => e.Destruct());
            _characterResults.Clear();
            _characterResults = null;
            _taskExecutor.Destruct();
            _taskExecutor = null;

            _itemsAward.ForEach(e => e.Destruct());
            _itemsAward.Clear();
            _itemsAward = null;

            _nextButton = null;
            _resetButton = null;

            _statusBar.Destruct();
            _statusBar = null;

            _priceCompleteContainer = null;
            // Stops tweens targeting this object, such as the ProgressCount tween. Its OnUpdate
            // would otherwise call into _statusBar after it is set to null.
            HOTween.Kill(this);

            _goldEmitter = null;
        }

        /// <summary>
        /// Runs SetStartCondition again because a previous AnimateHide left the panels at their end
        /// positions. The buttons are registered before the _data check, so a null result still
        /// leaves them in place, with the panels off-screen and no animation.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            SetStartCondition();
            _doubleRewardButton = Buttons.Add(_doubleRewardButtonContainer, DoubleRewardListener);
            _doubleRewardButton.SetLabel(Lang.Transl("Double gold\nwatch video"));
            _nextBigButton = Buttons.Add(_nextBigButtonContainer, NextListener);
            _nextBigButton.SetLabel(Lang.Transl("Complete"));
            _nextButton = Buttons.Add(_nextButtonContainer, NextListener);
            _nextButton.SetLabel(Lang.Transl("Complete"));
            _resetButton = Buttons.Add(_resetButtonContainer, ResetListener);
            _resetButton.SetLabel(Lang.Transl("Replay"));

            _data = AppData.CombatResult;
            if (_data == null)
            {
                return;
            }
            // Visibility rules: an unfinished tutorial, a negative mission Id, or a boss or
            // support mission hides both Next and double reward. A tournament hides only Next. The
            // double-reward button also needs a victory. Replay shares the Next flag, and the big
            // Complete button appears exactly when those two are hidden. For example, a won
            // tournament after the tutorial shows double reward and the big Complete button.
            bool showNextButton = true;
            bool showDoubleRewardButton = true;
            if (!UserController.IsFinishTutorual())
            {
                showNextButton = false;
                showDoubleRewardButton = false;
            }
            _ratingBox.SetActive(false);
            string title = string.Empty;
            if (_missionData != null)
            {
                if (_missionData.Id < 0)
                {
                    showNextButton = false;
                    showDoubleRewardButton = false;
                }
                if (_missionData.IsTournament())
                {
                    title = Lang.Transl("Tournament");
                    showNextButton = false;
                    // Final rating visibility is set further down by whether Award.Rating is above
                    // zero.
                    _ratingBox.SetActive(true);
                    _ratingBox.SetValue(0);
                }
                else if (_missionData.IsBossCombat || _missionData.IsSupport)
                {
                    showNextButton = false;
                    showDoubleRewardButton = false;
                    title = _missionData.Title;
                }
                else
                {
                    title = _missionData.Title;
                }
            }
            if (showDoubleRewardButton)
            {
                showDoubleRewardButton = _data.IsVictory;
            }
            _doubleRewardButton.SetVisible(showDoubleRewardButton);
            _nextButton.SetVisible(showNextButton);
            _resetButton.SetVisible(showNextButton);
            _nextBigButton.SetVisible(!showNextButton);
            _titleText.SetText(title);
            _awardText.SetText(Lang.Transl("Reward:"));
            // The format gets colour tags around the elapsed time and the total damage, both
            // formatted through TextUtils.
            _damageText.SetText(Lang.Transl("Time: {0}{1} {2}Total damage: {3}{4}", Css.GREEN_TEXT, TextUtils.SecondsToTime(_data.Time, true), Css.WHITE_TEXT, Css.GREEN_TEXT, TextUtils.CurrencyFormat(_data.GetTotalDamage())));

            _awardGold = _data.Award.Gold;
            _priceBox.SetPrice(new CurrencyData(CurrencyType.GOLD, _awardGold), true);
            _ratingBox.SetValue(_data.Award.Rating);
            // Slots beyond the character count receive null. Each slot is also given its index and
            // the total count for UpdatePosition.
            for (int i = 0; i < 3; i++)
            {
                if (i < _data.Characters.Count)
                {
                    _characterResults[i].UpdateView(_data.Characters[i]);
                }
                else
                {
                    _characterResults[i].UpdateView(null);
                }
                _characterResults[i].UpdatePosition(i, _data.Characters.Count);
            }

            // Only the first three items are shown; any further ones are ignored. num counts the
            // slots that got an item and decides whether the item box is visible.
            List<ItemData> items = _data.GetItems();
            int num = 0;
            for (int i = 0; i < 3; i++)
            {
                ItemData data = null;
                if (i < items.Count)
                {
                    data = items[i];
                }
                _itemsAward[i].SetData(data);
                if (data != null)
                {
                    num++;
                }
            }
            _showItems = num > 0;
            GOManager.SetActive(_itemsBox, _showItems);

            _showCredits = _data.Award.Gold > 0;
            _awardText.SetActive(_showCredits);
            _priceBox.SetActive(_showCredits);
            _ratingBox.SetActive(_data.Award.Rating > 0);

            // Centres the item box by setting its X to minus half its width, rounded up. For
            // example, a width of 301 gives -151.
            Vector2 size = GOManager.GetSize(_itemsBox);
            GOManager.SetX(_itemsBox, -Mathf.Ceil(size.x / 2), true);
            AnimateShow();
            ShowBg();
            Buttons.AddEscapeListener(OnEscape);

            // Runs after the show animation is queued. The progress tween has its own one-second
            // delay.
            StartUpdateProgress();

            // Reports the outcome, including the surrender flag, and then resets that flag so the
            // next combat starts as not surrendered.
            FuseBox.CompleteMission(_missionData, _data.IsVictory, CombatScreen.IsSurrender);
            CombatScreen.IsSurrender = false;
        }

        /// <summary>
        /// Hides the bar in the same cases that hide the Next button, or when there is no mission.
        /// On a victory with Count above zero, the bar starts from the value before this win:
        /// PercentProgress(-1) and Count minus one. It then tweens to PercentProgress(0). For
        /// example, Count 3 and Progress 5 give "Progress 2/5", which is then updated to 3/5. When
        /// the starting count has already reached Progress, it shows "Complete" and skips the
        /// tween.
        /// </summary>
        private void StartUpdateProgress()
        {
            GOManager.SetActive(_priceCompleteContainer, false);
            if (_missionData == null || _missionData.IsTournament() || _missionData.Id < 0 || !UserController.IsFinishTutorual()
                || _missionData.IsBossCombat || _missionData.IsSupport)
            {
                _statusBar.SetActive(false);
                return;
            }
            int nextCount = _missionData.Count;
            bool showTween = false;
            if (_data.IsVictory && nextCount > 0)
            {
                nextCount--;
                showTween = true;
            }
            _statusBar.SetActive(true);
            ProgressCount = _missionData.PercentProgress(_data.IsVictory ? -1 : 0);
            // Rounded up for the first frame; during the tween the unrounded value is passed
            // instead.
            _statusBar.SetPecent(Mathf.CeilToInt(ProgressCount));
            if (nextCount >= _missionData.Progress)
            {
                _statusBar.SetText(Lang.Transl("Complete"));
                showTween = false;
            }
            else
            {
                _statusBar.SetText(Lang.Transl("Progress {0}/{1}", nextCount, _missionData.Progress));
            }

            if (showTween)
            {
                ShowTweenProgress();
            }
        }

        /// <summary>
        /// Waits one second, then moves ProgressCount linearly to PercentProgress(0) over half a
        /// second. Each update pushes the value to the bar, and the text is refreshed at the end.
        /// </summary>
        private void ShowTweenProgress()
        {
            HOTween.To(this, 0.5f, new TweenParms()
                .Prop("ProgressCount", _missionData.PercentProgress(0), false)
                .Ease(EaseType.Linear)
                .OnUpdate(() => { _statusBar.SetPecent(ProgressCount); })
                .OnComplete(() => { CompleteUpdateProgress(); })
                .Delay(1));
        }

        /// <summary>
        /// The completion price appears only when Count equals Progress exactly. The text switches
        /// to "Complete" whenever IsComplete() is true.
        /// </summary>
        private void CompleteUpdateProgress()
        {
            if (_missionData.Count == _missionData.Progress)
            {
                GOManager.SetActive(_priceCompleteContainer, true);
            }
            string prodressText = _missionData.IsComplete() ? Lang.Transl("Complete") : Lang.Transl("Progress {0}/{1}", _missionData.Count, _missionData.Progress);
            _statusBar.SetText(prodressText);
        }

        /// <summary>
        /// Re-shows the background and refreshes the characters without replaying the entry
        /// animation or reloading the result data.
        /// </summary>
        protected override void OnShowWithOutExit()
        {
            base.OnShowWithOutExit();
            ShowBg();
            _characterResults.ForEach(e => e.UpdateCharacter());
        }

        private void ShowBg()
        {
            Gui.BackgroundScrn.Show();
            Gui.BackgroundScrn.SetTitle(Lang.Transl("Combat result"));
            Gui.BackgroundScrn.SetVisibleTopPanel(true, true);
            Gui.BackgroundScrn.SetVisibleBottomPanel(true, false, false);
        }

        /// <summary>
        /// Queues the entry sequence on _taskExecutor in pause units: 10 first, then each character
        /// 5 apart, then the info panel, double-reward button and button box 5 apart. Each moves to
        /// its resting spot over 0.3 s with EaseOutBack. After a further 10, each character's
        /// UpdateViewAnimate runs 5 apart.
        /// </summary>
        private void AnimateShow()
        {
            _taskExecutor.Pause(10);
            for (int i = 0; i < 3; i++)
            {
                _taskExecutor.AddInstantTask(new TaskAction(_characterResults[i].StartAnimate), false);
                _taskExecutor.Pause(5);
            }
            _taskExecutor.AddInstantTask(new TaskAction(() =>
            {
                HOTween.To(_infoPanel.transform, 0.3f, new TweenParms().Prop("localPosition", _infoPanelPosition).Ease(EaseType.EaseOutBack));
            }), false);
            _taskExecutor.Pause(5);
            _taskExecutor.AddInstantTask(new TaskAction(() =>
            {
                HOTween.To(_doubleRewardButtonContainer.transform, 0.3f, new TweenParms().Prop("localPosition", _doubleRewardPosition).Ease(EaseType.EaseOutBack));
            }), false);
            _taskExecutor.Pause(5);
            _taskExecutor.AddInstantTask(new TaskAction(() =>
            {
                HOTween.To(_buttonsBox.transform, 0.3f, new TweenParms().Prop("localPosition", _buttonsBoxPosition).Ease(EaseType.EaseOutBack));
            }), false);
            _taskExecutor.Pause(10);
            for (int i = 0; i < 3; i++)
            {
                _taskExecutor.AddInstantTask(new TaskAction(_characterResults[i].UpdateViewAnimate), false);
                _taskExecutor.Pause(5);
            }
        }

        /// <summary>
        /// Mirror of AnimateShow: characters hide first, then each panel moves to its end spot with
        /// EaseInBack. The final task hides the combat scene, so every exit path ends there.
        /// </summary>
        private void AnimateHide()
        {
            for (int i = 0; i < 3; i++)
            {
                _taskExecutor.AddInstantTask(new TaskAction(_characterResults[i].StartAnimateHide), false);
                _taskExecutor.Pause(5);
            }
            _taskExecutor.AddInstantTask(new TaskAction(() =>
            {
                HOTween.To(_infoPanel.transform, 0.3f, new TweenParms().Prop("localPosition", _infoPanelPositionEnd).Ease(EaseType.EaseInBack));
            }), false);
            _taskExecutor.Pause(5);
            _taskExecutor.AddInstantTask(new TaskAction(() =>
            {
                HOTween.To(_doubleRewardButtonContainer.transform, 0.3f, new TweenParms().Prop("localPosition", _doubleRewardEnd).Ease(EaseType.EaseInBack));
            }), false);
            _taskExecutor.Pause(5);
            _taskExecutor.AddInstantTask(new TaskAction(() =>
            {
                HOTween.To(_buttonsBox.transform, 0.3f, new TweenParms().Prop("localPosition", _buttonsBoxEnd).Ease(EaseType.EaseInBack));
            }), false);
            _taskExecutor.Pause(10);
            _taskExecutor.AddInstantTask(new TaskAction(() =>
            {
                Debug.Log("add Hide");
                Gui.HideCombatScene();
            }), false);
        }

        /// <summary>
        /// Unregisters the escape listener and all four buttons. It clears the mission, so the next
        /// Show call must pass it again.
        /// </summary>
        protected override void OnHide()
        {
            Buttons.RemoveEscapeListener(OnEscape);
            Buttons.Remove(_doubleRewardButtonContainer);
            Buttons.Remove(_nextBigButtonContainer);
            Buttons.Remove(_nextButtonContainer);
            Buttons.Remove(_resetButtonContainer);
            Gui.BackgroundScrn.Hide();
            _missionData = null;
        }

        /// <summary>
        /// Disables the button first so it cannot start a second ad. The reward is applied only in
        /// the completion callback.
        /// </summary>
        private void DoubleRewardListener(object obj)
        {
            _doubleRewardButton.SetEnable(false);
            FuseBox.ShowAds(OnCompleteShow);
        }

        /// <summary>
        /// Sends the doubling request, plays the gold effect if one was found, and shows twice the
        /// stored award, for example 150 becoming 300. _priceBox is null after DestructChilds, and
        /// the check skips the update then.
        /// </summary>
        private void OnCompleteShow()
        {
            ServerRequest.DoubleGold();
            if (_goldEmitter != null)
            {
                _goldEmitter.PlayEmitter();
            }
            if (_priceBox != null)
            {
                _priceBox.SetPrice(new CurrencyData(CurrencyType.GOLD, _awardGold * 2), true);
            }
        }

        /// <summary>
        /// Replay stores the mission Id in CombatController.AutoReplayMission unless the mission is
        /// a tournament. Next sets that value to 0 instead. Both then run the hide sequence.
        /// </summary>
        private void ResetListener(object obj)
        {
            if (_missionData != null && !_missionData.IsTournament())
            {
                CombatController.AutoReplayMission = _missionData.Id;
            }
            AnimateHide();
        }

        private void NextListener(object obj)
        {
            CombatController.AutoReplayMission = 0;
            AnimateHide();
        }

        private void OnEscape()
        {
            Debug.Log("OnEscape");
            AnimateHide();
        }

        /// <summary>
        /// Moves the three panels to their off-screen ends, which is where AnimateShow starts from.
        /// </summary>
        private void SetStartCondition()
        {
            _infoPanel.transform.localPosition = _infoPanelPositionEnd;
            _doubleRewardButtonContainer.transform.localPosition = _doubleRewardEnd;
            _buttonsBox.transform.localPosition = _buttonsBoxEnd;
        }
    }
}
