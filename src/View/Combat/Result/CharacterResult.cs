/*
 * Drives one character's panel on the combat result screen: it fills in the name, damage and
 * gained experience, slides the panel in and out, and animates an experience bar that can cross
 * into a new level. The code needs UpdateView first to load the result and character, then
 * UpdatePosition to place the panel among one to three slots, then StartAnimate and
 * UpdateViewAnimate; StartAnimateHide and Destruct end its use. The public fields ExpCount and
 * CurrentExp hold the animation state. UpdateLinePossition turns CurrentExp into the bar's scale
 * using the start, middle and end bounds that SetStartPercent stores. A tap, accepted only after
 * the slide-in finishes, opens the inventory screen for the character.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using App.Controller.Characters;
using App.Controller.Combat;
using App.Core.GameObjectManager;
using App.Core.DisplayManager;
using App.Core.InputManager;
using App.Core.Effects;
using App.Localization;

namespace App.View.Combat.Result
{
    public class CharacterResult
    {
        private GameObject _container;
        private GameObject _cardBox;
        private CharacterResultData _data;
        private CharacterData _character;
        private TKText _damageText;
        private TKText _nameText;
        private TKText _expText;
        private TKText _levelText;

        private GameObject _charContainer;
        private GameObject _levelContainer;
        private CharacterCard _charCard;
        private Alpha _levelAlpha;
        private Vector3 _startPosition;
        private Vector3 _endPosition;
        private Vector3 _levelStartPosition;
        private TKTiledSprite _line;
        /// <summary>
        /// Horizontal spacing between panel slots; every constructor overwrites this shared static
        /// value with a display-scaled one.
        /// </summary>
        private static int _deltaPosition = 235;

        /// <summary>
        /// ExpCount and CurrentExp are tweened by HOTween through their names given as strings, so
        /// renaming them breaks the animations; ExpCount feeds the gained-experience text and
        /// CurrentExp feeds the bar.
        /// </summary>
        public float ExpCount;
        public float ExpScale;
        public float CurrentExp;

        /// <summary>
        /// Experience bounds for the bar; _middleExp is the start of the new level when a level was
        /// gained, and -1 otherwise.
        /// </summary>
        private int _startExp;
        private int _endExp;
        private int _middleExp;

        private bool _isShowNewLevel;
        private TapGesture _tapGesture;

        /// <summary>
        /// Finds children by name, so the container must hold TopPanel, BottomPanel, CharCardBox
        /// and LevelUpPanel with their named children. The level-up panel starts hidden, and its
        /// resting position is saved so ShowNewLevel can animate back to it.
        /// </summary>
        public CharacterResult(GameObject container)
        {
            _deltaPosition = DisplayController.Mult(240f);
            _container = container;
            _startPosition = _container.transform.localPosition;
            GameObject _topPanel = GOManager.GetChildByName(_container, "TopPanel");
            _damageText = new TKText(GOManager.GetChildByName(_topPanel, "DamageText"));
            GameObject _bottomPanel = GOManager.GetChildByName(_container, "BottomPanel");
            _nameText = new TKText(GOManager.GetChildByName(_bottomPanel, "CharNameText"));
            _expText = new TKText(GOManager.GetChildByName(_bottomPanel, "ExpText"));

            _cardBox = GOManager.GetChildByName(_container, "CharCardBox");
            _charCard = new CharacterCard(null, false);
            _charContainer = _charCard.Clip;
            GOManager.SetParent(_cardBox, _charContainer);

            _levelContainer = GOManager.GetChildByName(_container, "LevelUpPanel");
            _levelText = new TKText(GOManager.GetChildByName(_levelContainer, "LevelText"), false);
            _levelText.SetText(Lang.Transl("Level up!"));
            _levelAlpha = new Alpha(_levelContainer);
            GOManager.SetActive(_levelContainer, false);
            _levelStartPosition = _levelContainer.transform.localPosition;

            GameObject _progress = GOManager.GetChildByName(_bottomPanel, "Progress");
            _line = new TKTiledSprite(GOManager.GetChildByName(_progress, "Line"));

            _tapGesture = new TapGesture();
            _tapGesture.Target = _container;
            _tapGesture.OnFinish = OnTap;
        }

        public void UpdateView(CharacterResultData data)
        {
            // Hides the panel first, so a null result or an unknown character id leaves it hidden
            // with _data null, which makes UpdateViewAnimate and UpdateCharacter return at once.
            GOManager.SetActive(_container, false);
            GOManager.SetActive(_levelContainer, false);
            _data = data;
            if (_data == null)
            {
                return;
            }
            _character = CharactersController.GetCharById(_data.Id);
            if (_character == null)
            {
                _data = null;
                return;
            }
            GOManager.SetActive(_container, true);

            // Moves the panel down by half the display height plus a scaled 300. That spot becomes
            // the off-screen point where StartAnimate begins and where StartAnimateHide returns
            // the panel.
            Vector3 endPosition = _container.transform.localPosition;
            _endPosition = new Vector3(endPosition.x, endPosition.y - DisplayController.Height / 2f - DisplayController.Mult(300f), endPosition.z);
            _container.transform.localPosition = _endPosition;

            _damageText.SetText(Lang.Transl("Damage: ^C3BFF00FF") + _data.Damage);
            _nameText.SetText(_character.Name);
            _expText.SetText("0");
            // Reset so the next UpdateViewAnimate counts up from zero.
            ExpCount = 0;
            _charCard.UpdateFace(_character, false, false, false, false);
            _charCard.ShowBottomInfo(false, false);

            SetStartPercent();

            Gestures.Add(_tapGesture);
        }

        /// <summary>
        /// Sets x from the slot index while keeping y and z. With spacing d, a single panel sits at
        /// -d, two panels sit at -1.5d and -0.5d for curPosition 0 and 1, and three sit at -2d, -d
        /// and 0. Any other maxPosition leaves x as it is. -_deltaPosition / 2 uses integer
        /// division: 240 gives -120.
        /// </summary>
        public void UpdatePosition(int curPosition, int maxPosition)
        {
            Vector3 curr = _container.transform.localPosition;
            if (maxPosition == 1)
            {
                _container.transform.localPosition = new Vector3(-_deltaPosition, curr.y, curr.z);
            }
            else if (maxPosition == 2)
            {
                _container.transform.localPosition = new Vector3(-_deltaPosition / 2 - (1 - curPosition) * _deltaPosition, curr.y, curr.z);
            }
            else if (maxPosition == 3)
            {
                _container.transform.localPosition = new Vector3(-(2 - curPosition) * _deltaPosition, curr.y, curr.z);
            }
            // Copies the new x into the slide-in target so StartAnimate ends in this slot.
            _startPosition = new Vector3(_container.transform.localPosition.x, _startPosition.y, _startPosition.z);
        }

        /// <summary>
        /// Set only when the slide-in tween completes; OnTap ignores taps until then, and
        /// StartAnimateHide clears it again.
        /// </summary>
        private bool _completeAnimate=false;
        public void StartAnimate()
        {
            _completeAnimate = false;
            HOTween.To(_container.transform, 0.3f, new TweenParms().Prop("localPosition", _startPosition).Ease(EaseType.EaseOutBack)
                .OnComplete(delegate()
                {
                    _completeAnimate = true;
                }));
        }

        public void StartAnimateHide()
        {
            _completeAnimate = false;
            Gestures.Remove(_tapGesture);
            HOTween.To(_container.transform, 0.3f, new TweenParms().Prop("localPosition", _endPosition).Ease(EaseType.EaseInBack));
        }

        /// <summary>
        /// Runs two tweens side by side: the gained-experience counter, and CurrentExp moving to
        /// the character's current experience over one second, which redraws the bar on every
        /// update. The counter's duration depends on ExpCount's present value, not on the target.
        /// Right after UpdateView has reset it to 0, the duration is 0.1 s.
        /// </summary>
        public void UpdateViewAnimate()
        {
            if (_data == null)
            {
                return;
            }

            if (_data.Exp > 0)
            {
                float duration = 0.1f;
                if (ExpCount > 10)
                {
                    duration = 0.3f;
                }
                if (ExpCount > 100)
                {
                    duration = 0.5f;
                }
                if (ExpCount > 500)
                {
                    duration = 1f;
                }
                HOTween.To(this, duration, new TweenParms().Prop("ExpCount", _data.Exp).Ease(EaseType.Linear)
                    .OnUpdate(delegate()
                    {
                        _expText.SetText("+" + TextUtils.CurrencyFormat((int)ExpCount));
                    }));
            }

            // Cleared so the level-up panel is shown once during this bar animation.
            _isShowNewLevel = false;
            HOTween.To(this, 1f, new TweenParms().Prop("CurrentExp", _character.Exp.Value).Ease(EaseType.Linear)
                .OnUpdate(delegate()
                {
                    UpdateLinePossition();
                }));
        }

        /// <summary>
        /// After a level-up the bar fills in two stages: from the previous level's start to the new
        /// level's start, then from there to the new level's end, with the level-up panel shown
        /// once at the switch. Example: bounds 100 and 200 with CurrentExp 150 give
        /// (150-100)*100/100 = 50, so the line is scaled to 0.5. Results outside 0 to 100 are
        /// clamped.
        /// </summary>
        private void UpdateLinePossition()
        {
            int currStart = 0;
            int currEnd = 0;
            if (_data.IsNewLevel)
            {
                if (CurrentExp >= _middleExp)
                {
                    currStart = _middleExp;
                    currEnd = _endExp;
                    if (!_isShowNewLevel)
                    {
                        _isShowNewLevel = true;
                        ShowNewLevel();
                    }
                }
                else
                {
                    currStart = _startExp;
                    currEnd = _middleExp;
                }
            }
            else
            {
                currStart = _startExp;
                currEnd = _endExp;
            }
            int percent = (int)((CurrentExp - currStart) * 100 / (currEnd - currStart));
            if (percent < 0)
            {
                percent = 0;
            }
            if (percent > 100)
            {
                percent = 100;
            }
            _line.Scale(percent / 100f, 1d);
        }

        private void ShowNewLevel()
        {
            GOManager.SetActive(_levelContainer, true);
            _levelAlpha.FadeIn(1d);
            // Starts 60 scaled units below its resting spot and rises back with an overshoot while
            // it fades in.
            _levelContainer.transform.localPosition = new Vector3(_levelStartPosition.x, _levelStartPosition.y - DisplayController.Mult(60), _levelStartPosition.z);
            HOTween.To(_levelContainer.transform, 0.2f, new TweenParms().Prop("localPosition", _levelStartPosition).Ease(EaseType.EaseOutBack));
        }

        private void SetStartPercent()
        {
            if (_data.IsNewLevel)
            {
                _startExp = _character.StartPrevLevelExp;
                _endExp = _character.EndLevelExp;
                _middleExp = _character.StartLevelExp;
            }
            else
            {
                _startExp = _character.StartLevelExp;
                _endExp = _character.EndLevelExp;
                _middleExp = -1;
            }

            // Starts the bar at the experience before the battle, the current value minus this
            // battle's gain with a floor of 0, so the tween in UpdateViewAnimate fills only the
            // gained part.
            CurrentExp = _character.Exp.Value - _data.Exp;
            if (CurrentExp < 0)
            {
                CurrentExp = 0;
            }

            UpdateLinePossition();
        }

        private void OnTap(GestureEvent obj)
        {
            if(!_completeAnimate)
            {
                return;
            }
            // Opens the inventory screen set to this character.
            Gui.InventoryScrn.SetCharacter(_character, true, true);
            Gui.ShowScreen(Gui.ScreenType.Inventory);
        }

        public void Destruct()
        {
            // Puts both panels back at their saved positions before the wrappers are released.
            _container.transform.localPosition = _startPosition;
            _levelContainer.transform.localPosition = _levelStartPosition;

            GOManager.DestroyAllGhilds(_cardBox);
            _cardBox = null;
            _damageText.Destruct();
            _damageText = null;
            _nameText.Destruct();
            _nameText = null;
            _expText.Destruct();
            _expText = null;
            _levelText.Destruct();
            _levelText = null;
            _container = null;
            _character = null;
            _data = null;
            _levelAlpha.Destruct();
            _levelAlpha = null;

            _charContainer = null;
            _levelContainer = null;
            _line.Destruct();
            _line = null;

            // Removes the gesture so it no longer reacts to taps on the container.
            Gestures.Remove(_tapGesture);
            _tapGesture.Destruct();
            _tapGesture = null;
        }

        /// <summary>
        /// Reloads the character by id, since its data may have changed. A level-up panel that is
        /// currently shown stays visible only if CanUpgrade returns true.
        /// </summary>
        public void UpdateCharacter()
        {
            if (_data == null)
            {
                return;
            }
            _character = CharactersController.GetCharById(_data.Id);
            if (_levelContainer.activeInHierarchy)
            {
                GOManager.SetActive(_levelContainer, _character.CanUpgrade());
            }
        }
    }
}
