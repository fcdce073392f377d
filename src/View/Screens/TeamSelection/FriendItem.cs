/*
 * Wraps one friend cell of the friend grid. It binds a clip to the friend at a given index in
 * FriendPanel's shared list, along with the cell's checkbox and its default and user photo
 * objects. It also exposes show and hide, photo loading, and the checked state that FriendPanel
 * reads when saving the selection.
 */
using App.Controller.Social;
using App.Core.ImageManager;
using UnityEngine;

namespace App.View.Screens.TeamSelection
{
    public class FriendItem
    {
        public FriendData UserData;
        public GameObject Clip;
        public int ListId;
        public CheckBox Check;
        public GameObject DefPhoto;
        public GameObject UserPhoto;
        public  FriendItem(GameObject clip, CheckBox chb,int listId)
        {
            Clip = clip;
            Check = chb;
            ListId = listId;
            UserData = new FriendData();
            // This reads the static FriendList, so FriendPanel.LoadFriends must have filled it
            // first, and ListId must be a valid index into it.
            UserData = FriendPanel.FriendList[ListId];
            DefPhoto = Core.GameObjectManager.GOManager.GetChildByName(Clip, "DefPhoto");
            UserPhoto = Core.GameObjectManager.GOManager.GetChildByName(Clip, "UserPhoto");
            
            SetActive(true);
        }

        public void SetPhoto()
        {
            // Old children are removed first, so repeated calls do not stack loaded images under
            // UserPhoto.
            Core.GameObjectManager.GOManager.DestroyAllGhilds(UserPhoto);
            WebImageLoader.Load(UserPhoto, UserData.Photo,WebImageLoader.AnchorType.TopLeft, null);
        }


        public void UpdateInfo()
        {
            Debug.Log("Up");
            Check.SetActive(true);
        }

        public bool IsCheked()
        {
            return Check.IsCheck();
        }

        public void SetActive(bool act)
        {
            Core.GameObjectManager.GOManager.SetActive(Clip, act);
            // The Border child is looked up by name on each call rather than cached.
            Core.GameObjectManager.GOManager.SetActive(Core.GameObjectManager.GOManager.GetChildByName(Clip, "Border"), act);
            Core.GameObjectManager.GOManager.SetActive(DefPhoto,act);
            Core.GameObjectManager.GOManager.SetActive(UserPhoto,act);
            Check.SetActive(act);
        }
    }
}
