/*
 * Scroll slot for one card in the category shop. It renders a CharacterCard for the bound data,
 * and a click on the slot either starts buying a pack or opens the card in the inventory screen.
 */
using App.Controller.Characters;
using App.Core;
using App.Core.GameObjectManager;
using App.Core.ScrollManager;
using UnityEngine;

namespace App.View.Screens.CardShop
{
	public class CharBox : BaseScrollItem
	{
		private CharacterData _character;

		private GameObject _charContaner;

		private GameObject _cardBox;

		private GameObject _buyButton;

		public CharBox(GameObject clip) : base(clip)
		{
			_cardBox = GOManager.GetChildByName(_clip, "CardBox");
			_buyButton = GOManager.GetChildByName(_clip, "BuyButton");
			// The buy button stays hidden, so clicks are handled by the whole slot through
			// OnClick.
			GOManager.SetActive(_buyButton, false);
		}

		public override void UpdateInfo(object data)
		{
			// Data that is null or not a CharacterData hides the slot. The previous card is
			// destroyed in either case.
			_character = (data as CharacterData);
			_isInit = (_character != null);
			GOManager.SetActive(_clip, _isInit);
			GOManager.DestroyAllGhilds(_cardBox);

			if (!_isInit)
			{
				return;
			}
			CharacterCard charCard = new CharacterCard(_character, false, false, true, false);
			_charContaner = charCard.Clip;
			charCard.ShowLevelUpPanel(true, null);
			charCard.ShowBottomInfo(true, false);
			GOManager.SetParent(_cardBox, _charContaner, true);
		}

		protected override void OnClick()
		{
			// Pack entries start a purchase directly; other cards open in the inventory screen.
			if (_character.IsPack)
			{
				CharactersController.StartBuyCharacter(_character);
			}
			else
			{
				Gui.InventoryScrn.SetCharacter(_character, false, false);
				Gui.ShowScreen(Gui.ScreenType.Inventory, null, true, false, false);
			}
		}

		private void OnClickBuy(object obj)
		{
			CharactersController.StartBuyCharacter(_character);
		}

		public override void Destruct()
		{
			base.Destruct();
			_character = null;
			_charContaner = null;
			GOManager.DestroyAllGhilds(_cardBox);
			_cardBox = null;
			_buyButton = null;
		}
	}
}
