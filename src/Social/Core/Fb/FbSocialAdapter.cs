using App.Social.Core;
using Facebook;
using MiniJSON;
using System.Collections.Generic;
using System.Text;

namespace App.Social.Core.Fb
{
	/// <summary>
	/// Facebook implementation of ISocialAdapter. It fills the shared SocialData with the user and
	/// friends, and sends app requests, feed posts and screenshots through the SDK.
	/// </summary>
	public class FbSocialAdapter : ISocialAdapter
	{
		private const string _energyId = "YOUR_ENERGY_OBJECT_ID";
		string _apiPath = "https://graph.facebook.com/";
		System.Action _onCompleteInit; 
		System.Action _onCompleteLoad; 
		System.Action _onCompleteLogin; 
		SocialData _socialData;
		
  		Dictionary<string, string[]> FeedProperties = new Dictionary<string, string[]>();
		public bool IncludeFeedProperties = false;

		  
		/**
		* Constuctor initialize social data object
		* @param 	data = SocialData({
		* 			Id: USERID, Name:Full name,
		* 			FirstName:First name,
		* 			LastName:Last name,
		* 			Link:Profile link
		*		})
		**/
		public FbSocialAdapter(SocialData data)
		{
			_socialData = data;
		}
		
		/**
		* Initialize Faceobook API
		* @param {Function} onComplete - Callback when Facebook initialization is complete
		**/
		public void Init(System.Action onComplete)
		{
			_onCompleteInit = onComplete;
			FB.Init(OnComplete, OnHideUnity, null);
		}
 
		/**
		* Facebook Init Callback
		**/
		private void OnComplete()
		{
			if(_onCompleteInit!=null)
			{
				// The callback is cleared after its first call, so a repeated SDK callback does
				// not run it again.
				_onCompleteInit();
				_onCompleteInit = null;
			}
		}
		
		/**
		* Facebook Hide Unity Callback
		**/
		private void OnHideUnity(bool isGameShown)
		{
		}
		/**
		* Checking Facebook sessions
		* @return {bool}
		**/
		public bool IsLogged()
		{
			return FB.IsLoggedIn;
		}
		
		/**
		* Request login Facebook user 
		**/
		public void Login(System.Action onCompleteLogin)
		{
			_onCompleteLogin = onCompleteLogin;
			// IsLoad is cleared here and is set again only by CompleteLoad after the whole friend
			// chain finishes.
			_socialData.IsLoad = false;
			FB.Login("email,publish_actions", LoginCallback);
		} 
	
		/**
		* Login Facebook user
		* @param  {FBResult} result - Login user result
		**/	
		void LoginCallback(FBResult result)
		{
			DevTools.DebugConsole.DebugConsole.Log("LoginCallback: "+result.Text);
			if (result.Error != null)
			{
				//error
			}
			else if (!FB.IsLoggedIn)
			{
				//fail
			}
			// The login callback runs after both failure and success, so the caller must check
			// IsLogged.
			if(_onCompleteLogin!=null)
			{
				_onCompleteLogin();
				_onCompleteLogin = null;
			}
		} 
	
		/**
		* Logout Facebook user 
		**/
		public void LogOut()
		{
			FB.Logout();
			_socialData.Clean();
		} 
		
		/**
		* Load Facebook user and friends info 
		**/
		public void LoadInfo(System.Action onCompleteLoad)
		{
			_onCompleteLoad = onCompleteLoad;
			
			// This starts a chain: user, then each friend page, then CompleteLoad, which fires
			// onCompleteLoad once.
			FB.API("me?fields=first_name,last_name,name,link,installed", Facebook.HttpMethod.GET, OnGetUser);
		}
		
		/**
		* Get general user information
		* @param {Object} result - { 
		*								"id": "USERID", 
		*								"name": "Full Name",
		*								"first_name": "First name",
		*								"last_name", "Last Name",
		*								"link": "Link profile"
		*							 }
		**/
		void OnGetUser(FBResult result)
		{
			Dictionary<string, object> dict = ParseResult(result);
			if(dict!=null)
			{
				SocialUserData user = new SocialUserData();
				// The indexer throws if a key is absent. Only "installed" is treated as optional.
				user.Id = ToString(dict["id"]);
				user.Name = ToUtf8String(dict["name"]);
				user.FirstName = ToUtf8String(dict["first_name"]);
				user.LastName = ToUtf8String(dict["last_name"]);
				user.Link = ToString(dict["link"]);
				if(dict.ContainsKey("installed"))
				{
					user.Installed = ToBool(dict["installed"]);
				}
				user.Photo = "http://graph.facebook.com/"+user.Id+"/picture?width=50&height=50";
				user.PhotoBig = "http://graph.facebook.com/"+user.Id+"/picture?width=100&height=100";
				_socialData.User = user;
			}
			// Friends load even when the user response failed to parse. The request path reads
			// _socialData.User.Id, so a User must already be set.
			LoadFriends();
		}
		
