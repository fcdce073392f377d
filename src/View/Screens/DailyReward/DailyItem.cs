/*
 * One day tile on the daily-reward screen, bound either to a DailyRewardData or to null for an
 * unused slot. The constructor finds the tile's child objects, registers a tap gesture that shows
 * a hint for the reward's first item, and draws the tile once. What the tile shows depends on the
 * controller's current day: earlier days, and the current day once claimed, show the check box,
 * and the current day gets the selected background and a "Today" title. ClaimReward is called on
 * every tile after a claim, but only the current day's tile plays its effect; when that effect
 * stops, the GUI goes back a screen.
 */
using App.Controller.DailyReward;
using UnityEngine;

namespace App.View.Screens.DailyReward
{
    public class DailyItem
    {
        private GameObject _container;
        private DailyRewardData _data;
        private TKText _titleText;
        private TKText _infoText;
        private GameObject _pict;
        private GameObject _checkBox;
        private GameObject _border;
        private GameObject _bgNormal;
        private GameObject _bgSelect;
        private Zennerel_emitter _effectEmmiter;
        private App.Core.InputManager.TapGesture _tapGesture;

        public DailyItem(GameObject container, DailyRewardData data)
        {
            _container = container;
            _data = data;
            _pict = App.Core.GameObjectManager.GOManager.GetChildByName(this._container, "Pict");
            _checkBox = App.Core.GameObjectManager.GOManager.GetChildByName(this._container, "CheckBox");
            _border = App.Core.GameObjectManager.GOManager.GetChildByName(this._container, "Border");
            _bgNormal = App.Core.GameObjectManager.GOManager.GetChildByName(this._container, "BgNormal");
            _bgSelect = App.Core.GameObjectManager.GOManager.GetChildByName(this._container, "BgSelect");
            _effectEmmiter = App.Core.GameObjectManager.GOManager.GetChildByName(_container, "Efffect").GetComponent<Zennerel_emitter>();

            _titleText = new TKText(App.Core.GameObjectManager.GOManager.GetChildByName(_container, "TitleText"), false);
            _infoText = new TKText(App.Core.GameObjectManager.GOManager.GetChildByName(_container, "InfoText"), false);

            _tapGesture = new App.Core.InputManager.TapGesture();
            _tapGesture.Target = this._container;
            _tapGesture.OnFinish = this.ShowInfoListener;

            // The gesture joins the global gesture list here and leaves it only in Destruct, so
            // every tile must be destructed to stop receiving taps.
            App.Core.InputManager.Gestures.Add(_tapGesture);

            UpdateInfo();
        }

        private void ShowInfoListener(App.Core.InputManager.GestureEvent obj)
        {
            // Empty slots, and rewards without an item, show no hint.
            if (_data == null)
            {
                return;
            }

            App.Controller.Items.ItemData item = this._data.Reward.GetFirstItem();
            if (item == null)
            {
                return;
            }

            // The hint is anchored to the Border object rather than to the whole container.
            App.Core.HintManager.Hint.Show(_border, item.GetHintInfo(false));
        }

        private void UpdateInfo()
        {
            if (this._data == null)
            {
                App.Core.GameObjectManager.GOManager.SetActive(this._container, false);
                return;
            }

            App.Core.GameObjectManager.GOManager.SetActive(this._container, true);

            // Any sprite already under Pict is cleared before the item sprite is attached.
            App.Core.GameObjectManager.GOManager.DestroyAllGhilds(_pict);

            App.Controller.Items.ItemData item = this._data.Reward.GetFirstItem();


            // The check box is on for days before the current day, and for the current day once it
            // is claimed. Example with current day 3: tiles 1 and 2 are checked, tile 3 only after
            // claiming, tile 4 not at all.
            App.Core.GameObjectManager.GOManager.SetActive(_checkBox, App.Controller.DailyReward.DailyRewardController.GetCurrentDay() > _data.Number || (App.Controller.DailyReward.DailyRewardController.GetCurrentDay() == _data.Number && App.Controller.DailyReward.DailyRewardController.UserClaimedReward()));

            // A tile is selected when its Number equals the current day; it then shows BgSelect
            // and the title "Today" instead of "Day N".
            bool isSelected = App.Controller.DailyReward.DailyRewardController.GetCurrentDay() == _data.Number;
            App.Core.GameObjectManager.GOManager.SetActive(_bgNormal, !isSelected);
            App.Core.GameObjectManager.GOManager.SetActive(_bgSelect, isSelected);

            if (isSelected)
            {
                _titleText.SetText(App.Localization.Lang.Transl("Today"), false);
            }
            else
            {
                _titleText.SetText(App.Localization.Lang.Transl("Day {0}", this._data.Number.ToString()), false);
            }

            if (item != null)
            {
                _infoText.SetText(TextUtils.CurrencyFormat(item.Count.Value), false);

                // The item sprite is built by ItemFace with 0.7 passed in, and attached under
                // Pict.
                App.Core.GameObjectManager.GOManager.SetParent(_pict, App.Controller.Items.ItemFace.GetSprite(item, 0.7f), true);
            }
            else
            {
                _infoText.SetText(string.Empty, false);
            }
        }

        public void ClaimReward()
        {
            if (this._data == null)
            {
                return;
            }

            // The effect plays only on the current day's tile, and only if the controller already
            // reports the reward as claimed. This relies on ClaimDailyReward having updated that
            // state before the tiles are called.
            var isSelected = App.Controller.DailyReward.DailyRewardController.GetCurrentDay() == _data.Number && App.Controller.DailyReward.DailyRewardController.UserClaimedReward();

            if (isSelected)
            {
                this._effectEmmiter.PlayEmitter();
                // When the emitter reports that all of its actions have stopped,
                // OnStopEmiterAction takes the GUI back a screen.
                this._effectEmmiter.OnStopAllAction = this.OnStopEmiterAction;

                App.Core.GameObjectManager.GOManager.SetActive(_checkBox, true);
            }
        }

        private void OnStopEmiterAction()
        {
            Gui.BackScreen(true);
        }

        public void Destruct()
        {
            _container = null;
            _data = null;

            // The gesture is removed from the global list before it is destroyed, so no tap
            // reaches a torn-down tile.
            App.Core.InputManager.Gestures.Remove(this._tapGesture);
            _tapGesture.Destruct();
            _tapGesture = null;

            _effectEmmiter.OnStopAction = null;
            _effectEmmiter = null;
            App.Core.GameObjectManager.GOManager.DestroyAllGhilds(_pict);
            _pict = null;

            _checkBox = null;
            _border = null;
            _bgNormal = null;
            _bgSelect = null;
        }
    }
}
