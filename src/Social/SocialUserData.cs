/*
 * Profile of one social user, shared by all networks. Kongregate fills the id, name, level,
 * points, role flags, avatar in Photo, and paging fields, while friend and muted entries carry
 * only Id. Strings default to empty, numbers to zero, flags to false.
 */
using System;
using ANMiniJSON;
namespace App.Social
{
	public class SocialUserData
	{
		public String Id = string.Empty;
		public String Name = string.Empty;
		public String FirstName = string.Empty;
		public String LastName = string.Empty;
		public String Photo = string.Empty;
		public String PhotoBig = string.Empty;
		public String Link = string.Empty;
		public Int32 Level = 0;
		public Int32 Points = 0;

        public int PageNum;
        public int NumPages;
        public bool IsDeveloper;
        public bool IsModerator;
        public bool IsAdmin;
		public bool IsPrivate;
		public bool IsSuccess;
		public bool IsOnline = false;

		public Boolean Installed = false;

        public String ChatAvatarUrl = String.Empty;
        public String GameTitle = String.Empty;
        public String GameUrl = String.Empty;
	}
}