		/**
		* Load Facebook user friends
		* @param {string} str - (optional) request query string
		**/
		void LoadFriends( string str = "" )
		{
			// An empty string means this is the first page, so the friend list is reset. A
			// non-empty string is a paging URL, and its results are appended to the same list.
			if(str == string.Empty)
			{
				_socialData.FriendList = new List<SocialUserData>();
				// Each page holds at most 500 friends, and the rest arrive through paging.next.
				str = _socialData.User.Id + "/friends?fields=first_name,last_name,name,link,installed&limit=500";
			}
			
			str = ClearRequestString(str);
			FB.API(str, Facebook.HttpMethod.GET, OnLoadFriends);
		}
		
		/**
		* Get friends user
		* @param {Object} result
		**/
		void OnLoadFriends( FBResult result )
		{	
			Dictionary<string, object> dict = ParseResult(result);
			DevTools.DebugConsole.DebugConsole.Log("dataFriends: "+result.Text);
			if(dict!=null && dict.ContainsKey("data"))
			{
				DevTools.DebugConsole.DebugConsole.Log("--1");
				List<object> users = dict["data"] as List<object>;
				if(users!=null)
				{
					DevTools.DebugConsole.DebugConsole.Log("--2");
					// An exception drops only that friend entry, and paging below still continues
					// with the next page.
					foreach(object item in users)
					{
						try
						{
							DevTools.DebugConsole.DebugConsole.Log("--3.0");
							Dictionary<string, object> user_dict = item as Dictionary<string, object>;
							DevTools.DebugConsole.DebugConsole.Log("--3");
							if(user_dict!=null)
							{
								SocialUserData user = new SocialUserData();
								DevTools.DebugConsole.DebugConsole.Log("--4");
								user.Id = ToString(user_dict["id"]);
								user.Name = ToUtf8String(user_dict["name"]);
								user.FirstName = ToUtf8String(user_dict["first_name"]);
								user.LastName = ToUtf8String(user_dict["last_name"]);
								user.Link = ToString(user_dict["link"]);
								if(user_dict.ContainsKey("installed"))
								{
									user.Installed = ToBool(user_dict["installed"]);
								}
								user.Photo = "http://graph.facebook.com/"+user.Id+"/picture?width=50&height=50";
								user.PhotoBig = "http://graph.facebook.com/"+user.Id+"/picture?width=100&height=100";
								_socialData.FriendList.Add(user);
							}
						}
						catch(System.Exception)
						{
							DevTools.DebugConsole.DebugConsole.Log("OnLoadFriends catch exception");
						}
					}
				}
				
				DevTools.DebugConsole.DebugConsole.Log("--5");
				if(dict.ContainsKey("paging"))
				{
					Dictionary<string, object> next_dict = dict["paging"] as Dictionary<string, object>;
					if(next_dict!=null && next_dict.ContainsKey("next"))
					{
						LoadFriends(ToString(next_dict["next"]));
						// This returns early to wait for the next page. CompleteLoad runs only
						// after the last page, or after a response with no usable data.
						return;
					}
				}
			}
			CompleteLoad();
		}
		
		/**
		* Completed Social Load Info
		**/
		void CompleteLoad()
		{
			_socialData.IsLoad = true;
			DevTools.DebugConsole.DebugConsole.Log("CompleteLoad: "+_socialData.FriendList.Count);
			if(_onCompleteLoad!=null)
			{
				_onCompleteLoad();
				_onCompleteLoad = null;
			}
		}
		
		/**
		* Get photo path
		* @param {SocialUserData} user - user object
		* @param {int} width
		* @param {int} height
		* return {string} photo path
		**/
		public string GetPhotoPath(SocialUserData user, int width, int height)
		{
			string path = string.Empty;
			if(user!=null)
			{
				path = _apiPath+user.Id+"/picture?width="+width+"&height="+height;
			}
			return path;
		}
		
