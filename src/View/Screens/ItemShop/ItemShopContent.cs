/*
 * Fills one shop item card with a title coloured by grade, info text, required level, picture and
 * price. It also turns swipe gestures into either scrolling or a purchase prompt. UpdateView takes
 * a ShopItemData or null, and null hides the card. SetListeners creates and registers a swipe
 * gesture that forwards start, move and finish to the scroller callbacks. A gesture that ends or
 * is cancelled without any move opens ShowMessage.BuyItem. Destruct unregisters the gesture if one
 * was set.
 */
using UnityEngine;
using System.Collections.Generic;

using App.Core.ScrollManager;
using App.Core.GameObjectManager;
using App.Core.InputManager;
using App.Localization;

using App.Controller.Shop;
using App.Controller.Items;
using App.Controller.Characters;

using App.View.Messages;

namespace App.View.Screens.ItemShop
{
	public class ItemShopContent
	{
		private GameObject _container;

		private ShopItemData _shopItem;
		private ItemData _item;

		private TKText _titleText;
		private TKText _infoText;
		private TKText _levelText;

		private GameObject _pict;

		private PriceBox _priceBox;

		private SwipeGesture _swipeGesture;
		private Scroller.Type _type;

		private System.Action<GestureEvent> _onStart;
		private System.Action<GestureEvent> _onFinish;
		private System.Action<GestureEvent> _onMove;
		private bool _isScrolled;
		private bool _isMove;

		public ItemShopContent(GameObject container) {
			_container = container;

			_pict = GOManager.GetChildByName(_container, "Pict");

			_priceBox = new PriceBox(GOManager.GetChildByName(_container, "PriceContainer"));

			_titleText = new TKText(GOManager.GetChildByName(_container, "TitleText"), false);
			_infoText = new TKText(GOManager.GetChildByName(_container, "InfoText"), false);
			_levelText = new TKText(GOManager.GetChildByName(_container, "LevelText"), false);
		}

		public void UpdateView(ShopItemData data) {
			_shopItem = data;
			if (_shopItem == null) {
				GOManager.SetActive(_container, false);
				return;
			}
			_item = _shopItem.Item;

			GOManager.SetActive(_container, true);

			_titleText.SetText(_item.Title);
			_titleText.SetColor(Css.GetColorByItemGrade(_item.GetGrade()));

			// Armor items get their grade line and install time appended. The blank line before
			// them is added only when the base info is non-empty.
			string tempInfo = _item.Info;
			if (_item.IsArmor()) {
				if (tempInfo != string.Empty) {
					tempInfo += "\n\n";
				}
				tempInfo += Css.GetFontByItemGrade(_item.GetGrade()) + _item.GetGrade() + Css.WHITE_TEXT;
				tempInfo += "\n\n";
				tempInfo += Lang.Transl("Install time: {0}", TextUtils.SecondsToTime(_item.InstallTime));
			}

			_infoText.SetText(tempInfo);


			_levelText.SetText(Lang.Transl("Required level: {0}", _item.RequiredLevel.Value.ToString()));
			// The level text is hidden for items requiring level 1 or less. Its colour depends on
			// whether CharactersController.MaxCharacterLevel reaches the requirement.
			_levelText.SetActive(_item.RequiredLevel.Value > 1);
			_levelText.SetColor(CharactersController.MaxCharacterLevel >= _item.RequiredLevel.Value ? Css.YES_LEVEL : Css.NO_LEVEL);

			//Заполняем картинку предмета
			GOManager.DestroyAllGhilds(_pict);
			GOManager.SetParent(_pict, ItemController.GetFace(_item));

			// When the item carries its own texture, the face just placed is destroyed and
			// replaced by a 200x200 tk2d sprite built from the first texture. If building it
			// throws, the exception is swallowed and the picture stays empty.
			if (_item.Textr != null) {
				_titleText.SetText(_item.Title);
				Rect rec = new Rect(0, 0, 200, 200);
				Vector2 pivotUnit = new Vector2(0f, 0f);

				tk2dSpriteCollectionSize spriteCollection = tk2dSpriteCollectionSize.ForTk2dCamera();

				GOManager.DestroyAllGhilds(_pict);

				try {
					Texture tex = _item.Textr.textures[0] as Texture;

					GameObject gAvatarImage = tk2dSprite.CreateFromTexture(tex, spriteCollection, rec, pivotUnit);

					GOManager.SetParent(_pict, gAvatarImage);
				} catch {}
			} else {
				_titleText.SetText(_item.Title);
			}

			//Заполняем цену
			_priceBox.SetPrice(_shopItem.Currency);
		}

		public void Destruct() {
			_container = null;

			_item = null;
			_shopItem = null;

			GOManager.DestroyAllGhilds(_pict);
			_pict = null;

			_priceBox.Destruct();
			_priceBox = null;

			_titleText.Destruct();
			_titleText = null;
			_infoText.Destruct();
			_infoText = null;
			_levelText.Destruct();
			_levelText = null;

			if (_swipeGesture != null) {
				Gestures.Remove(_swipeGesture);
				_swipeGesture.Destruct();
				_swipeGesture = null;
			}
			_onStart = null;
			_onFinish = null;
			_onMove = null;
		}

		/// <summary>
		/// Each call creates and registers a new swipe gesture. Its direction follows the scroller
		/// type, and any other type leaves the gesture's default direction.
		/// </summary>
		public void SetListeners(Scroller.Type type, System.Action<GestureEvent> onStart, System.Action<GestureEvent> onFinish, System.Action<GestureEvent> onMove) {
			_type = type;
			_swipeGesture = new SwipeGesture();
			_swipeGesture.Target = _container;

			if (_type == Scroller.Type.Horizontal) {
				_swipeGesture.Direction = GestureDirection.Horizontal;
			} else if (_type == Scroller.Type.Vertical) {
				_swipeGesture.Direction = GestureDirection.Vertical;
			}
			_onStart = onStart;
			_onFinish = onFinish;
			_onMove = onMove;

			_swipeGesture.OnStart 	= OnStart;
			_swipeGesture.OnFinish	= OnFinish;
			_swipeGesture.OnMove	= OnMove;
			_swipeGesture.OnCancel 	= OnCancel;

			Gestures.Add(_swipeGesture);
		}

		/// <summary>
		/// _isMove starts out true after SetScrolled(true), so while the card is marked as
		/// scrolled, a plain tap never counts as a click.
		/// </summary>
		private void OnStart(GestureEvent evt) {
			if (_onStart != null) {
				_onStart(evt);
			}

			_isMove = _isScrolled;
		}

		/// <summary>
		/// The scroller callback runs first, then the click check. _isMove is reset so the next
		/// gesture starts fresh.
		/// </summary>
		private void OnFinish(GestureEvent evt) {
			if (_onFinish != null) {
				_onFinish(evt);
			}

			if (!_isMove) {
				OnClick();
			}
			_isMove = false;
		}

		private void OnMove(GestureEvent evt) {
			if (_onMove != null) {
				_onMove(evt);
			}

			_isMove = true;
		}

		/// <summary>
		/// A cancelled gesture without movement also counts as a click, but the scroller's finish
		/// callback is not called.
		/// </summary>
		private void OnCancel(GestureEvent evt) {
			if (!_isMove) {
				OnClick();
			}
			_isMove = false;
		}

		public void SetScrolled(bool value) {
			_isScrolled = value;
		}

		protected virtual void OnClick() {
			ShowMessage.BuyItem(_shopItem);
		}
	}
}
