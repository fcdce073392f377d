/*
 * Energy shop screen with five item slots. Each OnShow creates EnergyItem objects for Item0 to
 * Item4, fills them from ShopController.GetEnergyItems with slot numbers counted from 1, and shows
 * a count label that is refreshed on each ServerItems event. Pictures are loaded only in
 * OnCompleteShow. OnHide removes the listener, destructs the slots and cleans the image loader;
 * DestructChilds also asks Unity to unload unused assets.
 */
namespace App.View.Screens.Energy
{
    public class EnergyScreen : ScreenComponent
    {
        private const int COUNT_ITEMS = 5;


        private UnityEngine.GameObject _itemContainer;

        private System.Collections.Generic.List<EnergyItem> _items;
        private TKText _counText;

        public EnergyScreen() : base(string.Empty, 560)
        {

        }

        public override void Init(int zIndex = 0)
        {
            base.Init(0);
        }

        public override void PreInit()
        {
            this.SetBundlPrefab("gui", "Energy");
        }

        protected override void InitChilds()
        {
            UnityEngine.GameObject content = App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "Content");

            _itemContainer = App.Core.GameObjectManager.GOManager.GetChildByName(content, "ItemContainer");

            _counText = new TKText(App.Core.GameObjectManager.GOManager.GetChildByName(content, "CountText"), false);
        }

        protected override void DestructChilds()
        {
            _itemContainer = null;
            _counText.Destruct();
            _counText = null;

            UnityEngine.Resources.UnloadUnusedAssets();
        }

        protected override void OnShow()
        {
            base.OnShow();

            Gui.BackgroundScrn.Show();
            Gui.BackgroundScrn.SetTitle(App.Localization.Lang.Transl("Energy Shop"));
            Gui.BackgroundScrn.SetVisibleBottomPanel(true, true, true);
            Gui.BackgroundScrn.SetVisibleTopPanel(true, true);

            _items = new System.Collections.Generic.List<EnergyItem>();
            for (int i = 0; i < COUNT_ITEMS; ++i)
                _items.Add(new EnergyItem(App.Core.GameObjectManager.GOManager.GetChildByName(_itemContainer, "Item" + i)));

            var itemList = App.Controller.Shop.ShopController.GetEnergyItems();


            // Slots past the end of the list get null and are hidden; with 3 items, slots 4 and 5
            // are hidden. The slot number is i + 1, so picture paths run from energy-1 to
            // energy-5.
            for (int i = 0; i < COUNT_ITEMS; ++i)
                _items[i].UpdateView(i < itemList.Count ? itemList[i] : null, i + 1);

            UpdateCount();

            // The listener is added after the first UpdateCount and removed in OnHide, so the
            // label follows server item updates only while the screen is shown.
            App.Core.EventManager.AppEvents.AddListener(App.Core.EventManager.AppEventType.ServerItems, this.UpdateCount);
        }


        private void UpdateCount()
        {
            this._counText.SetText("x" + TextUtils.CurrencyFormat(App.Controller.Items.ItemController.CountItems(10007)));
        }


        public override void OnCompleteShow()
        {
            // This runs after the show completes, and it needs the slots that OnShow created.
            this._items.ForEach(e =>
            {
                e.LoadContent();
            });
        }

        protected override void OnHide()
        {
            base.OnHide();
            Gui.BackgroundScrn.Hide();

            App.Core.EventManager.AppEvents.RemoveListener(App.Core.EventManager.AppEventType.ServerItems, this.UpdateCount);

            // Each slot is destructed so its tap gesture leaves the global list before the list is
            // dropped.
            _items.ForEach(e =>
            {
                e.Destruct();
            });
            _items.Clear();


            _items = null;

            Core.ImageManager.ImageResourcesLoader.Clean();
        }
    }
}
