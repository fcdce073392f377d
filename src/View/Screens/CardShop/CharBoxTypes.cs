/*
 * Scroll slot for a card pack on the types screen, showing the pack card, its price and its
 * description. The buy button starts a purchase directly, while clicking the slot opens the
 * category shop for that pack; non-pack entries ignore slot clicks.
 */
using App.Controller.Characters;
using App.Core;
using App.Core.GameObjectManager;
using App.Core.ScrollManager;
using App.Localization;
using UnityEngine;

namespace App.View.Screens.CardShop
{
	public class CharBoxTypes : BaseScrollItem
	{
		private CharacterData _character;

		private GameObject _charContaner;

		private GameObject _cardBox;

		private GameObject _buyButton;

		private PriceBox _priceBox;

		private TKText _infoText;

		public CharBoxTypes(GameObject clip) : base(clip)
		{
			_cardBox = GOManager.GetChildByName(_clip, "CardBox");
			_buyButton = GOManager.GetChildByName(_clip, "BuyButton");
			_priceBox = new PriceBox(GOManager.GetChildByName(_buyButton, "PriceContainer"));
			_infoText = new TKText(GOManager.GetChildByName(_clip, "InfoText"), false);

            // The handler is registered once here and removed in Destruct, so a slot reused for
            // many items keeps a single handler.
            Core.ButtonsManager.Buttons.Add(_buyButton, OnClickBuy, null);
		}

		public override void UpdateInfo(object data)
		{
			_character = (data as CharacterData);
			_isInit = (_character != null);
			GOManager.SetActive(_clip, _isInit);
			// Removes the previous card before the slot is hidden or refilled.
			GOManager.DestroyAllGhilds(_cardBox);

			if (!_isInit)
			{
				return;
			}
			CharacterCard charCard = new CharacterCard(_character, false, false, true, false);
			_charContaner = charCard.Clip;
			charCard.ShowLevelUpPanel(true, null);
			GOManager.SetParent(_cardBox, _charContaner, true);
			_priceBox.SetPrice(_character.GetPrice(), false);
			_infoText.SetText(_character.Description, false);
		}

		protected override void OnClick()
		{
			if (!_character.IsPack)
			{
				return;
			}
			// The pack number is passed as the category screen's data, which that screen's
			// UpdateInfo reads as its filter.
			Gui.ShowScreen(Gui.ScreenType.CardShop, this._character.PackNum, true, false, false);
		}

		private void OnClickBuy(object obj)
		{
			CharactersController.StartBuyCharacter(_character);
		}

		public override void Destruct()
		{
			base.Destruct();
			_character = null;
			// Unregisters the buy handler before the button reference is dropped.
			Core.ButtonsManager.Buttons.Remove(_buyButton);
			_charContaner = null;
			GOManager.DestroyAllGhilds(_cardBox);
			_cardBox = null;
			_buyButton = null;
			_priceBox.Destruct();
			_priceBox = null;
			_infoText.Destruct();
			_infoText = null;
		}
	}
}