		/**
		* Helper for parse response data
		* @param {Object} result
		* @returns {Object} response data
		**/
		Dictionary<string, object> ParseResult(FBResult result)
		{
			if (result.Error != null)
			{
				DevTools.DebugConsole.DebugConsole.Log("Error Response:\n" + result.Error);
				return null;
			}
			string text = result.Text;
			
			Dictionary<string, object> dict = null;
			// An empty body gives null, the same result as an error response.
			if(text!=string.Empty)
			{
				dict = Json.Deserialize(text) as Dictionary<string, object>;
			}
			
			return dict;
		}
		
		/**
		* Request query string
		* @param {string} str
		* @returns {string} cleared string
		**/
		string ClearRequestString(string str)
		{
			if(str.StartsWith(_apiPath))
			{
				str = str.Remove(0, _apiPath.Length);
			}
			
			return str;
		}
		
		#region NEW
		
		/// <summary>
		/// Ask energy from your friend
		/// </summary>
		/// <param name="to">Friend ID</param>
		public void AskEnergy(string to)
		{
			try
			{
				string data = "{\"type\":\"ask\",\"item\":\"10007\"}";
				
				FB.AppRequest(
					App.Localization.Lang.Transl("Give me energy!"),
					OGActionType.AskFor,
					_energyId,
					null,
					data,
					App.Localization.Lang.Transl("MechaTitan: Energy request"),
					Callback
				);
			}
			catch(System.Exception e)
			{
				UnityEngine.Debug.Log(e.Message);
			}
		}
		
		/// <summary>
		/// Send energy to your friend
		/// </summary>
		/// <param name="to">Friend ID</param>
		public void SendEnergy(string to)
		{
			try
			{
				string data = "{\"type\":\"send\",\"item\":\"10007\"}";
				
				FB.AppRequest(
					App.Localization.Lang.Transl("Give my energy!"),
					OGActionType.Send,
					_energyId,
					null,
					data,
					App.Localization.Lang.Transl("MechaTitan: Energy request"),
					Callback
				);
			}
			catch(System.Exception e)
			{
				UnityEngine.Debug.Log(e.Message);
			}
		}
		
		/// <summary>
		/// Send energy messaage to all friends that don't play your app.
		/// </summary>
		/// <param name="toUsers">Array of fb ids.</param>
		public void SendEnergy(string[] toUsers)
		{
			try
			{
				string data = "{\"type\":\"send\",\"item\":\"10007\"}";
				
				FB.AppRequest(
					App.Localization.Lang.Transl("Give my energy!"),
					OGActionType.Send,
					_energyId,
					toUsers,
					data,
					App.Localization.Lang.Transl("MechaTitan: Energy request"),
					Callback
				);
			}
			catch(System.Exception e)
			{
				UnityEngine.Debug.Log(e.Message);
			}
		}
		
		/// <summary>
		/// Shares Zennerel Games application to friends. Send them and a message.
		/// </summary>
		/// <param name="toUsers">Array of friend's Ids</param>
		public void SendStaff(string[] toUsers)
		{
			// One feed dialog is opened for each friend id.
			foreach(string t in toUsers)
			{
				FB.Feed(
					t,
					"pinoklgames.com",
					"Zennerel",
					"Cool games by Zennerel",
					"Real Steel - social fighting game (2.5mln users).",
					"pinoklgames.com/images/slider/4.png",
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					new Dictionary<string, string[]>(),
					Callback
				);
			}
		}
		
		/// <summary>
		/// Deletes the request from account. It isn't sent again.
		/// </summary>
		/// <param name="req">the SocialRequestData object.</param>
		public void DeleteRequest(Assets.Scripts.Social.SocialRequestData req)
		{
			try
			{
				FB.API(req.Id, HttpMethod.DELETE, (FBResult result) =>
				{
					DevTools.DebugConsole.DebugConsole.Log("Deleted: " + req.Id + "Message: " + req.Message);
				});
			}
			catch(System.Exception e)
			{
				DevTools.DebugConsole.DebugConsole.Log(e.Message);
			}
		}
		
		/// <summary>
		/// Gets the request result
		/// </summary>
		/// <param name="result">response from FB.API</param>
		public void GetRequestsComlete(FBResult result)
		{
			if(!string.IsNullOrEmpty(result.Error))
			{
				DevTools.DebugConsole.DebugConsole.Log("Error Response:" + result.Error);
			}
			
			var tracks = new List<Assets.Scripts.Social.SocialRequestData>();
			// A response with an empty data array produces no parsing, but the list is still
			// replaced below with an empty one.
			if(result.Text != "{\"data\":[]}" && result.Text != string.Empty)
			{
				List<object> tr = new List<object>();
				try
				{
					Dictionary<string, object> trainDict = Json.Deserialize(result.Text) as Dictionary<string, object>;
					tr = trainDict["data"] as List<object>;
				}
				catch(System.Exception)
				{
					
				}
				
				foreach(Dictionary<string, object> item in tr)
				{
					try
					{
						// An item that fails to convert is dropped, and the others are kept.
						tracks.Add(Assets.Scripts.Social.SocialRequestData.GenerateItem(item));
					}
					catch(System.Exception)
					{
						
					}
				}
			}
			else
			{
				
			}
			
			// This runs on error too, so the stored request list becomes empty.
			SocialData.UpdateRequestList(tracks);
		}
		
