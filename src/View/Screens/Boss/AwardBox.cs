/*
 * Renders one row of the boss result list: a player's name, damage dealt, photo and up to four
 * award items. As a BaseScrollItem it receives untyped data, and anything that is not a
 * BossCombatUserData, null included, hides the row. The four AwardItem slots are created once in
 * the constructor and refilled on every UpdateInfo. Destruct releases them along with the text
 * views and the photo.
 */
using App.Controller.Characters;
using App.Controller.Combat;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Localization;
using App.Core.ScrollManager;
using App.Core;
using System.Collections.Generic;
using UnityEngine;
using App.Controller.Items;

namespace App.View.Screens.Boss {
    public class AwardBox : Core.ScrollManager.BaseScrollItem {


        private BossCombatUserData _data;
        private TKText _nameText;
        private TKText _damageText;
        private GameObject _awardBox;
        private GameObject _awardItemBox;
        private List<AwardItem> _awardItems;
        private GameObject _pict;
        /// <summary>
        /// Number of award slots read from the Items box, so the prefab must hold Item0 to Item3.
        /// </summary>
        private int _countItems = 4;

        #region Construct
        public AwardBox(GameObject clip) : base(clip) {

            _nameText = new TKText(GOManager.GetChildByName(_clip, "NameText"));
            _damageText = new TKText(GOManager.GetChildByName(_clip, "DamageText"));
            _awardBox = GOManager.GetChildByName(_clip, "AwardBox");
            _awardItemBox = GOManager.GetChildByName(_awardBox, "Items");
            _awardItems = new List<AwardItem>();
            for(int i = 0; i < _countItems; i++) {
                _awardItems.Add(new AwardItem(GOManager.GetChildByName(_awardItemBox, "Item" + i)));
            }
            GameObject userPict = GOManager.GetChildByName(_clip, "UserPict");
            _pict = GOManager.GetChildByName(userPict, "Pict");
        }
        #endregion


        #region Update info
        public override void UpdateInfo(object data) {
            _data = data as BossCombatUserData;
            // _isInit records whether the row currently shows a user.
            _isInit = (_data != null);
            GOManager.SetActive(_clip, _isInit);

            if(!_isInit) return;

            _nameText.SetText(_data.Name);
            _damageText.SetText(TextUtils.CurrencyFormat(_data.Damage));


            List<ItemData> itemDatas = _data.Award.Items;

            // Slots past the award count get null, which hides them, e.g. two awards fill slots 0
            // and 1 and hide 2 and 3; awards past the fourth are not shown.
            for (int i = 0; i < _countItems; i++) {
                if(itemDatas.Count > i)
                {
                    _awardItems[i].UpdateInfo(itemDatas[i]);
                }
                else
                {
                    _awardItems[i].UpdateInfo(null);
                }

            }

            // Earlier photo children are removed before loading, so refilling the row leaves one
            // picture.
            GOManager.DestroyAllGhilds(_pict);
            WebImageLoader.Load(_pict, _data.Photo, WebImageLoader.AnchorType.TopLeft);
        }
        #endregion

        public override void Destruct() {
            base.Destruct();
            _data = null;
            _nameText.Destruct();
            _nameText = null;
            _damageText.Destruct();
            _damageText = null;
            _awardBox = null;
            _awardItemBox = null;
            GOManager.DestroyAllGhilds(_pict);
            _pict = null;
            _awardItems.ForEach(e=> { e.Destruct(); });
            _awardItems.Clear();
            _awardItems = null;
        }
    }
}
