/*
 * One strike target in the boss panel: a container with a Highlight child and a horizontal swipe
 * gesture. Gesture start, move and finish are passed to the listeners given to SetListeners. A
 * gesture that ends or is cancelled without any move counts as a click and reports the bound
 * mission to the select listener. SetInfo binds or hides the box, SetSelect animates the
 * highlight, and SetSomeEmmiter attaches a size-matched emitter that HitSelect later clones strike
 * effects from.
 */
using System;
using System.Collections.Generic;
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
    /// <summary>
    /// Ячейка точки и коллизия
    /// </summary>
    public class StationBox
    {
        private GameObject _container;
        private GameObject _highlight;
        private GameObject _emmiter;
        private Action<GestureEvent> _onStart;
        private Action<GestureEvent> _onFinish;
        private Action<GestureEvent> _onMove;
        private Action<MissionData> _onSelect;
        private SwipeGesture _swipeGesture;
        /// <summary>
        /// True once OnMove has fired during the current gesture. OnStart and both end handlers
        /// reset it, which is how a tap is told apart from a swipe.
        /// </summary>
        private bool _isMove;
        private MissionData _data;

        public StationBox(GameObject container)
        {
            _container = container;
            _highlight = GOManager.GetChildByName(_container,"Highlight");
            _swipeGesture = new SwipeGesture();
            _swipeGesture.Target = _container;
            _swipeGesture.Direction = GestureDirection.Horizontal;
            _swipeGesture.OnStart = OnStart;
            _swipeGesture.OnFinish = OnFinish;
            _swipeGesture.OnMove = OnMove;
            _swipeGesture.OnCancel = OnCancel;
            // Added to the shared gesture list. Destruct removes it.
            Gestures.Add(_swipeGesture);
        }

        public void SetInfo(MissionData mission)
        {
            _data = mission;

            if (_data == null)
            {
                GOManager.SetActive(_container,false);
                return;
            }
            GOManager.SetActive(_container, true);
            // Rebinding always clears the highlight, and CheckSelect can turn it on again.
            SetSelect(false);

        }

        public void SetSomeEmmiter(GameObject emNormal, GameObject emMedium, GameObject emLarge)
        {
            GameObject emmiterPlace;
            // Markers are tried in the order Small, Medium, Large, so a container with more than
            // one uses the first found. Small gets the emNormal prefab.
            if (GOManager.GetChildByName(_container, "Small") != null)
            {
                emmiterPlace = GOManager.GetChildByName(_container, "Small");
                _emmiter = GOManager.Instantiate(emNormal);
            }
            else if (GOManager.GetChildByName(_container, "Medium") != null)
            {
                emmiterPlace = GOManager.GetChildByName(_container, "Medium");
                _emmiter = GOManager.Instantiate(emMedium);
            }
            else if (GOManager.GetChildByName(_container, "Large") != null)
            {
                emmiterPlace = GOManager.GetChildByName(_container, "Large");
                _emmiter = GOManager.Instantiate(emLarge);
            }
            else
            {
                // With no marker, an empty object becomes the parent and _emmiter keeps its
                // earlier value, which is null if it was never set.
                emmiterPlace = new GameObject();
            }
            GOManager.SetActive(_emmiter,true);
            GOManager.SetParent(emmiterPlace, _emmiter);
        }

        public GameObject GetSomeEmmiter()
        {
            return _emmiter;
        }

        public void Destruct()
        {
            // Deselecting first kills the highlight tween while _highlight is still set. Once it
            // is nulled, SetSelect returns early.
            SetSelect(false);
            _container = null;
            _highlight = null;
            GOManager.DestroyAllGhilds(_emmiter);
            if(_swipeGesture != null)
            {
                Gestures.Remove(_swipeGesture);
                _swipeGesture.Destruct();
                _swipeGesture = null;
            }
            _onStart = null;
            _onFinish = null;
            _onMove = null;
            _onSelect = null;
            _data = null;
        }

        public void SetListeners(Action<GestureEvent> onStart, Action<GestureEvent> onFinish, Action<GestureEvent> onMove,Action<MissionData> onSelect)
        {
            _onStart = onStart;
            _onFinish = onFinish;
            _onMove = onMove;
            _onSelect = onSelect;
        }

        private void OnStart(GestureEvent evt)
        {
            if (_onStart != null)
            {
                _onStart(evt);
            }
            _isMove = false;
        }

        private void OnFinish(GestureEvent evt)
        {
            if (_onFinish != null)
            {
                _onFinish(evt);
            }

            // A finish with no move in between counts as a click, and the finish listener runs
            // before the click.
            if (!_isMove)
            {
                OnClick();
            }
            _isMove = false;
        }

        private void OnMove(GestureEvent evt)
        {
            if (_onMove != null)
            {
                _onMove(evt);
            }
            _isMove = true;
        }

        private void OnCancel(GestureEvent evt)
        {
            // A cancel also counts as a click when nothing moved, but here the click comes before
            // the finish listener.
            if (!_isMove)
            {
                OnClick();
            }
            if (_onFinish != null)
            {
                _onFinish(evt);
            }
            _isMove = false;
        }

        private void OnClick()
        {
            if (_onSelect != null)
            {
                // Passes null when the box has no mission.
                _onSelect(_data);
            }
        }

        public void CheckSelect(MissionData mission)
        {
            // Matched by mission id, and false when either side is null.
            bool value = _data != null &&mission != null && _data.Id ==mission.Id;
            SetSelect(value);
        }

        public void SetSelect(bool value)
        {
            if (_highlight == null)
            {
                return;
            }
            GOManager.SetActive(_highlight,value);
            if (value)
            {
                // Swings the highlight 100 degrees past its current z angle and back, looping in
                // yoyo until SetSelect(false) kills it.
                HOTween.To(_highlight.transform, 1f, new TweenParms().Prop("rotation",new Vector3(0, 0, _highlight.transform.eulerAngles.z+100))
                    .Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseInOutBack));
            }
            else
            {
                HOTween.Kill(_highlight.transform);
            }
        }

        public void HitSelect(MissionData mission,string type)
        {
            // Only for the matching mission, and only when the emitter has a child named after the
            // type. That child is cloned under the emitter and switched on, and the original child
            // is left unchanged.
            if (this._data != null && mission != null && this._data.Id == mission.Id && _emmiter != null && GOManager.GetChildByName(_emmiter,type) != null)
            {
                GameObject lEmitter = GOManager.Instantiate(GOManager.GetChildByName(_emmiter, type));
                GOManager.SetParent(_emmiter,lEmitter);
                lEmitter.SetActive(true);
            }
        }
    }
}
