/*
 * Scroll-list row holding two shop item cards, top and bottom, filled from a two-element
 * ShopItemData array. Scroll listeners are forwarded to both cards, and a null or non-array value
 * hides both cards.
 */
using UnityEngine;

using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Core.ScrollManager;

using App.Controller.Shop;

namespace App.View.Screens.ItemShop
{
	public class ItemShopBox : BaseScrollItem
	{
		private ItemShopContent _topBox;
		private ItemShopContent _bottomBox;

	    public ItemShopBox(GameObject clip) : base(clip) {
			_topBox = new ItemShopContent(GOManager.GetChildByName(_clip, "Top"));
			_bottomBox = new ItemShopContent(GOManager.GetChildByName(_clip, "Bottom"));
		}

		public override void SetListeners(Scroller.Type type, System.Action<GestureEvent> onStart, System.Action<GestureEvent> onFinish, System.Action<GestureEvent> onMove, System.Action onClickAction) {
			_topBox.SetListeners(type, onStart, onFinish, onMove);
			_bottomBox.SetListeners(type, onStart, onFinish, onMove);
		}

	    public override void UpdateInfo(object data) {
			ShopItemData[] shopData = data as ShopItemData[];

			if (shopData == null) {
				_topBox.UpdateView(null);
				_bottomBox.UpdateView(null);
				return;
			}

			// Needs at least two elements. A null entry hides just that card; for example, {item,
			// null} shows only the top card.
			_topBox.UpdateView(shopData[0]);
			_bottomBox.UpdateView(shopData[1]);
	    }

		public override void Destruct() {
			_topBox.Destruct();
			_topBox = null;
			_bottomBox.Destruct();
			_bottomBox = null;
		}
	}
}
