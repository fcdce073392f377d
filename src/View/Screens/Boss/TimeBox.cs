/*
 * Countdown label for the boss fight. It shows the remaining time and, once started, counts down
 * on fixed-frame ticks, calling a callback when the time reaches zero. Show and Hide toggle the
 * label and set or clear the callback. UpdateInfo takes the time from the combat status and starts
 * ticking only when time remains.
 */
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using App.Controller.Combat;
using App.Controller.Items;
using App.Controller.Locations;
using App.Controller.Shop;
using App.Controller.User;
using App.Core.Effects;
using App.Core.EventManager;
using App.Core.FrameManager;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Localization;
using App.View.Messages;
using UnityEngine;

namespace App.View.Screens.Boss
{
    public class TimeBox
    {
        private GameObject _container;
        private TKText _titleText;
        private bool _isShow;
        private int _timeLeft;
        private int _frameCounter;
        private Action _onTimeLeft;
        private bool _isTimerStart;

        public TimeBox(GameObject container)
        {
            _container = container;
            _titleText = new TKText(GOManager.GetChildByName(_container,"TitleText"));
            GOManager.SetActive(_container,false);
        }

        public void Show(int timeLeft,Action onTimeLeft)
        {
            _timeLeft = timeLeft;
            // The time is stored even when the box is already shown, but on that path the callback
            // and the text are not refreshed.
            if (_isShow)
            {
                return;
            }
            _isShow = true;
            _onTimeLeft = onTimeLeft;
            GOManager.SetActive(_container,true);
            UpdateTime();
        }

        private void StartTimer()
        {
            if (_isTimerStart)
            {
                return;
            }
            _isTimerStart = true;
            // Guarded by _isTimerStart, so EnterFrame is added only once.
            FrameCreator.AddFixed(EnterFrame);
        }

        private void StopTimer()
        {
            if (!_isTimerStart)
            {
                return;
            }
            _isTimerStart = false;
            FrameCreator.RemoveFixed(EnterFrame);
        }

        private void EnterFrame()
        {
            _frameCounter++;
            // One second is taken off on every 60th tick. Example: 3 seconds left reach zero after
            // 180 ticks, at which point the timer stops and the callback runs.
            if (_frameCounter < 60)
            {
                return;
            }
            _timeLeft--;
            _frameCounter = 0;
            UpdateTime();
            if (_timeLeft <= 0)
            {
                StopTimer();
                if (_onTimeLeft != null)
                {
                    _onTimeLeft();
                }
            }
        }

        private void UpdateTime()
        {
            // A grey label followed by the time in white, formatted from seconds by TextUtils.
            _titleText.SetText(Css.GREEY_TEXT + Lang.Transl("Time left:") + Css.WHITE_TEXT + " " + TextUtils.SecondsToTime(_timeLeft, true));
        }

        public void Hide()
        {
            if (!_isShow)
            {
                return;
            }
            _isShow = false;
            // The callback is dropped and ticking stops, so a hidden box never reports time
            // running out.
            _onTimeLeft = null;
            GOManager.SetActive(_container,false);
            StopTimer();

        }

        public void Destruct()
        {
            // Hide runs first so the timer stops while the text and container are still set.
            Hide();
            _container = null;
            _titleText.Destruct();
            _titleText = null;
            _onTimeLeft = null;
        }

        public void UpdateInfo(BossCombatStatusData bossCombatStatusData)
        {
            if (bossCombatStatusData == null)
            {
                return;
            }
            _timeLeft = bossCombatStatusData.GetTimeLeft();
            // Zero or negative time only redraws the text. The timer is not started and no
            // callback fires from here.
            if (_timeLeft > 0)
            {
                StartTimer();
            }
            UpdateTime();
        }
    }
}
