/*
 * Scroll-list entry for one shop offer: item title, info, picture and price. UpdateInfo takes a
 * ShopItemData and hides the entry when the data or its Item is missing. Otherwise the title is
 * coloured by item grade and the price by its currency, with only the gold or donate icon turned
 * on. A click opens the buy message for the offer.
 */
using App.Core.ScrollManager;
using App.Controller.Shop;
using App.Controller.Items;
using App.Core.GameObjectManager;
using UnityEngine;
using App.View.Messages;

namespace App.View.Screens.Workshop
{
	public class ShopItemBox:BaseScrollItem
	{
		private ShopItemData _shopItem;
		private ItemData _data;
		
		private TKText _titleText;
		private TKText _infoText;
		private TKText _priceText;
		
		private GameObject _pict;
		private GameObject _donateImg;
		private GameObject _goldImg;
		
		public ShopItemBox(GameObject clip):base(clip)
		{
			_titleText = new TKText(GOManager.GetChildByName(_clip, "TitleText"));
			// Starting colour only; UpdateInfo replaces it with the grade colour.
			_titleText.SetColor(new Color32(255, 254, 113, 255));
			
			_infoText = new TKText(GOManager.GetChildByName(_clip, "InfoText"));
			
			_pict = GOManager.GetChildByName(_clip, "Pict");
			
			GameObject priceContainer = GOManager.GetChildByName(_clip, "PriceContainer");
			
			GameObject priceBox = GOManager.GetChildByName(priceContainer, "PriceBox");
			_donateImg = GOManager.GetChildByName(priceBox, "DonateImg");
			_goldImg = GOManager.GetChildByName(priceBox, "GoldImg");
			
			_priceText = new TKText(GOManager.GetChildByName(priceBox, "CountText"));
		}
		
		public override void UpdateInfo(object data)
		{
			_data = null;
			_shopItem = data as ShopItemData;
			if(_shopItem != null){
				_data = _shopItem.Item;
			}
			
			_isInit = _data != null;
			
			GOManager.SetActive(_clip, _isInit);
			if(!_isInit) return;
			
			_titleText.SetText(_data.Title);
			_titleText.SetColor(Css.GetColorByItemGrade(_data.GetGrade()));
			
			_infoText.SetText(_data.Info);
			
			// Old faces are removed before the new one is added so that pictures do not stack when
			// entries are reused.
			GOManager.DestroyAllGhilds(_pict);
			GOManager.SetParent(_pict, ItemController.GetFace(_data, 0.5f));
			
			_priceText.SetColor(_shopItem.Currency.GetColor());
			_priceText.SetText(TextUtils.CurrencyFormat(_shopItem.Currency.Price));
			
			// The currency decides which price icon shows; the two checks are set on their own.
			GOManager.SetActive(_goldImg, _shopItem.Currency.IsGold());
			GOManager.SetActive(_donateImg, _shopItem.Currency.IsDonate());
		}
		
		protected override void OnClick()
		{
			ShowMessage.BuyItem(_shopItem);
		}
		
		public override void Destruct()
		{
			base.Destruct();
			
			_data = null;
			_shopItem = null;
			
			_titleText.Destruct();
			_titleText = null;
			
			_infoText.Destruct();
			_infoText = null;
			
			GOManager.DestroyAllGhilds(_pict);
			_pict = null;
			
			_donateImg = null;
			_goldImg = null;
			
			_priceText.Destruct();
			_priceText = null;
		}
	}
}
