/*
 * Shows a purchase dialog for one shop item. SetContent reads the ShopItemData from the message
 * data, fills in the title, description and picture, and wires up/down buttons that change the
 * quantity. ChangeCount keeps the quantity between 1 and the maximum that CurrencyController says
 * the player can afford, and UpdateCountInfo redraws the count, total price, button states and the
 * _canBuy flag after each change. BuyListener then either buys the chosen quantity through
 * ShopController or, when nothing is affordable, sends the player to the Bank screen. UnSetContent
 * releases the buttons and texts created in SetContent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using App.Core;
using App.Localization;
using App.Controller.Items;
using App.Controller.Currency;
using App.Controller.Shop;
using App.Core.GameObjectManager;
using App.Core.ButtonsManager;
using App.Core.DisplayManager;

namespace App.View.Messages
{
    /// <summary>
    /// Покупка нового предемета отображается при покупке из магазина
    /// </summary>
    public class BuyItem: BaseMessage
    {
        private GameObject _priceContainer;
        private GameObject _pict;
        private SimpleButton _okButton;
        private SimpleButton _upButton;
        private SimpleButton _downButton;
        private TKText _countText;
        private TKText _priceText;
        private TKText _noCurrencyText;
        
        /// <summary>
        /// Lowest quantity the dialog allows. ChangeCount applies it after the upper clamp, so it
        /// wins even when _maxCountItems is 0.
        /// </summary>
        private int _minCountItems = 1;
        private int _countItems;
        /// <summary>
        /// Affordable maximum from CurrencyController.MaxCountBuy. A value of 0 switches
        /// UpdateCountInfo into the no-money layout.
        /// </summary>
        private int _maxCountItems;

        private ShopItemData _shopItem;
        private ItemData _item;

        /// <summary>
        /// Set by UpdateCountInfo and read by BuyListener to decide whether Ok buys the item or
        /// opens the Bank.
        /// </summary>
        private bool _canBuy;
        
        public BuyItem()
            : base("Gui/Messages/MessageContent/BuyItem", "BuyItem")
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("messages", "BuyItem");
        }

        protected override void SetContent()
        {
            base.SetContent();

            SetTitle(Lang.Transl("Buy"));

            // Ok is the first button returned, and it is kept so UpdateCountInfo can switch its
            // label between Ok and Bank.
            List<SimpleButton> buttons = SetOkCancelButtons(Lang.Transl("Ok"), Lang.Transl("Cancel"), BuyListener, HideMessage);
            _okButton = buttons[0];
            
            GameObject clipContent = GOManager.GetChildByName(_clip, "Content");
            _shopItem = _data.Info["item"] as ShopItemData;
            // Without a ShopItemData under "item", the rest of the content is not built.
            if (_shopItem == null)
            {
                return;
            }

            _item = _shopItem.Item;

            TKText itemNameText = new TKText(GOManager.GetChildByName(clipContent, "ItemNameText"));
            itemNameText.SetText(_item.Title);
            itemNameText.SetColor(Css.GetColorByItemGrade(_item.GetGrade()));
            itemNameText.Destruct();

            string info = _item.Info;
            // Armor gets extra lines appended. A blank-line separator is added only when there is
            // existing text, then the grade wrapped in its grade font and reset to white, the
            // install time and the required level.
            if (_item.IsArmor())
            {
                if (info != String.Empty)
                {
                    info += "\n\n";
                }

                info += Css.GetFontByItemGrade(_item.GetGrade()) + _item.GetGrade() + Css.WHITE_TEXT;
                info += "\n\n";
                info += Lang.Transl("Install time: {0}", TextUtils.SecondsToTime(_item.InstallTime));
                info += "\n";
                info += Lang.Transl("Required level: {0}", TextUtils.CurrencyFormat(_item.RequiredLevel.Value));
            }

            TKText infoText = new TKText(GOManager.GetChildByName(clipContent, "InfoText"));
            infoText.SetText(info);
            infoText.Destruct();

            GameObject itemFace = GOManager.GetChildByName(clipContent, "ItemFace");
            _pict = GOManager.GetChildByName(itemFace, "Pict");
            // The holder is cleared and given the item's standard face. If the item carries its
            // own texture, the holder is cleared again and the face is replaced by a sprite built
            // from the first texture at 30% scale.
            GOManager.DestroyAllGhilds(_pict);
            GOManager.SetParent(_pict, ItemController.GetFace(_item));
            if (_item.Textr != null)
            {
                GOManager.DestroyAllGhilds(_pict);
                // Any exception while building the sprite is swallowed, which leaves the holder
                // empty.
                try
                {
                    Texture tex = _item.Textr.textures[0];
                    Rect rect = new Rect(0, 0, tex.width, tex.height);
                    Vector2 anch = new Vector2(0, 0);
                    tk2dSpriteCollectionSize coll = tk2dSpriteCollectionSize.ForTk2dCamera();
                    GameObject go = tk2dSprite.CreateFromTexture(tex, coll, rect, anch);
                    go.transform.localScale = new Vector3(0.3f, 0.3f, 1);
                    GOManager.SetParent(_pict, go);
                }
                catch
                {
                }
            }

            GameObject countContainer = GOManager.GetChildByName(clipContent, "CountContainer");
            // The 1 and -1 reach ChangeCount as the step to add to the quantity.
            _upButton = Buttons.Add(GOManager.GetChildByName(countContainer, "UpButton"), ChangeCount, 1);
            _downButton = Buttons.Add(GOManager.GetChildByName(countContainer, "DownButton"), ChangeCount, -1);
            _countText = new TKText(GOManager.GetChildByName(countContainer, "CountText"));
            TKText countTitleText = new TKText(GOManager.GetChildByName(countContainer, "CountTitleText"));
            countTitleText.SetText(Lang.Transl("Input count:"));

            _priceContainer = GOManager.GetChildByName(clipContent, "PriceContainer");
            _priceText = new TKText(GOManager.GetChildByName(_priceContainer, "PriceText"));
            _priceText.SetColor(_shopItem.Currency.GetColor());

            GameObject _goldImg = GOManager.GetChildByName(_priceContainer, "GoldImg");
            GameObject _donateImg = GOManager.GetChildByName(_priceContainer, "DonateImg");
            GOManager.SetActive(_goldImg, _shopItem.Currency.IsGold());
            GOManager.SetActive(_donateImg, _shopItem.Currency.IsDonate());

            TKText priceTitleText = new TKText(GOManager.GetChildByName(_priceContainer, "PriceTitleText"));
            priceTitleText.SetText(Lang.Transl("Price:"));
            priceTitleText.Destruct();

            _noCurrencyText = new TKText(GOManager.GetChildByName(clipContent, "NoCurrencyText"));
            _noCurrencyText.SetText(Lang.Transl("You haven't enough money!"));
            _noCurrencyText.SetActive(false);

            // Starting from 0 and calling ChangeCount with no step clamps the quantity up to 1.
            // For example, a max of 5 gives an initial count of 1 and the price of one unit.
            _countItems = 0;
            _maxCountItems = CurrencyController.MaxCountBuy(_shopItem.Currency);
            ChangeCount();
            UpdateCountInfo();
        }

        /// <summary>
        /// Adds the integer step a button passes (0 for anything else), clamps to the max and then
        /// to the min, and redraws. For example, count 5 with max 5 and step 1 stays at 5.
        /// </summary>
        private void ChangeCount(object obj = null)
        {
            int count = (obj is int) ? (int) obj : 0;
            _countItems += count;
            if (_countItems > _maxCountItems)
            {
                _countItems = _maxCountItems;
            }

            if (_countItems < _minCountItems)
            {
                _countItems = _minCountItems;
            }

            UpdateCountInfo();
        }

        private void UpdateCountInfo()
        {
            // When nothing is affordable, the price is hidden, the warning is shown, zeros are
            // displayed and Ok turns into a Bank button.
            if (_maxCountItems == 0)
            {
                _upButton.SetEnable(false);
                _downButton.SetEnable(false);
                _noCurrencyText.SetActive(true);
                GOManager.SetActive(_priceContainer, false);
                _countText.SetText(TextUtils.CurrencyFormat(0));
                _priceText.SetText(TextUtils.CurrencyFormat(0));
                _okButton.SetLabel(Lang.Transl("Bank"));
                _canBuy = false;
            }
            else
            {
                _okButton.SetLabel(Lang.Transl("Ok"));
                _noCurrencyText.SetActive(false);
                GOManager.SetActive(_priceContainer, true);
                // Up is disabled at the maximum and down at the minimum.
                _upButton.SetEnable((_countItems < _maxCountItems));
                _downButton.SetEnable((_countItems > _minCountItems));
                _countText.SetText(TextUtils.CurrencyFormat(_countItems));
                // The total is the unit price times the quantity, so a price of 50 with a count of
                // 3 shows 150.
                _priceText.SetText(TextUtils.CurrencyFormat(_shopItem.Currency.Price*_countItems));
                _canBuy = true;
            } 
        }

        protected override void UnSetContent()
        {
            base.UnSetContent();

            // The count buttons were registered directly with Buttons in SetContent, so they are
            // removed here.
            Buttons.Remove(_upButton);
            Buttons.Remove(_downButton);
            _upButton = null;
            _downButton = null;
            _okButton = null;

            _priceContainer = null;
            GOManager.DestroyAllGhilds(_pict);
            _pict = null;
            _countText.Destruct();
            _countText = null;
            _priceText.Destruct();
            _priceText = null;
            _noCurrencyText.Destruct();
            _noCurrencyText = null;

            _item = null;
            _shopItem = null;
        }

        private void BuyListener(object obj)
        {
            // The message is hidden first, in both branches.
            HideMessage();
            
            if (_canBuy)
            {
                ShopController.BuyItem(_shopItem, _countItems);
            }
            else
            {
                // Opening the Bank screen is registered as a close action instead of being run
                // here.
                AddOnCloseAction(delegate() { Gui.ShowScreen(Gui.ScreenType.Bank); });
            }
        }
    }
}
