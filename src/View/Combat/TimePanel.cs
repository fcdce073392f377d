/*
 * Shows a countdown in seconds and calls back once it reaches zero. Show activates the container
 * and hooks EnterFrame into the fixed-step frame list. Every 60 calls, EnterFrame takes one second
 * off and redraws the text; at zero or below it unhooks itself and calls the callback. Hide also
 * unhooks it.
 */
using System;

using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.Localization;

using UnityEngine;

namespace App.View.Combat {
    public class TimePanel {
        private GameObject _container;
        private TKText _titleText;
        private bool _isShow;

        private int _timeLeft;
        private int _frameCounter;

        private Action _onTimeLeft;

        public TimePanel(GameObject container) {
            _container = container;
            _titleText = new TKText(GOManager.GetChildByName(_container, "TitleText"));
            GOManager.SetActive(_container, false);
        }

        public void Show(int timeLeft, Action onTimeLeft) {
            // While the count runs, a repeat call only resets the time and keeps the first
            // callback; once it has run out, Show starts it again with the new callback.
            bool isCounting = _isShow && _timeLeft > 0;
            _timeLeft = timeLeft;
            if (isCounting) {
                return;
            }
            _isShow = true;
            _onTimeLeft = onTimeLeft;
            GOManager.SetActive(_container, true);
            StartTimer();
            UpdateTime();
        }

        private void StartTimer() {
            FrameCreator.AddFixed(EnterFrame);
        }

        private void StopTimer() {
            FrameCreator.RemoveFixed(EnterFrame);
        }

        private void EnterFrame() {
            _frameCounter++;
            // Sixty fixed-step calls count as one second; the counter keeps its value across Hide
            // and Show.
            if (_frameCounter < 60) {
                return;
            }
            _timeLeft--;
            _frameCounter = 0;
            UpdateTime();
            // A Show with 0 or less still waits 60 calls, then drops below zero and fires here.
            if (_timeLeft <= 0) {
                StopTimer();
                if (_onTimeLeft != null) {
                    _onTimeLeft();
                }
            }
        }

        private void UpdateTime() {
            // The text is the translated label, a green text code and the remaining seconds
            // formatted by SecondsToTime.
            _titleText.SetText(Lang.Transl("Time left:") + Css.GREEN_TEXT + " " + TextUtils.SecondsToTime(_timeLeft));
        }

        public void Hide() {
            if (!_isShow) {
                return;
            }
            _isShow = false;
            GOManager.SetActive(_container, false);
            // Unhooking here means the callback does not fire for a count that Hide cuts short.
            StopTimer();
        }

        public void Destruct() {
            Hide();
            _container = null;
            _titleText.Destruct();
            _titleText = null;
            _onTimeLeft = null;
        }
    }
}
