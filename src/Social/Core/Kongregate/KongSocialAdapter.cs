/*
 * Connects the game to Kongregate's web API and fills the shared SocialData with the player's
 * profile. Init creates a KongReciever game object and asks it for user info. ParseAuthData splits
 * the reply into id, name and token, and LoadInfo then requests user_info.json over HTTP for that
 * name. RecieveUserInfo deserializes the JSON, and UpdateKongUserData builds the SocialUserData
 * and the friend and muted lists and sets the static login flag. The stored init and load
 * callbacks each fire once, and SocialApi.LoadComplete runs after them. Shout box, feed box and
 * chat calls reach the page through Application.ExternalCall and act only once that flag is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ANMiniJSON;
using App.Social;
using DevTools.DebugConsole;
using System.Text;
using App.Localization;
using App.Errors;

namespace App.Social.Core.Kongregate
{
    public class KongSocialAdapter : ISocialAdapter
    {
        public KongSocialAdapter(SocialData data)
        {
            // The passed SocialData replaces the one from the field initializer, which runs first.
            // The adapter therefore writes into the caller's object, which is SocialApi.Data when
            // SocialApi creates it.
            _socialData = data;
        }
        System.Action _onCompleteInit;
        System.Action _onCompleteLoad;
        System.Action _onCompleteLogin;

        private KongReciever _kongReciever;

        SocialData _socialData = new SocialData();
        string _apiPath = Config.KongApiPath;
        /// <summary>
        /// Static, so it is shared by every adapter instance; it is set once a user_info response
        /// is parsed, which enables the shout box, feed box and chat calls.
        /// </summary>
        static bool _isLoggedIn = false;

        /// <summary>
        /// Init must run before Connect or LoadInfo, because both use the KongReciever component
        /// created here. onComplete is kept until UpdateKongUserData first parses a response.
        /// </summary>
        public void Init(Action onComplete)
        {
            DebugConsole.Log("Init");
            GameObject tmp = new GameObject("KongReciever");
            _kongReciever = tmp.gameObject.AddComponent<KongReciever>();

            _onCompleteInit = onComplete;
            Connect();
        }

#region Login

        public void Connect()
        {
            DebugConsole.Log("Connect");
            // Asks for user info only while SocialApi has not finished init. A repeated connect
            // only logs a warning.
            if (!SocialApi.IsInit())
            {
                _kongReciever.GetUserInfo(ParseAuthData);
            }
            else
            {
                Debug.LogWarning("You are attempting to connect to Kongregate's API multiple times. You only need to connect once.");
            }
        }


        /// <summary>
        /// Expects "id|name|token". For example, "42|player|abc" gives UserId "42", name "player"
        /// and AccessToken "abc". With fewer than three parts nothing is stored, but LoadInfo still
        /// runs.
        /// </summary>
        public void ParseAuthData(string userInfoString)
        {
            DebugConsole.Log("Parsing auth data: " + userInfoString);
            // "|"[0] is the char '|', so Split breaks on that single character.
            string[] infos = userInfoString.Split("|"[0]);
            SocialUserData user = new SocialUserData();
            if (infos.Length >= 3)
            {
                _socialData.UserId = infos[0];
                user.Id = infos[0];
                user.Name = infos[1];
                _socialData.AccessToken = infos[2];
                _socialData.User = user;
            }
            // Passes SocialApi.LoadComplete as the load callback, so SocialApi is told once the
            // profile response has been handled.
            LoadInfo(SocialApi.LoadComplete);
        }
#endregion

        public void Login(Action onComplete)
        {
            DebugConsole.Log("Login");
            _onCompleteLogin = onComplete;
            LoadInfo(onComplete);
        }
#region Info

        /// <summary>
        /// Load user social information
        /// send request to the Kongregate api, whose response is parsed to build the social data
        /// </summary>
        public void LoadInfo(Action onComplete)
        {
            DebugConsole.Log("Load info");
            // A null callback keeps any earlier one, so a pending load callback is not
            // overwritten.
            if (onComplete != null)
            {
                _onCompleteLoad = onComplete;
            }

            // _socialData.User must be set here. Any name other than "Guest" fetches
            // user_info.json with friends=True. A guest is instead warned, and the receiver starts
            // a login attempt that carries the load callback.
            if (_socialData.User.Name != "Guest")
            {
                HttpInterface.Get(_apiPath + "user_info.json?username=" + _socialData.User.Name + "&friends=" + bool.TrueString, RecieveUserInfo);
            }
            else
            {
                Error.LogginWarning(Lang.Transl("Please Log in to continue"));
                _kongReciever.LoginAttempt(_onCompleteLoad);
            }

        }

        /// <summary>
        /// Runs whether or not the JSON parsed. The load callback still fires once and is cleared,
        /// so a later LoadInfo needs a new callback. SocialApi.LoadComplete is called after it.
        /// </summary>
        void RecieveUserInfo(string info)
        {
            DebugConsole.Log("Recieve info: "+info);
            var response = Json.Deserialize(info) as Dictionary<string, object>;

            if (response != null)
            {
                // If parsing fails, User keeps its previous value.
                _socialData.User = UpdateKongUserData((Dictionary<string, object>)response);
            }
            else
            {
                DebugConsole.Log("Recieved info is null!");
            }

            if (_onCompleteLoad != null)
            {
                _onCompleteLoad();
                _onCompleteLoad = null;
            }

            SocialApi.LoadComplete();

            // Asks the page's Kongregate services for the user id after loading. Nothing is
            // returned here.
            Application.ExternalCall("kongregate.services.getUserId");
        }

        public bool IsLogged()
        {
            return _isLoggedIn;
        }
#endregion

        public void LogOut()
        {
            Debug.Log("No LogOut Method");
        }

        /// <summary>
        /// width and height are ignored. Photo holds avatar_url from user_vars, or an empty string
        /// when that key was absent.
        /// </summary>
        public string GetPhotoPath(SocialUserData user, int width, int height)
        {
            return user.Photo;
        }

        public void AskEnergy(string to)
        {
        }
        public void SendEnergy(string to)
        {
        }

        public void SendEnergy(String[] toUser)
        {
        }

        public void GetRequests()
        {
            Debug.Log("Not implended");
        }

        public void DeleteRequest(Assets.Scripts.Social.SocialRequestData request)
        {
        }
        public void SendStaff(String[] toUsers)
        {
        }

        void OnHideUnity(bool isGameShown)
        {
        }

        public void PostFeed(string caption, string description, string pictureUrl, string link = "pinoklgames.com", string linkAlias = "Zennerel")
        {
        }

        public void PostFeed(string message, Texture2D img)
        {
        }

        #region Kongregate services

        public void ShowShoutBox(string text)
        {
            if (_isLoggedIn)
            {
                // text is spliced raw into the JavaScript, so it must already be a valid script
                // expression, such as a quoted string literal. The page script also skips guests.
                Application.ExternalCall("if(!kongregate.services.isGuest()){kongregate.services.showShoutBox(" + text + ");}");
            }
            else
            {
                Debug.LogWarning("You are attempting to submit a statistic without being connected to Kongregate's API. Connect first, then submit.");
            }
        }

        public void ShowFeedBox(string content, string imageUri, params object[] args)
        {
            if (_isLoggedIn)
            {
                Application.ExternalCall("kongregate.services.showFeedPostBox", content, imageUri, args);
            }
            else
            {
                Debug.LogWarning("You are attempting to submit a statistic without being connected to Kongregate's API. Connect first, then submit.");
            }
        }

        public void DisplayChatMessage(string text)
        {
            string username = "Guest";
            // Falls back to "Guest" when no user is loaded. When not logged in, nothing is sent
            // and nothing is logged.
            if (_socialData != null && _socialData.User != null)
            {
                username = _socialData.User.Name;
            }
            if (_isLoggedIn)
            {
                Application.ExternalCall("kongregate.chat.displayMessage", text, username);
            }
        }
        #endregion

        /// <summary>
        /// Returns null for a null dictionary without changing the login flag. user_id is required
        /// and must be a whole number boxed as long, or ToInt throws. Other fields fall back to
        /// empty, zero or false when missing.
        /// </summary>
        public SocialUserData UpdateKongUserData(Dictionary<string, object> dict)
        {
            if (dict == null)
            {
                return null;
            }

            SocialUserData data = new SocialUserData();

            data.Id = ToInt(dict["user_id"]).ToString();
            Debug.Log(data.Id);
            data.Name = TryParseString(dict, "username");
            data.IsPrivate = TryParseBool(dict, "private");
            data.PageNum = TryParseInt(dict, "page_num");
            data.NumPages = TryParseInt(dict, "num_pages");
            data.IsSuccess = TryParseBool(dict, "success");

            // Entries are appended to the shared lists rather than replacing them, so each parsed
            // response adds its ids again. Friend ids go through Convert.ToString, so numbers
            // work. Muted entries are cast to string and must already be strings.
            if (dict.ContainsKey("friend_ids"))
            {
                var fid = dict["friend_ids"] as List<object>;
                if (fid != null)
                {
                    foreach (var valf in fid)
                    {
                        SocialUserData d = new SocialUserData();
                        d.Id = Convert.ToString(valf);
                        _socialData.FriendList.Add(d);
                    }
                }
            }
            if (dict.ContainsKey("muted_friends"))
            {
                var muf = dict["muted_friends"] as List<object>;
                if (muf != null)
                {
                    foreach (var vmuf in muf)
                    {
                        SocialUserData d = new SocialUserData();
                        d.Id = (string)vmuf;
                        _socialData.MutedUsersList.Add(d);
                    }
                }
            }

            if (dict.ContainsKey("user_vars"))
            {
                var uservars = dict["user_vars"] as Dictionary<string, object>;
                if (uservars != null)
                {
                    data.Level = TryParseInt(uservars, "level");
                    data.Points = TryParseInt(uservars, "points");
                    data.Photo = TryParseString(uservars, "avatar_url");
                    data.ChatAvatarUrl = TryParseString(uservars, "chat_avatar_url");
                    data.IsDeveloper = TryParseBool(uservars, "developer");
                    data.IsModerator = TryParseBool(uservars, "moderator");
                    data.IsAdmin = TryParseBool(uservars, "admin");
                    data.GameTitle = TryParseString(uservars, "game_title");
                    data.GameUrl = TryParseString(uservars, "game_url");
                }
            }

            // Reaching this point marks every adapter instance as logged in, because the flag is
            // static. It also fires the init callback once.
            _isLoggedIn = true;

            if (_onCompleteInit != null)
            {
                DebugConsole.Log("Kong parsed data successfully");
                _onCompleteInit();
                _onCompleteInit = null;
            }

            
            return data;
        }

        /// <summary>
        /// Unboxing needs the exact boxed type, so obj must be a long. For example, 42L gives 42,
        /// while a boxed int or double throws InvalidCastException. Values beyond int range wrap in
        /// an unchecked context.
        /// </summary>
        int ToInt(object obj)
        {
            return (int)(long)obj;
        }

        double ToDouble(object obj)
        {
            return (double)obj;
        }

        /// <summary>
        /// obj must be a boxed double, which is then narrowed to float.
        /// </summary>
        float ToFloat(object obj)
        {
            return (float)(double)obj;
        }

        string ToString(object obj)
        {
            return (string)obj;
        }

        /// <summary>
        /// Round-trips the string through UTF-8. The encoder is built to throw on invalid input, so
        /// an unpaired surrogate raises an exception; otherwise the same text comes back.
        /// </summary>
        string ToUtf8String(object obj)
        {
            System.Text.Encoding iso = new System.Text.UTF8Encoding(true, true);
            string data = (string)obj;
            byte[] utf8Bytes = iso.GetBytes(data);
            return iso.GetString(utf8Bytes);
        }

        bool ToBool(object obj)
        {
            return (bool)obj;
        }


        /// <summary>
        /// The TryParse helpers return empty, 0 or false only for a missing key. A key that is
        /// present with the wrong type still throws from the cast.
        /// </summary>
        string TryParseString(Dictionary<string, object> dict, string key)
        {
            string res = string.Empty;
            if (dict.ContainsKey(key))
            {
                res = ToString(dict[key]);
            }
            return res;
        }

        int TryParseInt(Dictionary<string, object> dict, string key)
        {
            int res = 0;
            if (dict.ContainsKey(key))
            {
                res = ToInt(dict[key]);
            }
            return res;
        }

        bool TryParseBool(Dictionary<string, object> dict, string key)
        {
            bool res = false;
            if (dict.ContainsKey(key))
            {
                res = ToBool(dict[key]);
            }
            return res;
        }

        float TryParseFloat(Dictionary<string, object> dict, string key)
        {
            float res = 0;
            if (dict.ContainsKey(key))
            {
                res = ToFloat(dict[key]);
            }
            return res;
        }
    }
}
