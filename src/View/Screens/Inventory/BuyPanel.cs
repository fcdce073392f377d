/*
 * Purchase panel for a character with two sides: one priced in Gold and one in Donate currency.
 * Each side shows the current amount, the cost and the remaining balance. OnInit binds the value
 * labels and writes the fixed translated captions once. Show(character) registers both buy buttons
 * before showing the panel and filling in values, and OnHide removes them. UpdateView reads the
 * user's amounts from AppData and the prices from the character, and enables each buy button only
 * when its balance stays above zero.
 */
using App.Controller.Characters;
using App.Core.ButtonsManager;
using System;
using App.Core.GameObjectManager;
using System.Collections.Generic;
using UnityEngine;
using App.Data;
using App.Controller.Workshop;
using App.Core.HintManager;
using App.Localization;

namespace App.View.Screens.Inventory
{
    public class BuyPanel : ScreenPanel
    {
        private CharacterData _character;

        private GameObject _leftPanel;
        private GameObject _rightPanel;

        private GameObject _goldButton;
        private GameObject _donateButton;
        private TKText _currentGold;
        private TKText _costGold;
        private TKText _balanceGold;

        private TKText _currentDonate;
        private TKText _costDonate;
        private TKText _balanceDonate;

        private SimpleButton _goldBtn;
        private SimpleButton _donateBtn;

        public BuyPanel() : base() { }

        public void Show(CharacterData character)
        {
            // Buttons are registered here rather than in OnInit, so they exist only between
            // Show(character) and OnHide; UpdateView uses them and therefore needs this call
            // first.
            _goldBtn = Buttons.Add(_goldButton, BuyListener, 1);
            _donateBtn = Buttons.Add(_donateButton, BuyListener, 2);

            Show();
            UpdateView(character);
        }

        public void UpdateView(CharacterData character)
        {
            if (!CanUpdateView()) return;
            _character = character;

            // The balance is the current amount minus the price: 500 gold against a price of 300
            // gives 200, shown with the positive colour prefix and with the button enabled.
            Int32 total = AppData.User.Gold.Value - _character.GoldCurrency.Price;
            _currentGold.SetText(TextUtils.CurrencyFormat(AppData.User.Gold.Value));
            _costGold.SetText("-" + TextUtils.CurrencyFormat(_character.GoldCurrency.Price));
            // The sign test is strict, so a balance of exactly zero gets the non-positive prefix
            // and disables the button, the same as a negative balance.
            _balanceGold.SetText((total > 0 ? "^C00FF00FF" : "^CFF0000FF") + TextUtils.CurrencyFormat(total));
            _goldBtn.SetEnable(total > 0);

            // Same calculation for the Donate currency, reusing total.
            total = AppData.User.Donate.Value - _character.DonateCurrency.Price;
            _currentDonate.SetText(TextUtils.CurrencyFormat(AppData.User.Donate.Value));
            _costDonate.SetText("-" + TextUtils.CurrencyFormat(_character.DonateCurrency.Price));
            _balanceDonate.SetText((total > 0 ? "^C00FF00FF" : "^CFF0000FF") + TextUtils.CurrencyFormat(total));
            _donateBtn.SetEnable(total > 0);
        }

        protected override void OnHide()
        {
            _character = null;
            base.OnHide();
            // Removing by container unregisters the handlers added in Show(character); the button
            // references are then dropped.
            Buttons.Remove(_goldButton);
            Buttons.Remove(_donateButton);
            _goldBtn = null;
            _donateBtn = null;
        }

        protected override void OnInit()
        {
            _leftPanel = GOManager.GetChildByName(_clip, "LeftPanel");
            _rightPanel = GOManager.GetChildByName(_clip, "RightPanel");

            // Each caption wrapper is needed only to set its text once, so it is destructed right
            // after.
            TKText txt = new TKText(GOManager.GetChildByName(_leftPanel, "Title"));
            txt.SetText(Lang.Transl("Purchase with credits"));
            txt.Destruct();
            txt = new TKText(GOManager.GetChildByName(_leftPanel, "CurrentText"));
            txt.SetText(Lang.Transl("Current:"));
            txt.Destruct();
            txt = new TKText(GOManager.GetChildByName(_leftPanel, "CostText"));
            txt.SetText(Lang.Transl("Cost:"));
            txt.Destruct();
            txt = new TKText(GOManager.GetChildByName(_leftPanel, "BalanceText"));
            txt.SetText(Lang.Transl("Balance:"));
            txt.Destruct();

            // The value labels are kept as fields because UpdateView rewrites them on every call.
            _currentGold = new TKText(GOManager.GetChildByName(_leftPanel, "CurrentValueText"));
            _costGold = new TKText(GOManager.GetChildByName(_leftPanel, "CostValueText"));
            _balanceGold = new TKText(GOManager.GetChildByName(_leftPanel, "BalanceValueText"));

            _goldButton = GOManager.GetChildByName(_leftPanel, "BuyButton");
            txt = new TKText(GOManager.GetChildByName(_goldButton, "Label"));
            txt.SetText(Lang.Transl("Buy"));
            txt.Destruct();

            txt = new TKText(GOManager.GetChildByName(_rightPanel, "Title"));
            txt.SetText(Lang.Transl("Purchase with crystals"));
            txt.Destruct();
            txt = new TKText(GOManager.GetChildByName(_rightPanel, "CurrentText"));
            txt.SetText(Lang.Transl("Current:"));
            txt.Destruct();
            txt = new TKText(GOManager.GetChildByName(_rightPanel, "CostText"));
            txt.SetText(Lang.Transl("Cost:"));
            txt.Destruct();
            txt = new TKText(GOManager.GetChildByName(_rightPanel, "BalanceText"));
            txt.SetText(Lang.Transl("Balance:"));
            txt.Destruct();

            _currentDonate = new TKText(GOManager.GetChildByName(_rightPanel, "CurrentValueText"));
            _costDonate = new TKText(GOManager.GetChildByName(_rightPanel, "CostValueText"));
            _balanceDonate = new TKText(GOManager.GetChildByName(_rightPanel, "BalanceValueText"));

            _donateButton = GOManager.GetChildByName(_rightPanel, "BuyButton");
            txt = new TKText(GOManager.GetChildByName(_donateButton, "Label"));
            txt.SetText(Lang.Transl("Buy"));
            txt.Destruct();
        }

        /// <summary>
        /// Releases the value label wrappers; the buttons were already removed in OnHide, so only
        /// their references are cleared here.
        /// </summary>
        protected override void OnDestruct()
        {
            _leftPanel = null;
            _rightPanel = null;
            _currentGold.Destruct();
            _currentGold = null;
            _costGold.Destruct();
            _costGold = null;
            _balanceGold.Destruct();
            _balanceGold = null;
            _currentDonate.Destruct();
            _currentDonate = null;
            _costDonate.Destruct();
            _costDonate = null;
            _balanceDonate.Destruct();
            _balanceDonate = null;
            _goldBtn = null;
            _donateBtn = null;
        }

        private void BuyListener(object obj)
        {
        }
    }
}
