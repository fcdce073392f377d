/*
 * Scroll-list cell that shows one character card inside its CardBox child and, when tapped, opens
 * the workshop or the inventory screen for that character.
 */
using UnityEngine;

using App.Core;
using App.Core.GameObjectManager;
using App.Core.ScrollManager;
using App.Controller.Characters;

namespace App.View.Screens.MyCollection
{
	public class CharBox : BaseScrollItem
	{	
		CharacterData _character = null;
		private GameObject _charContaner = null;
		private GameObject _cardBox      = null;
		
		public CharBox(GameObject clip) : base(clip)
		{
			_cardBox = GOManager.GetChildByName(this._clip, "CardBox");
		}
		
		public override void UpdateInfo(object data)
		{
			_character = data as CharacterData;
			
			this._isInit = (_character != null);
			
			GOManager.SetActive(this._clip, _isInit);
			
			// Old card objects are removed before the early return, so a slot that gets null or
			// non-character data is hidden with nothing left of its previous card.
			GOManager.DestroyAllGhilds(_cardBox);
			
			if (!_isInit) return;

			
			CharacterCard cardBox = new CharacterCard(_character, false, false, true);
			cardBox.ShowInfoPanel(false);
			
			GOManager.SetParent(_cardBox, cardBox.Clip);
		}
		
		protected override void OnClick()
		{
			if (_character == null)
			{
				return;
			}

			// Upgradeable characters go to the workshop with the character as screen data. Other
			// characters are first set on the inventory screen, and only then is that screen
			// shown.
			if (_character.IsUpgrade())
			{
				Gui.ShowScreen(Gui.ScreenType.Workshop, _character);
			}
			else
			{
				Gui.InventoryScrn.SetCharacter(_character);
				Gui.ShowScreen(Gui.ScreenType.Inventory);
			}
		}
		
		public override void Destruct()
		{
			base.Destruct();
			
			_character = null;
			
			GOManager.DestroyAllGhilds(_cardBox);
			_cardBox = null;
			_charContaner = null;
		}
	}
}
