/*
 * Scroll-list row for one boss-combat participant: name, damage formatted as currency, and a
 * web-loaded photo placed under the Pict child of UserPict. The scroller feeds it data through
 * UpdateInfo, and a null or wrong-typed object hides the row.
 */
using UnityEngine;

namespace App.View.Screens.Combat.Chat
{
    public class DamageBox : App.Core.ScrollManager.BaseScrollItem
    {
        private App.Controller.Combat.BossCombatUserData _data;
        private GameObject _pict;
        private TKText _nameText;
        private TKText _damageText;

        public DamageBox(GameObject clip) : base(clip)
        {
            var user = App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "UserPict");
            _pict = App.Core.GameObjectManager.GOManager.GetChildByName(user, "Pict");
            _nameText = new TKText(App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "NameText"), false);
            _damageText = new TKText(App.Core.GameObjectManager.GOManager.GetChildByName(this._clip, "DamageText"), false);

        }

        public override void UpdateInfo(object data)
        {
            _data = data as App.Controller.Combat.BossCombatUserData;
            // _isInit records whether the row holds data; a row without data is deactivated and
            // skips everything below.
            _isInit = _data != null;
            App.Core.GameObjectManager.GOManager.SetActive(this._clip, _isInit);
            if (!this._isInit)
            {
                return;
            }

            // Earlier photos are removed before loading, so a row reused for another user does not
            // stack a new picture over the old one.
            App.Core.GameObjectManager.GOManager.DestroyAllGhilds(_pict);

            _nameText.SetText(this._data.Name, false);
            _damageText.SetText(TextUtils.CurrencyFormat(this._data.Damage), false);


            App.Core.ImageManager.WebImageLoader.Load(_pict, _data.Photo, App.Core.ImageManager.WebImageLoader.AnchorType.TopLeft);
        }

        public override void Destruct()
        {
            base.Destruct();

            this._data = null;

            App.Core.GameObjectManager.GOManager.DestroyAllGhilds(_pict);
            _pict = null;

        }


    }
}
