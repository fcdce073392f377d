/*
 * Scroll-list cell that shows a shop item's title and formatted price. It hides its clip when
 * given anything other than a ShopItemData.
 */
using UnityEngine;

using App.Core.GameObjectManager;
using App.Core.ScrollManager;

using App.Controller.Shop;

namespace App.View.Screens.Inventory
{
	public class ItemBox : BaseScrollItem
	{
	    private ShopItemData _data;

	    private TKText _titleText;
	    private TKText _goldText;

		//-------------------- Construct / Destruct -----------------------------//

	    public ItemBox(GameObject clip) : base(clip) { 
	        _titleText = new TKText(GOManager.GetChildByName(_clip, "TitleText"), false);

	        _goldText = new TKText(GOManager.GetChildByName(_clip, "PriceText"), false);
	    }

	    public override void UpdateInfo(object data) {
			_data = data as ShopItemData;

			// _isInit doubles as the "has data" flag. A null or wrongly typed value hides the cell
			// and returns before the texts are touched, so they keep whatever they showed last.
			_isInit = _data != null;

			GOManager.SetActive(_clip, _isInit);

			if (!_isInit) {
				return;
			}

			_titleText.SetText(_data.Item.Title, false);
			_goldText.SetText(TextUtils.CurrencyFormat(_data.Currency.Price), false);
	    }

	    public override void Destruct() {
	        base.Destruct();

	        _data = null;

	        _titleText.Destruct();
	        _titleText = null;

	        _goldText.Destruct();
	        _goldText = null;
	    }
	}
}
