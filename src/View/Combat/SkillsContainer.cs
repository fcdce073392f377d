/*
 * Holds the five slot buttons of the bottom skill bar, bound to children named Item0 to Item4 and
 * created hidden. UpdateInfo clears any selection, then gives each slot the fighter's combat skill
 * whose CombatNum is the slot index plus one, or null, which shows the slot locked. Show, Hide and
 * SelectWeapoon forward to every button, and _isShow stops repeated Show or Hide calls.
 */
using System;
using System.Collections.Generic;
using App.Controller.Skills;
using App.Core.GameObjectManager;
using UnityEngine;

namespace App.View.Combat {
    /*
     * нижняя панель скиллов, которые бросаються на противников
     */
    public class SkillsContainer {
        private const int COUNT_ITEMS = 5;

        private GameObject _container;

        private List<SkillContainerButton> _listButtons;
        private bool _isShow;

        public SkillsContainer(GameObject container, Action<SkillData> onClick, Action<Vector3,GameObject> onSelect) {
            _container = container;
            _listButtons = new List<SkillContainerButton>();


            // Every button gets the same two callbacks; the loop index is passed as its number.
            for (int i = 0; i < COUNT_ITEMS; i++) {
                _listButtons.Add(new SkillContainerButton(
                    GOManager.GetChildByName(_container, "Item" + i),
                    onClick,
                    onSelect,
                    i
                ));
            }

            _listButtons.ForEach(e => {
                e.Hide();
            });
        }

        public void Show() {
            if (_isShow) {
                return;
            }
            _isShow = true;

            _listButtons.ForEach(e => {
                e.Show();
            });
        }

        public void Hide() {
            if (!_isShow) {
                return;
            }
            _isShow = false;
            _listButtons.ForEach(e => {
                e.Hide();
            });

        }

        public void UpdateInfo(Fighter character) {
            // The selection is reset before the slots change, so no slot keeps a highlight for a
            // skill it may no longer hold.
            SelectWeapoon(null);

            List<SkillData> combatSkills = character.GetCharacterData().GetCombatSkill();
            for (int i = 0; i < _listButtons.Count; i++) {
                bool isModel = false;
                // Slot numbers start at 1 in the data: slot 0 takes CombatNum 1 and slot 4 takes
                // CombatNum 5. If two skills share a number, the later one in the list is shown.
                for (int j = 0; j < combatSkills.Count; j++) {
                    if (combatSkills[j].CombatNum == i + 1) {
                        _listButtons[i].UpdateInfo(combatSkills[j]);
                        isModel = true;
                    }
                }
                if (!isModel) {
                    _listButtons[i].UpdateInfo(null);
                }
            }
        }

        public void Destruct() {
            _container = null;
            _listButtons.ForEach(e => {
                e.Destruct();
            });
            _listButtons.Clear();
            _listButtons = null;
        }

        /// <summary>
        /// Passing null resets every slot to the plain, undimmed look.
        /// </summary>
        public void SelectWeapoon(SkillData selectSkill) {
            foreach (var skillContainerButton in _listButtons) {
                skillContainerButton.SetActive(selectSkill);
            }
        }
    }
}
