using System;
using App.Core.ButtonsManager;
using App.Core.EventManager;
using App.Core.GameObjectManager;
using App.Data;
using App.Localization;
using UnityEngine;

namespace App.View.Screens.Background
{
    /// <summary>
    /// The shared frame behind most screens: a background picture, the top bar (the screen's
    /// title and the player's gold and crystals, with a button to the bank), the bottom panel
    /// (Back and Home buttons) and the panel from which a mission is started. The screen in front
    /// shows and sets it in its OnShow and hides it in its OnHide.
    /// </summary>
    public class BackgroundScreen : ScreenComponent
    {
        private GameObject _bg;
        private GameObject _topPanel;
        private GameObject _currency;
        private GameObject _bottomPanel;
        private TKText _titleText;
        private TKText _goldText;
        private TKText _donateText;
        private SimpleButton _bankButton;
        private SimpleButton _backButton;
        private SimpleButton _homeButton;
        private SelectMissionPanel _selectMissionPanel;
        private Action<object> _backAction;

        public BackgroundScreen() : base(string.Empty)
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("gui", "Background");
        }

        protected override void InitChilds()
        {
            _bg = GOManager.GetChildByName(_clip, "Bg");
            _topPanel = GOManager.GetChildByName(_clip, "TopPanel");
            _titleText = new TKText(GOManager.GetChildByName(_topPanel, "TitleText"));
            _currency = GOManager.GetChildByName(_topPanel, "Currency");
            _goldText = new TKText(GOManager.GetChildByName(_currency, "GoldText"));
            _donateText = new TKText(GOManager.GetChildByName(_currency, "DonateText"));
            _bankButton = Buttons.Add(GOManager.GetChildByName(_currency, "BankButton"), OnBank);

            _bottomPanel = GOManager.GetChildByName(_clip, "BottomPanel");
            _backButton = Buttons.Add(GOManager.GetChildByName(_bottomPanel, "BackButton"), OnBack);
            _backButton.SetLabel(Lang.Transl("Back"));
            _homeButton = Buttons.Add(GOManager.GetChildByName(_bottomPanel, "HomeButton"), OnHome);
            _homeButton.SetLabel(Lang.Transl("Home"));

            _selectMissionPanel = new SelectMissionPanel(GOManager.GetChildByName(_clip, "SelectMissionPanel"));
        }

        /// <summary>
        /// Shows the frame, with or without its background picture (screens with a picture of
        /// their own pass false).
        /// </summary>
        public void Show(bool showBackground = true)
        {
            base.Show();
            GOManager.SetActive(_bg, showBackground);
        }

        protected override void OnShow()
        {
            base.OnShow();
            AppEvents.AddListener(AppEventType.ServerUser, UpdateCurrency);
            UpdateCurrency();
        }

        protected override void OnHide()
        {
            base.OnHide();
            AppEvents.RemoveListener(AppEventType.ServerUser, UpdateCurrency);
            _selectMissionPanel.Hide(false);
            _backAction = null;
        }

        /// <summary>
        /// The back key belongs to the screen in front, not to the frame.
        /// </summary>
        public override void AddEscapeListener()
        {
        }

        public void SetTitle(string title)
        {
            _titleText.SetText(title);
        }

        public void SetVisibleTopPanel(bool visible, bool showCurrency = false)
        {
            GOManager.SetActive(_topPanel, visible);
            GOManager.SetActive(_currency, showCurrency);
        }

        public void SetVisibleBottomPanel(bool visible, bool showBack = true, bool showHome = true)
        {
            GOManager.SetActive(_bottomPanel, visible);
            _backButton.SetVisible(showBack);
            _homeButton.SetVisible(showHome);
        }

        /// <summary>
        /// What Back does while the frame is shown; null goes back to the previous screen.
        /// </summary>
        public void SetBackAction(Action<object> action)
        {
            _backAction = action;
        }

        public SelectMissionPanel GetSelectMissionPanel()
        {
            return _selectMissionPanel;
        }

        private void UpdateCurrency()
        {
            _goldText.SetText(TextUtils.CurrencyFormat(AppData.User.Gold.Value));
            _donateText.SetText(TextUtils.CurrencyFormat(AppData.User.Donate.Value));
        }

        private void OnBack(object data)
        {
            if (_backAction != null)
            {
                _backAction(data);
            }
            else
            {
                Gui.BackScreen();
            }
        }

        private void OnHome(object data)
        {
            Gui.ShowScreen(Gui.ScreenType.Interface);
        }

        private void OnBank(object data)
        {
            Gui.ShowScreen(Gui.ScreenType.Bank);
        }
    }
}