		/// <summary>
		/// Request "Give my energy", "Give me energy", etc.
		/// </summary>
		public void GetRequests()
		{
			FB.API("/me/apprequests", HttpMethod.GET, GetRequestsComlete);
		}
		
		/// <summary>
		/// Default callback for most requests. Shows errors, allows optional handling of results.
		/// </summary>
		private static void Callback(FBResult result)
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				UnityEngine.Debug.Log("Error Response:\n" + result.Error);
			}
			else
			{
				UnityEngine.Debug.Log("Success Response:\n" + result.Text);
			}
		}
		
		/// <summary>
		/// Posts the feed. Creates "wall"(timeline) record with params. 
		/// </summary>
		/// <param name="caption">Caption.</param>
		/// <param name="description">Description.</param>
		/// <param name="pictureUrl">Picture URL.</param>
		/// <param name="link">Link.</param>
		/// <param name="linkAlias">Link alias.</param>
		public void PostFeed(string caption, string description, string pictureUrl, string link = "pinoklgames.com", string linkAlias = "Zennerel")
		{
			Dictionary<string, string[]> feedProperties = null;
			// Extra properties are sent only when IncludeFeedProperties is true; otherwise null is
			// passed.
			if(IncludeFeedProperties)
			{
				feedProperties = FeedProperties;
			}
			FB.Feed(string.Empty, link, linkAlias, caption, description, pictureUrl, string.Empty, string.Empty, string.Empty, string.Empty, feedProperties, Callback);
		}
		
		/// <summary>
		/// Posts the feed.
		/// </summary>
		/// <param name="message">Message.</param>
		/// <param name="img">Image.</param>
		public void PostFeed(string message, UnityEngine.Texture2D img)
		{
		
		}
		
		#endregion
		
		#region PRIVATE
		
		/// <summary>
		/// Takes the screenshot. Capture scene and saves to texture. Sends to feed as photo with message.
		/// </summary>
		/// <returns>The screenshot.</returns>
		public System.Collections.IEnumerator TakeScreenshot()
		{
			// ReadPixels needs the finished frame, so this waits for the end of the frame. A
			// MonoBehaviour must run this as a coroutine.
			yield return new UnityEngine.WaitForEndOfFrame();
 
			int width = UnityEngine.Screen.width;
			int height = UnityEngine.Screen.height;
			// The texture is screen-sized RGB24 with no mipmaps, matching the read rectangle.
			UnityEngine.Texture2D tex = new UnityEngine.Texture2D(width, height, UnityEngine.TextureFormat.RGB24, false);
 
			tex.ReadPixels(new UnityEngine.Rect(0f, 0f, width, height), 0, 0);
			tex.Apply();
 
			byte[] screenshot = tex.EncodeToPNG();
 
 			UnityEngine.WWWForm wwwForm = new UnityEngine.WWWForm();
			wwwForm.AddBinaryData("image", screenshot, "MechaTitans.png");
			wwwForm.AddField("message", "Epic fight");
			FB.API("me/photos", Facebook.HttpMethod.POST, Callback, wwwForm);
		}
		
		/// <summary>
		/// MiniJSON gives integers as long and decimals as double, so these casts expect those
		/// boxed types.
		/// </summary>
		private int ToInt(object obj)
		{
			return (int)(long)obj;
		}
		private double ToDouble(object obj)
		{
			return (double)obj;
		}
		private float ToFloat(object obj)
		{
			return (float)(double)obj;
		}
		private string ToString(object obj)
		{
			return (string)obj;
		}
		private string ToUtf8String(object obj)
		{
			// The encoder is set to throw on invalid input, so a string with a broken surrogate
			// throws. Any other string comes back unchanged.
			UTF8Encoding enc = new UTF8Encoding(true, true);
			string utfString = (string)obj;
			byte[] bytes = enc.GetBytes(utfString);
			
			return enc.GetString(bytes);
		}
		
		private bool ToBool(object obj)
		{
			return (bool)obj;
		}
		#endregion
	}
}
