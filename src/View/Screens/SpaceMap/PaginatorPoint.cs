/*
 * Represents one paginator dot. SetActive registers a tap gesture on its container that reports
 * the dot's number to the callback. SetSelect switches its Over and Normal children, and
 * SetVisible shows or hides the container. Destruct unregisters the gesture before dropping its
 * references.
 */
using App.Core;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Screens.SpaceMap
{
    public class PaginatorPoint
    {
        #region variables
        GameObject _container;
        Action<int> _action;
        int _number;
        TapGesture _tapGesture;
        #endregion variables

        public PaginatorPoint(GameObject container, int number, Action<int> action)
        {
            _container = container;
            _number = number;
            _action = action;
        }

        /// <summary>
        /// Creates and registers the tap gesture only on the first activation. SetActive(false)
        /// made while a gesture exists removes and destroys it; SetActive(true) on an already
        /// active point keeps it.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value && _tapGesture == null)
            {
                _tapGesture = new TapGesture();
                _tapGesture.Target = _container;
                _tapGesture.OnFinish = OnClick;
                Gestures.Add(_tapGesture);
            }
            else if (!value && _tapGesture != null)
            {
                Gestures.Remove(_tapGesture);
                _tapGesture.Destruct();
                _tapGesture = null;
            }
        }

        /// <summary>
        /// A null callback makes the tap do nothing.
        /// </summary>
        private void OnClick(GestureEvent obj)
        {
            if (_action != null)
                _action(_number);
        }

        public void Destruct()
        {
            // Goes through SetActive(false) so a registered gesture is removed from Gestures and
            // destroyed.
            SetActive(false);
            _container = null;
            _action = null;
        }

        public void SetVisible(bool value)
        {
            GOManager.SetActive(_container, value);
        }

        /// <summary>
        /// Example: with _number 2, SetSelect(2) shows Over and hides Normal, and any other number
        /// does the reverse.
        /// </summary>
        public void SetSelect(int number)
        {
            GOManager.SetActive(GOManager.GetChildByName(_container, "Over"), _number == number);
            GOManager.SetActive(GOManager.GetChildByName(_container, "Normal"), _number != number);
        }
    }
}
