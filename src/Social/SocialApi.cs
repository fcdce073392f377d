/*
 * Static front for the game's social network. Init picks an adapter by store type, and the rest of
 * the game calls through here instead of talking to an adapter directly. State lives in static
 * flags: _isInit becomes true when the adapter reports that init is done, and _isLoad becomes true
 * when LoadComplete runs. LoadComplete fires the login callback once, restarts the request refresh
 * loop and notifies SocialController. Most actions return silently unless IsLogged is true, which
 * in turn requires init to have finished.
 */
using System;
using System.Collections.Generic;

using ANMiniJSON;
using DevTools.DebugConsole;
using App.Core.TaskManager;

using App.Core;

using App.Social.Core.Fb;
using Assets.Scripts.Social;
using App.Controller.Social;

namespace App.Social
{
	public static class SocialApi
	{
		public enum Network{Undefined, Facebook, Twitter, Vk, Kong};

		public static SocialData Data = new SocialData();
        private static Action _onLoad = null;
        static bool _isInit = false;
		static bool _isLoad = false;

		static Network _network = Network.Undefined;
        static App.Social.Core.ISocialAdapter _socialAdapter = null;
        static App.Social.Core.ISocialAdapter _socialAdapterGP = null;

        static TaskExecutor _updateInfoTimer = new TaskExecutor();

		public static void Init()
		{
			// Mobile stores use Facebook. Web VK adds its adapter as a component by type name and
			// leaves _socialAdapter null. Web Kongregate gets a KongSocialAdapter that writes into
			// Data.
			if(Config.IsMobileStore())
			{
				_network = Network.Facebook;

                _socialAdapter = new FbSocialAdapter(Data);
			}
			else if(Config.Store==Config.StoreType.WebVk)
			{
				_network = Network.Vk;
				new UnityEngine.GameObject(){name="VkSocialManager"}.AddComponent ("VkSocialAdapter");
			}
			else if(Config.Store==Config.StoreType.WebKong)
			{
				_network = Network.Kong;
                _socialAdapter = new Core.Kongregate.KongSocialAdapter(Data);
			}

			// With no adapter, Init is never called and IsInit stays false, so calls guarded by
			// IsInit or IsLogged return early.
			if(_socialAdapter!=null)
			{
				_socialAdapter.Init (InitComplete);
			}
		}

		static void InitComplete()
		{
			_isInit = true;
		}

		public static bool IsInit()
		{
			return _isInit;
		}

		public static void Logout()
		{
            _socialAdapter.LogOut();
		}

        public static void Login(Action onLoad=null)
        {
			DebugConsole.Log("SocialApi::Login");
			// Before init, Login returns at once and drops onLoad.
			if (!IsInit())
			{
				return;
			}
            // Only one pending callback is kept, so a second Login before loading ends replaces
            // it.
            _onLoad = onLoad;
			_socialAdapter.Login(LoginComplete);
        }

		public static void LoginComplete()
		{
			LoadInfo();			
		}

		public static void LoadInfo()
		{
			_isLoad = false;

			// When not logged in, loading is reported complete at once, so waiting callers still
			// continue.
			if(!_socialAdapter.IsLogged())
			{
				LoadComplete();
				return;
			}

			_socialAdapter.LoadInfo(LoadComplete);

			DebugConsole.Log("FB Logined as "+FB.UserId);
		}
		
		/// <summary>
		/// The adapter can call this as well as SocialApi. _onLoad fires at most once per Login,
		/// while UpdateAllInfo and CompleteConnect run on every call.
		/// </summary>
		public static void LoadComplete()
		{
			DebugConsole.Log("SocialApi::LoadComplete");
			_isLoad = true;
            if (_onLoad != null)
            {
                _onLoad();
                _onLoad = null;
            }

            UpdateAllInfo();
            SocialController.CompleteConnect();
		}

		/// <summary>
		/// Fetches requests when loaded, then pauses the executor for 3600 and queues itself again.
		/// It therefore repeats for as long as the executor runs.
		/// </summary>
		static void UpdateAllInfo()
		{
			if(_isLoad)
			{
				GetRequests();
			}
            
            _updateInfoTimer.Pause(3600);
            _updateInfoTimer.AddInstantTask(new TaskAction(UpdateAllInfo), false);			
		}

