/*
 * Connects the social platform's data with the game server. CompleteConnect sends the logged-in
 * user's profile and the friend ids once that data is loaded. GetUserInGame returns the friend
 * list already held in AppData, and SendEnergy answers one request and removes it.
 */
using System.Collections.Generic;
using App.Core.EventManager;
using App.Core.PurchasesManager;
using App.Data;
using App.Localization;
using App.Server;
using UnityEngine;
using App.Social;
using Assets.Scripts.Social;

namespace App.Controller.Social
{
    public static class SocialController
    {
        public static void CompleteConnect()
        {
            if (!SocialApi.Data.IsLoad)
                return;
            SocialUserData user = SocialApi.Data.User;
            Dictionary<string, string> users = new Dictionary<string, string>();
            int i = 1;
            // Friend ids are keyed "1", "2" and so on, in FriendList order.
            foreach (SocialUserData friend in SocialApi.Data.FriendList)
            {
                users.Add(i.ToString(), friend.Id);
                i++;
            }
            ServerRequest.FacebookConnect(user.Id, user.Name, user.Photo, user.PhotoBig);
            ServerRequest.LoadFriendList(users);
        }

        public static List<FriendData> GetUserInGame()
        {
            return AppData.FriendList;
        }

        public static void SendEnergy(SocialRequestData socialData)
        {
            if (socialData == null)
                return;

            // Energy goes back to the request's sender; then the list is rebuilt without any
            // request sharing this Id.
            SocialApi.SendEnergy(new string[] { socialData.FromUserId });

            List<SocialRequestData> requestList = new List<SocialRequestData>();
            foreach (SocialRequestData requestData in SocialData.RequestList)
            {
                if (requestData.Id != socialData.Id)
                    requestList.Add(requestData);
            }
            SocialData.RequestList = requestList;
        }
    }
}
