/*
 * Holds one friend's profile fields and marks one reserved uid.
 */
namespace App.Controller.Social
{
    public class FriendData
    {
        public int Level = 0;
        public string Uid = string.Empty;
        public string Photo = string.Empty;
        public string PhotoBig = string.Empty;
        public string Name = string.Empty;
        public string FacebookUid = string.Empty;
        public string GameCenterUid = string.Empty;

        /// <summary>
        /// True only when Uid is "1".
        /// </summary>
        public bool IsFreeman()
        {
            return Uid == "1";
        }
    }
}
