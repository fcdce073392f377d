/*
 * Drives one slot of the skill bar. The constructor looks up the background, pointer, mask,
 * picture, highlight and lock children by fixed names and builds a tap gesture on the container.
 * UpdateInfo fills the slot from a skill: a missing or closed skill shows the lock, and a skill
 * that cannot be used yet shows a cooldown mask. A tap on a usable slot passes the skill to the
 * click callback and records two trigger counters; for enemy-target skills it also sends the
 * pointer position to the select callback. SetActive switches the highlighted look and the
 * spinning highlight tween, and Show and Hide add and remove the gesture.
 */
using System;
using App.Controller.Quests;
using App.Controller.Skills;
using App.Core.Effects;
using App.Core.GameObjectManager;
using App.Core.InputManager;

using Holoville.HOTween;
using UnityEngine;

namespace App.View.Combat {
    public class SkillContainerButton {
        private GameObject _container;
        private GameObject _over;
        private GameObject _lock;
        private GameObject _image;
        private GameObject _bgNormal;
        private GameObject _bgOver;
        private Action<SkillData> _onClick;
        private Action<Vector3,GameObject> _onSelect;
        private GameObject _maskWhite;
        private TKClippedSprite _mask;
        private SkillData _skill;
        private int _number;
        private TapGesture _tapGesture;
        private GameObject _linePointer;
        /// <summary>
        /// Set to false whenever the slot is locked or the skill reports it cannot be used in
        /// combat; taps are ignored while it is false.
        /// </summary>
        private bool _canUse = true;
        private Overlay _overlay;

        public SkillContainerButton(GameObject container, Action<SkillData> onClick, Action<Vector3,GameObject> onSelect, int number) {
            _container = container;
            _overlay = new Overlay(_container);
            _onClick = onClick;
            _onSelect = onSelect;
            _number = number;

            var bg = GOManager.GetChildByName(_container, "Bg");
            _bgNormal = GOManager.GetChildByName(bg, "Normal");
            _bgOver = GOManager.GetChildByName(bg, "Over");

            _linePointer = GOManager.GetChildByName(_container, "LinePointer");
            var skillBox = GOManager.GetChildByName(_container, "SkillBox");
            _maskWhite = GOManager.GetChildByName(skillBox, "MaskWhite");
            _maskWhite.SetActive(false);
            _mask = new TKClippedSprite(GOManager.GetChildByName(skillBox, "Mask"));
            // The mask starts hidden with zero fill; UpdateInfo sets a fill only for skills that
            // cannot be used yet.
            _mask.SetPersentY(0);
            _mask.SetColor(new Color32(255, 255, 255, 255));

            _mask.SetActive(false);
            _image = GOManager.GetChildByName(skillBox, "Pict");

            _over = GOManager.GetChildByName(skillBox, "Over");
            _lock = GOManager.GetChildByName(skillBox, "Lock");

            _tapGesture = new TapGesture();
            _tapGesture.Target = _container;
            _tapGesture.OnStart = ClickListener;
            GOManager.SetActive(_over, false);
        }

        public void UpdateInfo(SkillData skill) {
            _skill = skill;

            // The old picture is removed first, so a locked slot shows no skill image.
            GOManager.DestroyAllGhilds(_image);
            GOManager.SetActive(_over, false);
            if (_skill == null || !_skill.Open) {
                _maskWhite.SetActive(false);
                _mask.SetActive(false);
                GOManager.SetActive(_lock, true);
                _canUse = false;
                // The overlay children are refreshed on both paths, after the slot's objects have
                // been switched on or off.
                _overlay.UpdateChilds();
                return;
            }
            _canUse = _skill.CanUseInCombat();
            GOManager.SetActive(_lock, false);

            if (_canUse) {
                _mask.SetPersentY(0f);
                _maskWhite.SetActive(false);
                _mask.SetActive(false);
            } else {
                _maskWhite.SetActive(true);
                _mask.SetActive(true);
                // Divided by 100 to give the mask's fill fraction; for example, a cooldown value
                // of 40 becomes 0.4.
                float persentCool = _skill.PercentCoolDown()/100f;
                _mask.SetPersentY(persentCool);
            }

            var spr = SkillFace.GetSprite(_skill.Face);
            if (spr != null) {
                GOManager.SetParent(_image, spr);
            }
            _overlay.UpdateChilds();
        }

        private void ClickListener(object obj = null) {
            // Taps on locked or cooling-down slots are ignored; once UpdateInfo has run, _canUse
            // is false whenever no skill is set.
            if (!_canUse) {
                return;
            }

            if (_onClick != null) {
                _onClick(_skill);
                // Trigger counters are recorded only when a click callback is set.
                TriggerController.Add("select_skill", _skill.Tid.ToString(), 1);
                TriggerController.Add("select_skill_num", _skill.CombatNum.ToString(), 1);
            }

            if (_onSelect != null) {
                // Only enemy-targeting skills report the pointer position, so the select callback
                // is never called for other target types.
                if (_skill.Target == SkillData.TargetType.AllEnemies || _skill.Target == SkillData.TargetType.OneEnemy) {
                    _onSelect(_linePointer.transform.position, _container);
                }
            }
        }

        public void Show() {
            GOManager.SetActive(_container, true);
            Gestures.Add(_tapGesture);
        }

        public void Hide() {
            SetActive(false);
            GOManager.SetActive(_container, false);
            Gestures.Remove(_tapGesture);
        }

        public void SetActive(bool value, bool isSelect = false) {
            GOManager.SetActive(_over, value);
            GOManager.SetActive(_bgNormal, !value);
            GOManager.SetActive(_bgOver, value);
            if (value) {
                _overlay.SetColor(new Color(1, 1, 1, 1));
                // Rotates the highlight by -180 degrees every 0.7 s, looping incrementally with
                // linear easing, so it keeps spinning until the Kill in the else branch.
                HOTween.To(_over.transform, 0.7f, new TweenParms().Prop(
                    "rotation", new Vector3(0, 0, _over.transform.eulerAngles.z - 180)).Loops(-1, LoopType.Incremental).Ease(EaseType.Linear));
            } else {
                // A slot that is not highlighted is dimmed to 30% grey only when isSelect is
                // passed, that is, when another slot holds the selection; otherwise it goes back
                // to full white.
                if(isSelect) {
                    _overlay.SetColor(new Color(0.3f,0.3f,0.3f,1));
                } else {
                    _overlay.SetColor(new Color(1,1,1,1));
                }
                HOTween.Kill(_over.transform);
            }
        }

        /// <summary>
        /// With no own skill or no selected skill, the slot is reset without dimming; otherwise it
        /// is highlighted when its skill equals the given one and dimmed when it does not.
        /// </summary>
        public void SetActive(SkillData skill) {
            if (_skill == null) {
                SetActive(false);
                return;
            }
            if (skill == null) {
                SetActive(false);
                return;
            }
            SetActive(_skill == skill, true);
        }

        public void Destruct() {
            // Hide runs first, so the tween is killed and the gesture removed before the
            // references are dropped.
            Hide();

            _tapGesture.Destruct();
            _tapGesture = null;
            _mask.Destruct();
            _mask = null;
            _maskWhite = null;
            GOManager.DestroyAllGhilds(_image);
            _image = null;
            _onClick = null;
            _container = null;
            _over = null;
            _linePointer = null;
            _lock = null;
            _overlay.Destruct();
            _overlay = null;
        }
    }
}
