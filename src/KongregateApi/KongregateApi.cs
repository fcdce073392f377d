/*
 * Plain data holders for a Kongregate user. KongUserData keeps identity, connection state, paging
 * and success flags, and lists of friends and muted users by name and by id. It also nests a
 * KongUserVarsData holding level, points, role flags, avatar and game details. The defaults
 * describe a disconnected guest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections.Generic;
using ANMiniJSON;

namespace KongregateApi
{
	public class KongUserData
	{
		public int UserId = 0;
		public bool Connected = false;
		public string Username = "Guest";
		public string GameAuthToken = string.Empty;

        public int PageNum;
        public int NumPages;
        public bool Success;
        public bool Private;


        public KongUserVarsData UserVars = new KongUserVarsData();

        public List<string> MutedUsersL = new List<string>();
        public List<int> MutedUsersIdsL = new List<int>();
        public List<string> FriendsL = new List<string>();
        public List<int> FriendsIdsL = new List<int>();

    }

    public class KongUserVarsData
    {
        public int Level = 0;
        public int Points = 0;
        public bool Developer = false;
        public bool Moderator = false;
        public bool Admin = false;

        public string Username = "Guest";
        public string AvatarUrl = String.Empty;
        public string ChatAvatarUrl = String.Empty;
        public string GameTitle = String.Empty;
        public string GameUrl = String.Empty;
    }
}
