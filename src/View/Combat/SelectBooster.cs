/*
 * Wraps one booster slot clip. It finds the "Img" child and registers a click handler through
 * Buttons that reports the slot's tid to the caller. It also keeps two flags: whether the slot is
 * selectable and whether it is selected. SetSelect and UnsetSelect flip the selected flag; on a
 * non-selectable slot they also replace the held tid, so such a slot takes the tid passed in and
 * empties on unset.
 */
using System;

using App.Core.ButtonsManager;
using App.Core.GameObjectManager;

using UnityEngine;

namespace App.View.Combat {
    public class SelectBooster {
        private GameObject _clip;
        private GameObject _imgClip;
        private Action<int> _onClick;
        private int _tid;
        private bool _selectable;
        private bool _isSelect;

        public SelectBooster(GameObject clip, int tid, bool selectable, Action<int> onClick) {
            _tid = tid;
            _selectable = selectable;
            _clip = clip;
            _onClick = onClick;
            _imgClip = GOManager.GetChildByName(_clip, "Img");
            Buttons.Add(_clip, ClickListener);
            UpdateView();
        }

        private void ClickListener(object obj) {
            if (_onClick != null) {
                _onClick(_tid);
            }
        }

        /// <summary>
        /// For a non-selectable slot the tid passed in becomes the slot's own; a selectable slot
        /// keeps its tid and only changes the flag.
        /// </summary>
        public void SetSelect(int tid) {
            _isSelect = true;
            if (!_selectable) {
                _tid = tid;
            }
            UpdateView();
        }

        public void UnsetSelect(int tid) {
            _isSelect = false;
            if (!_selectable) {
                _tid = 0;
            }
            UpdateView();
        }

        public int GetTid() {
            return _tid;
        }

        private void UpdateView() {
            // The image holder is cleared every time before the sprite name is worked out; a tid
            // of 0 or less adds nothing after that.
            GOManager.DestroyAllGhilds(_imgClip);
            if (_tid > 0) {
                var spr = _tid.ToString();
                if (_selectable && _isSelect) {
                    spr = _tid + "-disable";
                }
            }
        }

        /// <summary>
        /// True while a tid above zero is held, regardless of the selected flag.
        /// </summary>
        public bool IsSelect() {
            return _tid > 0;
        }

        public bool CanSelect() {
            return !_isSelect;
        }

        public void Destruct() {
            _clip = null;
            _imgClip = null;
        }
    }
}