		public static bool IsLogged()
		{
			if(!IsInit())
			{
				return false;
			}
            return _socialAdapter.IsLogged();

		}

		public static bool IsLoad()
		{
			return _isLoad;
		}

		public static string GetPhotoPath(SocialUserData user, int width, int height)
		{
			if(!IsInit())
			{
				return String.Empty;
			}
			return _socialAdapter.GetPhotoPath(user, width, height);
		}

		public static void AskEnergy()
		{
			if(!IsLogged())
			{
				return;
			}
            _socialAdapter.AskEnergy(String.Empty);
		}

		public static void SendEnergy()
		{
			if(!IsLogged())
			{
				return;
			}
            _socialAdapter.SendEnergy(String.Empty);
		}

		public static void SendEnergy(string[] toUser)
		{
			if(!IsLogged())
			{
				return;
			}
            _socialAdapter.SendEnergy(toUser);
		}

		public static void DeleteEnergy(Assets.Scripts.Social.SocialRequestData request)
		{
			if(!IsLogged())
			{
				return;
			}
            _socialAdapter.DeleteRequest(request);
		}

		public static void GetRequests()
		{
			if(!IsLogged())
			{
				return;
			}
            _socialAdapter.GetRequests();
		}

		internal static void RemoveRequest(Assets.Scripts.Social.SocialRequestData request)
		{
			if(!IsLogged())
			{
				return;
			}
            _socialAdapter.DeleteRequest(request);
		}

		internal static void SendStaff(string[] toUsers)
		{
			if(!IsLogged())
			{
				return;
			}
            _socialAdapter.SendStaff(toUsers);
		}

        public static void CallFeed(String caption, String description, String pictureUrl, String link = "pinoklgames.com", String linkAlias = "Zennerel")
        {
			if(!IsLogged())
			{
				return;
			}
			_socialAdapter.PostFeed(caption, description, pictureUrl, link, linkAlias);
		}

		/// <summary>
		/// Resets only the flags; the adapter and Data remain. Init after Destruct creates a new
		/// adapter.
		/// </summary>
		public static void Destruct()
		{
			_isInit = false;
			_isLoad = false;
		}
	}

	/// <summary>
	/// Shared holder of the logged-in user, the friend and muted lists, the user id and the token.
	/// RequestList is static and is shared by all instances.
	/// </summary>
	public class SocialData
	{
		public bool IsLoad = false;
        public SocialUserData User;
        public List<SocialUserData> FriendList = new List<SocialUserData>();
        public List<SocialUserData> MutedUsersList = new List<SocialUserData>();
		public String UserId = string.Empty;
		public String AccessToken = string.Empty;

        public static List<Assets.Scripts.Social.SocialRequestData> RequestList = new List<Assets.Scripts.Social.SocialRequestData>();

		/// <summary>
		/// Resets the session fields and replaces FriendList with an empty list.
		/// </summary>
		public void Clean()
		{
			IsLoad = false;
			UserId = string.Empty;
			AccessToken = string.Empty;
			User = null;
			FriendList = new List<SocialUserData>();
		}


        /// <summary>
        /// Replaces the list reference, so code holding the old list will not see the new one. It
        /// then raises SocialRequests so listeners can reread RequestList.
        /// </summary>
        public static void UpdateRequestList(List<Assets.Scripts.Social.SocialRequestData> list)
        {
            RequestList = list;
            App.Core.EventManager.AppEvents.Dispatch(App.Core.EventManager.AppEventType.SocialRequests);
        }

        public static void RemoveFromList(List<Assets.Scripts.Social.SocialRequestData> list, Assets.Scripts.Social.SocialRequestData item)
        {
            if (list == null)
            {
                return;
            }
            // item must be non-null, because its Id is logged before the try. An item not in the
            // list makes Remove return false without an error.
            DebugConsole.Log("RemoveItem: " + item.Id);
            try	{
                list.Remove(item);
			}catch(Exception e){
				DebugConsole.Log(e.Message);
			}
		}
	}

	public class SocialEvent
	{

	}
}
