/*
 * Hangar ship screen that switches between a progress panel and an upgrade panel under the shared
 * background screen. The panels are bound to their child objects once in InitChilds. The two type
 * buttons are rebuilt on every OnShow and destroyed on OnHide, so SetType and UpdateTypeButtons
 * work only while the screen is shown. SetType stores the chosen type, refreshes the buttons and
 * then calls UpdateInfo, which shows the panel matching that type and hides the other.
 */
using App.Core.GameObjectManager;
using App.Localization;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Screens.Hangar
{
    public class ShipScreen : ScreenComponent
    {
        private GameObject _content;
        private ProgressPanel _progressPanel = new ProgressPanel();
        private UpgradePanel _upgradePanel = new UpgradePanel();
        private GameObject _typesPanel;
        private ShipScreenType _currentType;
        private List<ScreenTypeButton> _typesButton;

        public ShipScreen() : base("Gui/Screens/Ship", 580) { }

        /// <summary>
        /// The zIndex argument is ignored; the base is always initialised with 0.
        /// </summary>
        public override void Init(Int32 zIndex = 0)
        {
            base.Init(0);
        }

        protected override void InitChilds()
        {
            _content = GOManager.GetChildByName(_clip, "Content");
            _typesPanel = GOManager.GetChildByName(_clip, "TypesPanel");
            _progressPanel.Init(GOManager.GetChildByName(_content, "ProgressPanel"));
            _upgradePanel.Init(GOManager.GetChildByName(_content, "UpgradePanel"));
        }

        protected override void DestructChilds()
        {
            _content = null;
            _typesPanel = null;
            _progressPanel.Destruct();
            _upgradePanel.Destruct();
        }

        protected override void OnShow()
        {
            base.OnShow();

            Gui.BackgroundScrn.Show();
            Gui.BackgroundScrn.SetTitle(Lang.Transl("Ship"));
            Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, true);
            Gui.BackgroundScrn.SetVisibleTopPanel(true, true);

            _typesButton = new List<ScreenTypeButton>();
            // Each button calls SetType with its own type as data, so a tap selects that panel.
            _typesButton.Add(new ScreenTypeButton(GOManager.GetChildByName(_typesPanel, "ProgressButton"), ShipScreenType.Progress, SetType, Lang.Transl("Dock")));
            _typesButton.Add(new ScreenTypeButton(GOManager.GetChildByName(_typesPanel, "UpgradeButton"), ShipScreenType.Upgrade, SetType, Lang.Transl("Upgrade")));

            UpdateTypeButtons();

            // Every showing starts on the upgrade panel, whatever type was chosen last time.
            SetType(ShipScreenType.Upgrade);
        }

        /// <summary>
        /// Data that is not a ShipScreenType leaves the current type unchanged, but the buttons and
        /// panels are still refreshed.
        /// </summary>
        public void SetType(object data)
        {
            _currentType = data is ShipScreenType ? (ShipScreenType) data : _currentType;
            UpdateTypeButtons();
            UpdateInfo();
        }

        private void UpdateTypeButtons()
        {
            foreach (ScreenTypeButton button in _typesButton)
            {
                // Buttons whose data is not a ShipScreenType count as None, so they stay active
                // unless the current type is None.
                var data = button.GetData() is ShipScreenType ? (ShipScreenType)button.GetData() : ShipScreenType.None;
                // The button of the current type is deactivated and every other one is activated;
                // with Upgrade current, UpgradeButton is off and ProgressButton is on.
                button.SetActive(!(data == _currentType));
            }
        }

        protected override void OnHide()
        {
            base.OnHide();

            Gui.BackgroundScrn.Hide();

            _typesButton.ForEach(e =>
            {
                e.Destruct();
            });
            _typesButton.Clear();
            _typesButton = null;
            _progressPanel.Hide();
            _upgradePanel.Hide();

            // Runs after the buttons and panels are released, so Unity can unload assets they no
            // longer reference.
            Resources.UnloadUnusedAssets();
        }

        protected override void UpdateInfo()
        {
            if (_currentType == ShipScreenType.Progress)
            {
                _progressPanel.Show();
            }
            else
            {
                _progressPanel.Hide();
            }
            if (_currentType == ShipScreenType.Upgrade)
            {
                _upgradePanel.Show();
            }
            else
            {
                _upgradePanel.Hide();
            }
        }

        public enum ShipScreenType
        {
            Upgrade,
            Progress,
            None
        }
    }
}
