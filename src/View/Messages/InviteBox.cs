/*
 * Represents one friend row in the invite list. UpdateInfo binds a FriendData, hides the row when
 * it is null, and otherwise loads the photo and name. The Invite button adds the friend to
 * CombatController's invite list and is disabled whenever CombatController reports the friend as
 * already in the boss combat.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Core;
using App.Localization;
using App.Core.ScrollManager;
using App.Core.GameObjectManager;
using App.Controller.Social;
using App.Core.ImageManager;
using App.Core.DisplayManager;
using App.Core.ButtonsManager;
using App.Controller.Combat;

namespace App.View.Messages
{
    public class InviteBox: BaseScrollItem
    {
        private FriendData _data;
        private GameObject _pict;
        private SimpleButton _inviteButton;
        private TKText _nameText;

        public InviteBox(GameObject clip)
            : base(clip)
        {

            _inviteButton = Buttons.Add(GOManager.GetChildByName(_clip, "InviteButton"), OnInviteCkick);
            _inviteButton.SetLabel(Lang.Transl("Invite"));

            GameObject userPict = GOManager.GetChildByName(_clip, "UserPict");
            _pict = GOManager.GetChildByName(userPict, "Pict");
            _nameText = new TKText(GOManager.GetChildByName(_clip, "NameText"));
        }


        private void OnInviteCkick(object obj)
        {
            // After adding, UpdateButton re-checks, so the button turns off once the friend counts
            // as in the boss combat.
            CombatController.AddInviteFriend(_data);
            UpdateButton();
        }

        private void UpdateButton()
        {
            bool inBoss = CombatController.InBossCombat(_data);
            _inviteButton.SetEnable(!inBoss);
        }

        public override void UpdateInfo(object data)
        {
            _data = data as FriendData;
            // Rows without usable data are hidden and skip the rest of the update.
            _isInit = (_data != null);
            GOManager.SetActive(_clip, _isInit);
            if (!_isInit)
            {
                return;
            }
            GOManager.DestroyAllGhilds(_pict);
            WebImageLoader.Load(_pict, _data.Photo, WebImageLoader.AnchorType.TopLeft);
            _nameText.SetText(_data.Name);
            UpdateButton();
        }

        public override void Destruct()
        {
            base.Destruct();
            _data = null;
            GOManager.DestroyAllGhilds(_pict);
            _pict = null;
            // The button was registered with Buttons in the constructor, so it is removed here.
            Buttons.Remove(_inviteButton);
        }
    }
}
