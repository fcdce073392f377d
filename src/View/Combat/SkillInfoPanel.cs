/*
 * Slides a skill detail card in from the right and back out, filling it with the skill's title,
 * level, charge, description, picture and a scrollable list of effect boxes. Show kills any
 * running slide, destroys leftover boxes, places the content past the screen's right edge and
 * tweens it by a relative offset. The scroller over the effect list is built only when that tween
 * finishes. Hide tweens the content a further relative distance, then destroys the boxes, hides
 * the content and calls OnHide once; the _isShow flag stops either call from repeating.
 */
using System;
using System.Collections.Generic;
using App.Controller.Skills;
using App.Core.DisplayManager;
using App.Core.GameObjectManager;
using App.Core.ScrollManager;
using App.Localization;
using Holoville.HOTween;
using UnityEngine;

namespace App.View.Combat {
    public class SkillInfoPanel {
        private GameObject _container;
        private GameObject _content;
        private GameObject _effectPanel;
        private GameObject _items;
        private bool _isShow;
        private SkillData _skill;
        public Action OnHide;

        private TKText _nameText;
        private TKText _energyText;
        private TKText _levelText;
        private TKText _descriptionText;
        private GameObject _image;

        /// <summary>
        /// Set to the container width rounded up; used for the slide-in start point and both slide
        /// distances.
        /// </summary>
        private int _screenWidth = 500;

        private List<CharEffectBox> _charEffect;
        private GameObject _baseEffect;
        private ContentScroller _scroller;
        private Vector3 _sizeScroll = new Vector3();

        public SkillInfoPanel(GameObject container) {
            _container = container;
            _content = GOManager.GetChildByName(_container, "Content");

            _screenWidth = Mathf.CeilToInt(GOManager.GetSize(_container).x);
            GOManager.SetActive(_content, false);
            _isShow = false;

            _nameText = new TKText(GOManager.GetChildByName(_content, "NameText"));
            _energyText = new TKText(GOManager.GetChildByName(_content, "EnergyText"));
            _levelText = new TKText(GOManager.GetChildByName(_content, "LevelText"));
            _descriptionText = new TKText(GOManager.GetChildByName(_content, "DescriptionText"));

            var skill = GOManager.GetChildByName(_content, "Skill");

            _image = GOManager.GetChildByName(skill, "Image");

            _effectPanel = GOManager.GetChildByName(_content, "EffectPanel");
            _items = GOManager.GetChildByName(_effectPanel, "Items");
            _baseEffect = GOManager.GetChildByName(_items, "BaseEffect");

            var pointer = GOManager.GetChildByName(_effectPanel, "TopPointer");
            var upperCorner = GOManager.GetChildByName(_effectPanel, "BottomPointer");
            // The distance between the two pointer objects sets the size the scroller is built
            // with.
            _sizeScroll = GOManager.Distance(pointer, upperCorner);
        }

