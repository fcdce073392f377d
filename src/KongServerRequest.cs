/*
 * Sends game-server requests through one shared TurnRequest queue. Init must run first: it builds
 * the queue on the configured API path and installs the error handler. Until then, SendRequest
 * drops requests. GetUserInfo's replies go through UniversalResponse to CheckData.
 */
using App.Server;
using System.Collections.Generic;
using System;

	public class KongServerRequest
	{
		public KongServerRequest()
		{
		}
		
		private static readonly KongServerRequest instance = new KongServerRequest();
		
		public static KongServerRequest Instance
		{
			get
			{
				return instance;
			}
		}
		
		#region Custom
		
		private bool _isInit = false;
		TurnRequest _turn;
		int _qid = 0;
		
		private string _uid = string.Empty; //kong userId
		public static bool CompleteLoadData = false;
		public static bool CompleteLogin = false;
		public static bool CompleteLoadTemplates = false;
		public static bool CompleteFirstRequest = false;
		private string _udid = string.Empty; //device id
		private string _sid = "session_id"; //session_id
		
		/// <summary>
		/// Read once when the type is initialized, so a later change to App.Config.KongApiPath
		/// affects nothing here.
		/// </summary>
		private static string _apiPath = App.Config.KongApiPath;
		
		/// <summary>
		/// Inits the SeverRequester
		/// </summary>
		public static void Init(string udid)
		{
			// A repeated Init replaces the queue and resets CompleteLoadData.
			Instance._turn = new TurnRequest(_apiPath);
			Instance._isInit = true;
			
			Instance._turn.SetErrorResponse(ErrorResponse);
			Instance._udid = udid;
			
			CompleteLoadData = false;
		}
		
		public static void GetUserInfo(string userName, bool getFriends)
		{
			// A bool formats as True or False, e.g. user_info.json?username=abc&friends=True.
			Request req = new Request("user_info.json?username="+userName+"&friends="+getFriends, UniversalResponse);
			DevTools.DebugConsole.DebugConsole.Log("user_info.json?username=userName&friends="+getFriends);
			UnityEngine.Debug.Log("user_info.json?username=userName&friends="+getFriends);
			Instance.SendRequest(req);
		}
		
		static void UniversalResponse(object obj)
		{
			// A reply that is not a string throws InvalidCastException here.
			CheckData((string)obj);
		}
		
		static bool CheckData(string serverData, bool isXml = false)
		{
			bool success = true;
			bool error = false;
			UnityEngine.Debug.Log(serverData);

			Dictionary<string, object> dict = null;
			
			dict = ANMiniJSON.Json.Deserialize(serverData) as Dictionary<string, object>;

			UnityEngine.Debug.Log(serverData);
			
			return true;
		}
		
		//Send request to server
		void SendRequest(Request request)
		{
			DevTools.DebugConsole.DebugConsole.Log("ServerRequseter is init: "+_isInit);
			if(!_isInit)
				return;
			DevTools.DebugConsole.DebugConsole.Log("Sending request"+request.Data);
			// _qid grows only for requests that pass the init check.
			_qid++;
			_turn.Add(request);
		}

		
		/// <summary>
		/// Errors Response.
		/// </summary>
		/// <param name="obj">Object.</param>
		static void ErrorResponse ( object obj )
		{
			// Every queue failure raises code 110, whatever obj holds.
			App.Errors.Error.ConnectionError(App.Localization.Lang.Transl("Connection error"), 110);
		}
		#endregion
	}
