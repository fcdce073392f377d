using System.Collections.Generic;
using UnityEngine;
using App.Controller.Social;
using App.Data;
using App.Server;
using App.Core.EventManager;

namespace App.Controller.Staff
{
    /// <summary>
    /// The workers of the laboratory's upgrades, by upgrade type and subtype (the laboratory Id):
    /// friends hired by letter and a free worker the player may take once a day. AppData.StaffList
    /// comes from the server (user_staff).
    /// </summary>
    public static class StaffController
    {
        /// <summary>
        /// Seconds from one free worker (User.LastFreeStaff) to the next.
        /// </summary>
        private const int FreemanDelay = 86400;

        private static List<string> _hireFriends = new List<string>();

        public static List<StaffData> GetStaff(string type, int subtype)
        {
            List<StaffData> list = new List<StaffData>();
            foreach (StaffData staff in AppData.StaffList)
            {
                if (staff.Type == type && staff.Subtype == subtype)
                {
                    list.Add(staff);
                }
            }

            return list;
        }

        /// <summary>
        /// The staff of the upgrade, then empty places (IsNull) up to count.
        /// </summary>
        public static List<StaffData> GetNeedStaff(int count, string type, int subtype)
        {
            List<StaffData> list = GetStaff(type, subtype);
            while (list.Count < count)
            {
                list.Add(new StaffData());
            }

            return list;
        }

        /// <summary>
        /// Only marks the friend: the letter goes out with SendHireFriend when the window closes.
        /// </summary>
        public static void HireFriend(FriendData friend, string type, int subtype)
        {
            if (!IsHire(friend, type, subtype))
            {
                _hireFriends.Add(friend.Uid);
            }
        }

        public static bool IsHire(FriendData friend, string type, int subtype)
        {
            foreach (StaffData staff in GetStaff(type, subtype))
            {
                if (staff.Uid == friend.Uid)
                {
                    return true;
                }
            }

            return _hireFriends.Contains(friend.Uid);
        }

        /// <summary>
        /// The wait starts and the worker joins at once, with a placeholder id until the server's
        /// user_staff reply replaces the list.
        /// </summary>
        public static void UseFreeman(FriendData friend, string type, int subtype)
        {
            AppData.User.LastFreeStaff = AppData.User.GetServerTime();
            AppData.StaffList.Add(new StaffData { Id = int.MaxValue, Uid = friend.Uid, Name = friend.Name, Photo = friend.Photo, Type = type, Subtype = subtype });
            ServerRequest.AddFreeman(type, subtype);
            AppEvents.Dispatch(AppEventType.ChangeStaff);
        }

        public static bool CanUseFreeman()
        {
            return TimeWaitFreeman() <= 0;
        }

        public static int TimeWaitFreeman()
        {
            return Mathf.Max(0, AppData.User.LastFreeStaff + FreemanDelay - AppData.User.GetServerTime());
        }

        /// <summary>
        /// One letter to every friend marked, keyed "1", "2", ... in the order they were marked.
        /// </summary>
        public static void SendHireFriend(string type, int subtype, string info, string face)
        {
            if (_hireFriends.Count == 0)
            {
                return;
            }

            Dictionary<string, string> friends = new Dictionary<string, string>();
            for (int i = 0; i < _hireFriends.Count; i++)
            {
                friends.Add((i + 1).ToString(), _hireFriends[i]);
            }

            ServerRequest.SendLetter(friends, "hire", type, subtype, info, face);
            CleanHireFriend();
        }

        public static void CleanHireFriend()
        {
            _hireFriends.Clear();
        }
    }
}