        public void Show(SkillData skill) {
            if (_isShow) {
                return;
            }
            _isShow = true;
            GOManager.SetActive(_content, true);
            // A slide-out still running is stopped, so it can neither move nor hide the panel; the
            // effect boxes it would have destroyed are destroyed here.
            HOTween.Kill(_content.transform);
            OnHideComplete();

            _skill = skill;

            // Only the y and z of the current position are kept for the start point.
            var curPos = _content.transform.localPosition;
            Vector3 startPos = new Vector3();
            Vector3 finishPos = new Vector3();

            // The start point is the screen width plus half the panel width plus 100; for example,
            // a 1024-wide screen and a 500-wide panel give x = 1024 + 250 + 100 = 1374.
            startPos = new Vector3(DisplayController.Width + (_screenWidth / 2) + 100, curPos.y, curPos.z);
            // Used as a relative offset (the true flag on Prop), so the panel moves _screenWidth +
            // 100 to the left of its start rather than to this point; with a 500-wide panel it
            // goes from 1374 to 774.
            finishPos = new Vector3(-_screenWidth - 100, 0, 0);

            _content.transform.localPosition = startPos;
            HOTween.To(
                _content.transform,
                0.2f,
                new TweenParms()
                .Prop("localPosition", finishPos, true)
                .Ease(EaseType.EaseInOutQuad)
                .OnStepComplete(() => {
                    // Built after the slide ends; InitScroll first destroys any scroller still
                    // held.
                    InitScroll();
                })
            );

            if (_skill != null) {
                _nameText.SetText(_skill.Title);
                _levelText.SetText(Lang.Transl("Level:") + " " + _skill.Level);
                _energyText.SetText(Lang.Transl("Charge:") + " " + _skill.Energy);
                // The damage types follow two blank lines and are wrapped in ^C colour codes for
                // the text component.
                _descriptionText.SetText(_skill.GetInfo() + "\n\n^CFFFF0FFF" + _skill.GetDamageTypes() + "^CFFFFFFFF");

                GOManager.DestroyAllGhilds(_image);
                var spr = SkillFace.GetSprite(_skill.Face);
                if (spr != null) {
                    GOManager.SetParent(_image, spr);
                }

                // Effect boxes are built only when the skill has a character; each one is a copy
                // of the base effect, parented to the items holder.
                if (_skill != null && _skill.Character != null) {
                    var skills = _skill.Character.GetEnabledSkillsEffect(_skill);
                    _charEffect = new List<CharEffectBox>();
                    for (int i = 0; i < skills.Count; i++) {
                        var newItem = GOManager.Instantiate(_baseEffect);
                        newItem.name = "Effect" + i;
                        newItem.SetActive(true);
                        GOManager.SetParent(_items, newItem);
                        var inv = new CharEffectBox(newItem);



                        inv.UpdateInfo(skills[i], true);
                        _charEffect.Add(inv);

                        // Each box after the first is moved to the minimum position of the box
                        // before it, so the boxes stack in list order.
                        if (i > 0) {
                            _charEffect[i].SetPosition(_charEffect[i - 1].GetMinPosition());
                        }
                    }
                }
            }
        }

        private void InitScroll() {
            if (_scroller != null) {
                _scroller.Destruct();
                _scroller = null;
            }
            _scroller = new ContentScroller(ContentScroller.TypeScroll.Vertical, _sizeScroll);
            _scroller.Init(_items, _effectPanel);

        }

        public void Hide(bool useTween) {
            if (!_isShow) {
                return;
            }
            _isShow = false;
            // Also a relative offset: the panel moves _screenWidth + 100 back along x, so a
            // 500-wide panel returns from 774 to 1374.
            var finishPos = new Vector3(_screenWidth + 100, 0, 0);
            if (useTween) {
                HOTween.To(
                    _content.transform,
                    0.2f,
                    new TweenParms().Prop("localPosition", finishPos, true).Ease(EaseType.EaseInOutQuad).
                        OnStepComplete(() => {
                            // The boxes are destroyed and OnHide is cleared after one call, so a
                            // handler set for one hide does not run on the next.
                            OnHideComplete();
                            GOManager.SetActive(_content, false);
                            if(OnHide!=null) {
                                OnHide();
                                OnHide = null;
                            }
                        }));
            } else {
                // Without the tween the content is hidden at once, but the boxes stay until the
                // next Show or Destruct, and OnHide is not called.
                GOManager.SetActive(_content, false);
            }

            // The scroller is dropped at once in both branches, before any slide-out finishes.
            if (_scroller != null) {
                _scroller.Destruct();
                _scroller = null;
            }
        }

        /// <summary>
        /// Each box is destructed before its object is destroyed, then the list is dropped; does
        /// nothing when no list is held.
        /// </summary>
        private void OnHideComplete() {
            if (_charEffect == null) {
                return;
            }
            foreach (CharEffectBox CharEffectBox in _charEffect) {
                var ob = CharEffectBox.GetContainer();
                CharEffectBox.Destruct();
                GOManager.Destroy(ob);
            }
            _charEffect.Clear();
            _charEffect = null;
        }

        public void Destruct() {
            // Hide(false) hides without a tween and drops the scroller; OnHide is cleared without
            // being called.
            Hide(false);
            OnHide = null;
            _nameText.Destruct();
            _nameText = null;
            _energyText.Destruct();
            _energyText = null;
            _levelText.Destruct();
            _levelText = null;
            _descriptionText.Destruct();
            _descriptionText = null;

            OnHideComplete();

            GOManager.DestroyAllGhilds(_image);
            _image = null;

            _container = null;
            _content = null;
            _baseEffect = null;

            _effectPanel = null;
            _items = null;
        }
    }
}
