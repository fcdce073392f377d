/*
 * Represents one friend row in a scroll list for hiring staff. UpdateInfo binds a FriendData,
 * hides the row when it is null, loads the photo and name, and refreshes the Hire button. A click
 * either uses a freeman or hires the friend for the upgrade type and subtype set by SetType, then
 * calls the optional callback and refreshes the button. For freemen that are not yet available,
 * the button is disabled and a once-per-second timer shows the remaining wait as its label until
 * it runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using App.Core;
using App.Localization;
using App.Core.ScrollManager;
using App.Core.GameObjectManager;
using App.Core.FrameManager;
using App.Controller.Social;
using App.Core.ImageManager;
using App.Core.ButtonsManager;
using App.Controller.Staff;

namespace App.View.Messages
{
    public class HireBox : BaseScrollItem
    {
        private FriendData _data;
        private GameObject _pict;
        private SimpleButton _inviteButton;
        private TKText _nameText;
        /// <summary>
        /// Optional callback that receives the friend after each hire attempt.
        /// </summary>
        private Action<FriendData> _action;

        private int _upgradeSubtype;
        /// <summary>
        /// Upgrade target set by SetType, defaulting to an empty string and 0. It must be set
        /// before UpdateInfo for IsHire to check the intended slot.
        /// </summary>
        private string _upgradeType = String.Empty;

        public HireBox(GameObject clip)
            : base(clip)
        {

            _inviteButton = Buttons.Add(GOManager.GetChildByName(_clip, "InviteButton"), OnInviteCkick);
            _inviteButton.SetLabel(Lang.Transl("Hire"));

            GameObject userPict = GOManager.GetChildByName(_clip, "UserPict");
            _pict = GOManager.GetChildByName(userPict, "Pict");
            _nameText = new TKText(GOManager.GetChildByName(_clip, "NameText"));
        }


        private void OnInviteCkick(object obj)
        {
            // Freemen go through UseFreeman and real friends through HireFriend, both with the
            // current type and subtype.
            if (_data.IsFreeman())
            {
                StaffController.UseFreeman(_data, _upgradeType, _upgradeSubtype);
            }
            else
            {
                StaffController.HireFriend(_data, _upgradeType, _upgradeSubtype);
            }
            if (_action != null)
            {
                _action(_data);
            }

            UpdateButton();
        }

        private void UpdateButton()
        {
            // Stopping first keeps at most one timer subscription, since the freeman branch may
            // start a new one.
            StopTimer();
            if (_data.IsFreeman())
            {
                bool canUse = StaffController.CanUseFreeman();
                if (canUse)
                {
                    _inviteButton.SetEnable(true);
                    _inviteButton.SetLabel(Lang.Transl("Hire"));
                }
                else
                {
                    _inviteButton.SetEnable(false);
                    StartTimer();
                }
            }
            else
            {
                // A friend already hired for this type and subtype gets a disabled button.
                bool isHire = StaffController.IsHire(_data, _upgradeType, _upgradeSubtype);
                _inviteButton.SetEnable(!isHire);
                _inviteButton.SetLabel(Lang.Transl("Hire"));
            }
        }

        public override void UpdateInfo(object data)
        {
            _data = data as FriendData;
            // A null or non-FriendData value hides the row and stops here.
            _isInit = (_data != null);
            GOManager.SetActive(_clip, _isInit);
            if (!_isInit)
            {
                return;
            }
            // Old photo children are removed before the new web image is loaded into the holder.
            GOManager.DestroyAllGhilds(_pict);
            WebImageLoader.Load(_pict, _data.Photo, WebImageLoader.AnchorType.TopLeft);
            _nameText.SetText(_data.Name);
            UpdateButton();
        }

        public override void Destruct()
        {
            base.Destruct();
            _data = null;
            _action = null;
            GOManager.DestroyAllGhilds(_pict);
            _pict = null;
            Buttons.Remove(_inviteButton);

            // Stops the countdown so EnterFrame is no longer called for a destroyed row.
            StopTimer();
        }

        public void SetType(string upgradeType, int upgradeSubtype)
        {
            _upgradeType = upgradeType;
            _upgradeSubtype = upgradeSubtype;
        }

        //for freeman
        private void StartTimer()
        {
            FrameCreator.AddEverySeconds(EnterFrame);
            // Runs once right away so the countdown label appears without waiting a second.
            EnterFrame();
        }

        private void StopTimer()
        {
            FrameCreator.RemoveEverySeconds(EnterFrame);
        }

        private void EnterFrame()
        {
            int waitTime = StaffController.TimeWaitFreeman();
            // Once the wait reaches zero, the timer stops and UpdateButton re-evaluates. Otherwise
            // the label shows the time left, for example 90 seconds formatted by SecondsToTime.
            if (waitTime <= 0)
            {
                StopTimer();
                UpdateButton();
            }
            else
            {
                _inviteButton.SetLabel(TextUtils.SecondsToTime(waitTime));
            }
        }
    }
}
