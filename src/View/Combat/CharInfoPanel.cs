/*
 * Show fills the container's "NameText" and "InfoText" from the fighter's CharacterData and shows
 * it; Hide hides it again. The stored fighter, not the container's active state, tells whether the
 * card is open.
 */
using App.Controller.Characters;
using App.Core.GameObjectManager;
using App.Localization;
using UnityEngine;

namespace App.View.Combat
{
    /// <summary>
    /// The card a tapped fighter opens in combat: its robot's name, level, health, attack and
    /// defense.
    /// </summary>
    public class CharInfoPanel
    {
        private GameObject _container;
        private TKText _nameText;
        private TKText _infoText;
        private Fighter _fighter;

        public CharInfoPanel(GameObject container)
        {
            _container = container;
            _nameText = new TKText(GOManager.GetChildByName(_container, "NameText"));
            _infoText = new TKText(GOManager.GetChildByName(_container, "InfoText"));
            GOManager.SetActive(_container, false);
        }

        public void Show(Fighter fighter)
        {
            _fighter = fighter;
            CharacterData character = fighter.GetCharacterData();
            _nameText.SetText(character.Name);
            // Four lines of translated labels, for example Level: 5, Health: 30/40, Attack: 12,
            // Defense: 8, with health shown against GetMaxHealth().
            _infoText.SetText(Lang.Transl("Level") + ": " + character.Level.Value
                + "\n" + Lang.Transl("Health") + ": " + character.Health.Value + "/" + character.GetMaxHealth()
                + "\n" + Lang.Transl("Attack") + ": " + character.Attack
                + "\n" + Lang.Transl("Defense") + ": " + character.Defense);
            GOManager.SetActive(_container, true);
        }

        public void Hide()
        {
            // Clearing the fighter is what makes IsShow false.
            _fighter = null;
            GOManager.SetActive(_container, false);
        }

        public bool IsShow()
        {
            return _fighter != null;
        }

        public Fighter GetFighter()
        {
            return _fighter;
        }

        public void Destruct()
        {
            _nameText.Destruct();
            _infoText.Destruct();
            // Drops the references without hiding the container, so Hide comes first if the card
            // should disappear.
            _container = null;
            _fighter = null;
        }
    }
}
