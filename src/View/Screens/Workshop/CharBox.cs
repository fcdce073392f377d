/*
 * Scroll-list entry showing one character as a card placed inside "CardBox". UpdateInfo hides the
 * entry when given anything but a CharacterData. A click passes the stored character to the
 * workshop screen's SelectCharacter.
 */
using App.Core.ScrollManager;
using App.Controller.Characters;
using App.Core.GameObjectManager;

using UnityEngine;

namespace App.View.Screens.Workshop
{
	public class CharBox:BaseScrollItem
	{
		private CharacterData _data;
		private CharacterCard _charContaner;
		
		private GameObject _cardBox;
		
		public CharBox(GameObject clip):base(clip)
		{
			_cardBox = GOManager.GetChildByName(_clip, "CardBox");
			
			// Made once per entry and reused; UpdateInfo only swaps the face it shows.
			_charContaner = new CharacterCard(null, false, true, false, false);
			_charContaner.ShowInfoPanel(false);
			GOManager.SetParent(_cardBox, _charContaner.Clip);
			
		}
		
		public override void UpdateInfo(object data)
		{
			_data = data as CharacterData;
			
			_isInit = _data != null;
			
			GOManager.SetActive(_clip, _isInit);
			if(!_isInit) return;
			
			_charContaner.UpdateFace(_data, false, false, false, false);
		}
		public CharacterData GetData(){
			return _data;
		}
		protected override void OnClick()
		{
			Gui.WorkshopScrn.SelectCharacter(_data);
		}
		
		public override void Destruct()
		{
			base.Destruct();
			_data = null;
			
			_charContaner.Destruct();
			_charContaner = null;
			
			GOManager.DestroyAllGhilds(_cardBox);
			_cardBox = null;
		}
		
	}
}
