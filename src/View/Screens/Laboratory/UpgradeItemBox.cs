/*
 * Renders one row of the laboratory upgrade list, either a required item or a staff slot, inside a
 * scroll list whose rows are reused for different entries. UpdateInfo takes the row's data object
 * and hides the row when it is neither an ItemData nor a StaffData. Otherwise it removes
 * previously loaded pictures before drawing the new content, so a reused row never keeps an old
 * face or photo. Taps toggle a highlight overlay. A click shows an item hint, or opens the
 * add-staff message for whatever laboratory was last passed to SetLaboratoryData.
 */
using UnityEngine;
using App.Core.ScrollManager;
using App.Controller.Items;
using App.Controller.Staff;
using App.Core.ImageManager;
using App.Controller.Laboratory;
using App.Core.GameObjectManager;
using App.Core.HintManager;
using App.Localization;

namespace App.View.Screens.Laboratory
{
    public class UpgradeItemBox : BaseScrollItem
    {
        /// <summary>
        /// Both fields are set from the same data object by a type test, and the one that is
        /// non-null picks the item or the staff layout.
        /// </summary>
        private ItemData _itemData;
        private StaffData _staffData;

        private TKText _titleText;
        private TKText _infoText;
        private TKText _hireText;

        private GameObject _pict;
        private GameObject _userPict;
        private GameObject _over;
        private GameObject _plusImg;
        private GameObject _itemBorder;

        /// <summary>
        /// Read only by OnClick for staff rows, and null until SetLaboratoryData is called.
        /// </summary>
        private LaboratoryData _laboratoryData;


        public UpgradeItemBox(GameObject clip) : base(clip)
        {
            _titleText = new TKText(GOManager.GetChildByName(_clip, "TitleText"));
            _infoText = new TKText(GOManager.GetChildByName(_clip, "InfoText"));

            _hireText = new TKText(GOManager.GetChildByName(_clip, "HireText"));
            _hireText.SetText(Lang.Transl("Hire"));

            _pict = GOManager.GetChildByName(_clip, "Pict");
            _userPict = GOManager.GetChildByName(_clip, "UserPict");
            _over = GOManager.GetChildByName(_clip, "Over");
            _plusImg = GOManager.GetChildByName(_clip, "PlusImg");
            _itemBorder = GOManager.GetChildByName(_clip, "ItemBorder");

            // The highlight overlay starts hidden and is shown only between StartTap and EndTap.
            GOManager.SetActive(_over, false);
        }

        public override void UpdateInfo(object data)
        {
            _itemData = data as ItemData;
            _staffData = data as StaffData;

            // Any other data type, including null, marks the row as empty and hides it.
            _isInit = _itemData != null || _staffData != null;

            GOManager.SetActive(_clip, _isInit);

            if (!_isInit)
                return;

            // Rows are reused, so pictures from the previous entry are removed before the new ones
            // are attached.
            GOManager.DestroyAllGhilds(_pict);
            GOManager.DestroyAllGhilds(_userPict);
            GOManager.SetActive(_over, false);

            if (_itemData != null)
            {
                _titleText.SetText(_itemData.Title);
                _titleText.SetActive(true);
                _hireText.SetActive(false);

                GOManager.SetActive(_plusImg, false);

                GOManager.SetParent(_pict, ItemController.GetFace(_itemData, 0.5f));

                // The owned count against the required count picks the colour: with 3 owned and 5
                // required the text reads 3/5 in NO_LEVEL, and 5 or more owned gives YES_LEVEL.
                int has = ItemController.CountItems(_itemData.Tid);
                Color color = (has >= _itemData.Count.Value) ? Css.YES_LEVEL : Css.NO_LEVEL;
                _infoText.SetColor(color);
                
                _infoText.SetText(TextUtils.CurrencyFormat(has) + "/" + TextUtils.CurrencyFormat(_itemData.Count.Value));
                _infoText.SetActive(true);
            }
            else
                if (_staffData != null)
            {
                _infoText.SetActive(false);

                // An empty staff slot shows the Hire label and plus image instead of a name and
                // photo.
                if (_staffData.IsNull())
                {
                    _hireText.SetActive(true);
                    _titleText.SetActive(false);
                    GOManager.SetActive(_plusImg, true);
                }
                else
                {
                    _hireText.SetActive(false);
                    _titleText.SetActive(true);
                    _titleText.SetText(_staffData.Name);
                    // The photo is loaded into _userPict, which was cleared above, so photos from
                    // earlier entries do not stack up.
                    WebImageLoader.Load(_userPict, _staffData.Photo, WebImageLoader.AnchorType.TopLeft);
                    GOManager.SetActive(_plusImg, false);
                }
            }
        }

        /// <summary>
        /// The overlay is hidden first because the click ends the tap, and the item and staff
        /// checks run independently.
        /// </summary>
        protected override void OnClick()
        {
            GOManager.SetActive(_over, false);

            if (_itemData != null)
                Hint.Show(_itemBorder, _itemData.GetHintInfo(false));

            if (_staffData != null)
                App.View.Messages.ShowMessage.AddStaff(_laboratoryData);
        }

        protected override void StartTap()
        {
            GOManager.SetActive(_over, true);
        }

        protected override void EndTap()
        {
            GOManager.SetActive(_over, false);
        }

        /// <summary>
        /// Releases the text helpers and removes loaded pictures, then drops every reference, so
        /// the row cannot be updated again afterwards.
        /// </summary>
        public override void Destruct()
        {
            base.Destruct();

            _itemData = null;
            _staffData = null;

            _titleText.Destruct();
            _titleText = null;

            _infoText.Destruct();
            _infoText = null;

            _hireText.Destruct();
            _hireText = null;

            GOManager.DestroyAllGhilds(_pict);
            _pict = null;

            GOManager.DestroyAllGhilds(_userPict);
            _userPict = null;

            _over = null;
            _plusImg = null;
            _itemBorder = null;
            _laboratoryData = null;

        }

        /// <summary>
        /// Called by the panel after each data update, so that a click on a staff row knows which
        /// laboratory it belongs to.
        /// </summary>
        public void SetLaboratoryData(LaboratoryData laboratory) 
        {
            _laboratoryData = laboratory;
        }
    }
}
