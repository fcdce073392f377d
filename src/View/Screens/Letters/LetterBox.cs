/*
 * Draws one incoming letter in the messages scroll list, with sender name, photo, info text, an
 * item picture and Accept and Cancel buttons. UpdateInfo fills the row from a LetterData. Both
 * buttons pass the letter to LettersController and then mark it as handled through its ReceiveTmpl
 * flag. UpdateCheckStatus reads that flag to swap the buttons for a check mark, so a row showing a
 * letter that was already handled keeps the check mark.
 */
using App.Controller.Letters;
using App.Core.ButtonsManager;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using App.Core.ScrollManager;
using App.Localization;
using UnityEngine;

namespace App.View.Screens.Letters
{
    public class LetterBox : BaseScrollItem
    {
        private LetterData _data;

        private TKText _nameText;
        private TKText _infoText;
        private SimpleButton _okButton;
        private SimpleButton _cancelButton;
        private GameObject _userPict;
        private GameObject _itemPict;
        private GameObject _checkBox;
        
        #region Construct/Destruct

        public LetterBox(GameObject clip) : base(clip)
        {
            _checkBox = GOManager.GetChildByName(_clip, "CheckBox");

            GameObject userNode = GOManager.GetChildByName(_clip, "UserBox");
            _nameText = new TKText(GOManager.GetChildByName(userNode, "NameText"));
            _userPict = GOManager.GetChildByName(userNode, "Pict");

            GameObject itemNode = GOManager.GetChildByName(_clip, "ItemBox");
            _itemPict = GOManager.GetChildByName(itemNode, "Pict");
            _infoText = new TKText(GOManager.GetChildByName(_clip, "InfoText"));

            // The buttons are registered once per row in the constructor and removed in Destruct.
            _okButton = Buttons.Add(GOManager.GetChildByName(_clip, "OkButton"), OkListener);
            _okButton.SetLabel(Lang.Transl("Accept"));
            _cancelButton = Buttons.Add(GOManager.GetChildByName(_clip, "CancelButton"), CancelListener);
            _cancelButton.SetLabel(Lang.Transl("Cancel"));
        }

        #endregion Construct/Destruct

        #region Listeners

        private void OkListener(object obj = null)
        {
            LettersController.AcceptLetter(_data);
            // The handled state is stored on the letter object, not on the row, so it follows the
            // letter when rows are reused while scrolling.
            _data.ReceiveTmpl = true;
            UpdateCheckStatus();
        }

        private void CancelListener(object obj = null)
        {
            LettersController.CancelLetter(_data);
            _data.ReceiveTmpl = true;
            UpdateCheckStatus();
        }

        #endregion Listeners

        #region Internal

        public override void UpdateInfo(object data)
        {
            base.UpdateInfo(data);

            _data = data as LetterData;
            // Null or non-letter data hides the row, which is how pooled rows past the end of the
            // list show as empty.
            _isInit = (_data != null);

            GOManager.SetActive(_clip, _isInit);

            if (!_isInit)
                return;
            
            _nameText.SetText(_data.Name);

            // Clearing before loading stops a reused row from showing the previous sender's photo.
            GOManager.DestroyAllGhilds(_userPict);
            WebImageLoader.Load(_userPict, _data.Photo, WebImageLoader.AnchorType.TopLeft);
            _infoText.SetText(_data.Info);

            GOManager.DestroyAllGhilds(_itemPict);
            // The item face is built from the letter's Face value at scale 0.5 and attached under
            // _itemPict, which is cleared just above.
            GOManager.SetParent(_itemPict, Controller.Items.ItemController.GetUnivercalFace(_data.Face, 0.5f));

            UpdateCheckStatus();
        }

        private void UpdateCheckStatus()
        {
            // Rows without a letter have nothing to show, so their buttons and check box are left
            // as they are.
            if (_data == null)
                return;

            // A handled letter hides both buttons and shows the check box, and an unhandled letter
            // shows the reverse.
            _okButton.SetVisible(!_data.ReceiveTmpl);
            _cancelButton.SetVisible(!_data.ReceiveTmpl);
            GOManager.SetActive(_checkBox, _data.ReceiveTmpl);
        }

        public override void Destruct()
        {
            base.Destruct();
            _data = null;

            _nameText.Destruct();
            _nameText = null;

            _infoText.Destruct();
            _infoText = null;

            Buttons.Remove(_okButton);
            _okButton = null;

            Buttons.Remove(_cancelButton);
            _cancelButton = null;

            GOManager.DestroyAllGhilds(_userPict);
            _userPict = null;

            GOManager.DestroyAllGhilds(_itemPict);
            _itemPict = null;
        }
        
        #endregion Internal
    }
}
