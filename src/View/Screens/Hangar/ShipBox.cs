/*
 * Scroll card for one battle ship, filled by the scroller through UpdateInfo with a title, a
 * description and an instance of the ship's FaceActive prefab placed under Pict. An Overlay on
 * Pict tints the picture white when BattleShipController.IsOpen reports the ship open, and
 * near-black otherwise. Null or wrong-typed data hides the card.
 */
namespace App.View.Screens.Hangar
{
    public class ShipBox : App.Core.ScrollManager.BaseScrollItem
    {
        private App.Controller.Locations.BattleShipData _data;

        private TKText _titleText;
        private TKText _descriptionText;
        private UnityEngine.GameObject _pict;
        private App.Core.Effects.Overlay _overlay;
        private UnityEngine.GameObject _prefab;

        public ShipBox(UnityEngine.GameObject clip) : base(clip)
        {
            _titleText = new TKText(App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "Title"), false);
            _descriptionText = new TKText(App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "Description"), false);

            _pict = App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "Pict");

            _overlay = new App.Core.Effects.Overlay(this._pict);

        }

        public override void UpdateInfo(object data)
        {
            _data = data as App.Controller.Locations.BattleShipData;
            _isInit = _data != null;
            App.Core.GameObjectManager.GOManager.SetActive(this._clip, _isInit);
            if (!this._isInit)
            {
                return;
            }

            _titleText.SetText(this._data.Title, false);
            _descriptionText.SetText(this._data.Description, false);

            // The previous ship instance is removed before the new one is created, so a reused
            // card holds only one ship.
            App.Core.GameObjectManager.GOManager.DestroyAllGhilds(_pict);
            _prefab = App.Core.GameObjectManager.GOManager.Load(_data.FaceActive);

            App.Core.GameObjectManager.GOManager.SetParent(_pict, App.Core.GameObjectManager.GOManager.Instantiate(_prefab), true);




            // Called after the new instance is parented, so the overlay works on Pict's current
            // children.
            this._overlay.UpdateChilds();
            bool isOpen = App.Controller.Locations.BattleShipController.IsOpen(this._data);
            // Color32 channels map to 0 to 1: 255 gives full white with no darkening, while 10
            // gives about 0.04, almost black.
            this._overlay.SetColor(isOpen ? (UnityEngine.Color)new UnityEngine.Color32(255, 255, 255, 255) : new UnityEngine.Color32(10, 10, 10, 255));
        }

        public override void Destruct()
        {
            base.Destruct();

            _data = null;

            App.Core.GameObjectManager.GOManager.DestroyAllGhilds(_pict);
            _pict = null;

            _prefab = null;

            _titleText.Destruct();
            _titleText = null;

            _descriptionText.Destruct();
            _descriptionText = null;

            _overlay.Destruct();
            _overlay = null;
        }
    }
}
