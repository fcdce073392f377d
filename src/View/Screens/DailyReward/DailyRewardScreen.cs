/*
 * Daily-reward screen with ten fixed tile slots and a claim button. InitChilds collects the Item0
 * to Item9 clips. Each OnShow builds DailyItem tiles from the controller's reward list, padding
 * missing entries with empty tiles, and enables the claim button only while today's reward exists
 * and is unclaimed. Claiming disables the button, tells the controller, then lets each tile react.
 * OnHide removes the button and destructs all tiles, so tiles exist only between a show and the
 * next hide.
 */
namespace App.View.Screens.DailyReward
{
    public class DailyRewardScreen : ScreenComponent
    {
        /// <summary>
        /// Slots beyond the reward list stay hidden, and rewards beyond the tenth are not shown.
        /// </summary>
        private const int _maxCountItems = 10;

        private UnityEngine.GameObject _content;

        private UnityEngine.GameObject _claimButtonObject;
        private System.Collections.Generic.List<UnityEngine.GameObject> _itemList;

        private System.Collections.Generic.List<DailyItem> _dailyList;
        private App.Core.ButtonsManager.SimpleButton _claimButton;

        public DailyRewardScreen() : base(string.Empty, 580)
        {

        }

        public override void PreInit()
        {
            this.SetBundlPrefab("gui", "DailyReward");
        }

        public override void Init(int zIndex = 0)
        {
            base.Init(0);
        }

        protected override void InitChilds()
        {
            _content = App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "Content");

            _claimButtonObject = App.Core.GameObjectManager.GOManager.GetChildByName(_content, "ClaimButton");

            _itemList = new System.Collections.Generic.List<UnityEngine.GameObject>();

            UnityEngine.GameObject items = App.Core.GameObjectManager.GOManager.GetChildByName(_content, "Items");
            for (var i = 0; i < _maxCountItems; i++)
            {
                _itemList.Add(App.Core.GameObjectManager.GOManager.GetChildByName(items, "Item" + i));
            }
        }

        protected override void DestructChilds()
        {
            _content = null;
            _claimButtonObject = null;
            _itemList.Clear();
            _itemList = null;
        }

        protected override void OnShow()
        {
            base.OnShow();

            Gui.BackgroundScrn.Show();
            Gui.BackgroundScrn.SetTitle(App.Localization.Lang.Transl("Daily reward"));
            Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, false);
            Gui.BackgroundScrn.SetVisibleTopPanel(true, true);

            var todayList = App.Controller.DailyReward.DailyRewardController.GetRewardList();

            _dailyList = new System.Collections.Generic.List<DailyItem>();
            for (var i = 0; i < _maxCountItems; i++)
            {
                // Example: with 7 rewards, slots 0 to 6 get data and slots 7 to 9 get null, which
                // DailyItem turns into a hidden tile.
                if (i < todayList.Count)
                {
                    _dailyList.Add(new DailyItem(_itemList[i], todayList[i]));
                }
                else
                {
                    _dailyList.Add(new DailyItem(_itemList[i], null));
                }

            }

            _claimButton = App.Core.ButtonsManager.Buttons.Add(_claimButtonObject, ClaimListener);
            _claimButton.SetLabel(App.Localization.Lang.Transl("Claim reward"));
            _claimButton.SetEnable(!App.Controller.DailyReward.DailyRewardController.UserClaimedReward() && App.Controller.DailyReward.DailyRewardController.GetCurrentReward() != null);
        }

        private void ClaimListener(object obj)
        {
            // Disabling the button first keeps a repeated tap from calling ClaimDailyReward again.
            this._claimButton.SetEnable(false);

            App.Controller.DailyReward.DailyRewardController.ClaimDailyReward();

            // Tiles are told after the controller call, because DailyItem.ClaimReward checks
            // UserClaimedReward to decide whether to play its effect.
            this._dailyList.ForEach(e =>
            {
                e.ClaimReward();
            });
        }

        protected override void OnHide()
        {
            base.OnHide();
            Gui.BackgroundScrn.Hide();

            App.Core.ButtonsManager.Buttons.Remove(_claimButton);
            _claimButton = null;


            // Every tile is destructed so its gesture leaves the global list before the list
            // reference is dropped.
            foreach (DailyItem item in _dailyList)
            {
                item.Destruct();
            }

            _dailyList = null;
        }
    }
}
