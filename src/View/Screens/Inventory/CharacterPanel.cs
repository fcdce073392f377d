/*
 * Character detail panel in the inventory, showing a character card, an experience bar and an
 * armour slot row. Show stores whether the character is the player's own and whether this is a
 * combat result, then fills the panel. UpdateView refreshes the experience text, the bar and the
 * armour row; unless it is called with isServer true, it also rebuilds the card and picks its
 * container. The armour row stays visible only when the workshop is enabled, the character is the
 * player's own and it is not an allied NPC.
 */
using App.Controller.Characters;
using App.Controller.Workshop;
using App.Core.GameObjectManager;
using System;
using UnityEngine;
using App.Core.HintManager;
using App.Core.InputManager;
using App.Localization;

namespace App.View.Screens.Inventory
{
    public class CharacterPanel : ScreenPanel
    {
        private CharacterData _character;
        private CharacterCard _card;
        private GameObject _characterContainer;
        private GameObject _charFaceWithHideArmor;
        private GameObject _progressBar;
        private TKTiledSprite _progressLine;
        private TKText _expText;
        private ArmorPanel _armorPanel;
        private Boolean _isSelf;
        private Boolean _inCombatResult;
        private GameObject _buyButtonContainer;

        public CharacterPanel() : base() { }

        public void Show(CharacterData character, Boolean isSelf, Boolean inCombatResult)
        {
            // Both panels are shown before the flags are set; UpdateView reads _isSelf and
            // _inCombatResult, so they must be stored before it runs.
            Show();
            _armorPanel.Show();
            _isSelf = isSelf;
            _inCombatResult = inCombatResult;
            UpdateView(character, false);
        }

        public void UpdateView(CharacterData character, Boolean isServer)
        {
            if (!CanUpdateView()) return;
            _character = character;

            _expText.SetText((TextUtils.CurrencyFormat(_character.Exp.Value) + "/" + TextUtils.CurrencyFormat(_character.EndLevelExp)));
            // The bar is scaled by the percentage as a fraction: 45 percent scales its width to
            // 0.45.
            _progressLine.Scale(_character.GetExpPercent() / 100d, 1);

            // Shown first so the slots exist for UpdateView, then hidden again below if the armour
            // row does not apply.
            _armorPanel.Show();
			_armorPanel.UpdateView(character, _inCombatResult);

            if (!WorkshopController.IsEnabledInGame() || !_isSelf || _character.IsAllyNpc)
            {
                _armorPanel.Hide();
            }

            // An existing card gets its level-up panel refreshed with the new character data, even
            // on server-driven updates.
            if (_card != null)
            {
                _card.ShowLevelUpPanel(true, character);
            }

            // Server-driven refreshes stop here and keep the current card.
            if (isServer) return;

            GOManager.DestroyAllGhilds(_characterContainer);
            GOManager.DestroyAllGhilds(_charFaceWithHideArmor);
            _card = new CharacterCard(_character, false, true, false);
            if (_isSelf && !_character.IsAllyNpc)
            {
                // Own characters go into the armour-showing box when the workshop is enabled,
                // otherwise into the box with armour hidden; other characters always use the
                // hidden-armour box.
                GOManager.SetParent(WorkshopController.IsEnabledInGame() ? _characterContainer : _charFaceWithHideArmor, _card.Clip);
                _card.ShowBottomInfo();
                _card.ShowLevelUpPanel(true, null);
            }
            else
            {
                GOManager.SetParent(_charFaceWithHideArmor, _card.Clip);
                _card.ShowBottomInfo();
            }

            // The experience bar is shown only for the player's own non-allied character.
            GOManager.SetActive(_progressBar, _isSelf && !_character.IsAllyNpc);
        }

        protected override void OnHide()
        {
            _character = null;
            GOManager.DestroyAllGhilds(_characterContainer);
            GOManager.DestroyAllGhilds(_charFaceWithHideArmor);
            _card.Destruct();
            _card = null;
            base.OnHide();
            _armorPanel.Hide();
        }

        protected override void OnInit()
        {
            _characterContainer = GOManager.GetChildByName(_clip, "CharacterBox");
            _charFaceWithHideArmor = GOManager.GetChildByName(_clip, "CharacterBoxWithHideArmor");
            _buyButtonContainer = GOManager.GetChildByName(_clip, "BuyButton");
            GOManager.SetActive(_buyButtonContainer, false);
            _progressBar = GOManager.GetChildByName(_clip, "ProgressBar");
            _progressLine = new TKTiledSprite(GOManager.GetChildByName(_progressBar, "StatusLine"));
            _expText = new TKText(GOManager.GetChildByName(_progressBar, "ExpText"));

            _armorPanel = new ArmorPanel();
            _armorPanel.Init(GOManager.GetChildByName(_clip, "ArmorBox"));
        }

        protected override void OnDestruct()
        {
            _progressBar = null;
            _characterContainer = null;
            _charFaceWithHideArmor = null;
            _buyButtonContainer = null;
            _progressLine.Destruct();
            _progressLine = null;
            _expText.Destruct();
            _expText = null;
            _armorPanel.Destruct();
            _armorPanel = null;
        }

        private void OnBuyListener(object obj)
        {
            CharactersController.StartBuyCharacter(_character);
        }
    }
}
