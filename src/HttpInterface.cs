using UnityEngine;
using System.Collections.Generic;

	/// <summary>
	/// Static facade that creates one hidden GameObject with an HttpSender on first use.
	/// </summary>
	public class HttpInterface
	{
		public HttpInterface(){}
		private static readonly HttpInterface instance = new HttpInterface();
		
		public static HttpInterface Instance
		{
			get
			{
				return instance;
			}
		}
		
		static GameObject _sender = null;
		static HttpSender _senderScript = null;
		
		static bool _isInit = false;
		
        public static void Init()
		{
			_sender = new GameObject("HttpReciever");
			_senderScript = _sender.AddComponent<HttpSender>();
			
			_isInit = true;
		}
		
		public static void Post(string url, Dictionary<string, string> dict, System.Action<string> callback)
		{
			// The sender is created lazily, so callers do not need to call Init first.
			if(!_isInit)
				Init ();
			if(_senderScript != null)
				_senderScript.POST(url, dict, callback);
		}
		
		public static void Get(string url, System.Action<string> callback)
		{
			if(!_isInit)
				Init ();
			if(_senderScript != null && _isInit)
				_senderScript.GET(url, callback);
		}
		
		public static void Destruct()
		{
			// After Destruct, the next Post or Get creates a new sender object.
			_isInit = false;
            Object.Destroy(_sender);
			_senderScript = null;
		}
	}
	
	/// <summary>
	/// Only the last started request is kept for retries. A new GET or POST replaces it and resets
	/// the try count; a failure of an older request is dropped without retry, callback or error.
	/// </summary>
	class HttpSender : MonoBehaviour
	{
		System.Action<string> _callbackTmp = null;
        UnityEngine.WWW _wwwTmp = null;
        UnityEngine.WWWForm _formTmp = null;
        int _tryCount = 0;
		
		internal UnityEngine.WWW GET(string url, System.Action<string> callback) 
		{
            _tryCount = 0;
			DevTools.DebugConsole.DebugConsole.Log(url);
			UnityEngine.WWW www = new UnityEngine.WWW(url);
			_formTmp = null;
			_callbackTmp = callback;
            _wwwTmp = www;
			StartCoroutine(WaitForRequest(www, callback));
			return www; 
		}
		
		internal UnityEngine.WWW POST(string url, Dictionary<string, string> dict, System.Action<string> callback) 
		{
            _tryCount = 0;
			DevTools.DebugConsole.DebugConsole.Log(url);
			UnityEngine.WWWForm form = new UnityEngine.WWWForm();
	        foreach(KeyValuePair<string, string> post_arg in dict)
	        {
	            form.AddField(post_arg.Key, post_arg.Value);
	        }
	        
	        UnityEngine.WWW www = new UnityEngine.WWW(url, form);
			_formTmp = form;
			_callbackTmp = callback;
            _wwwTmp = www;
			StartCoroutine(WaitForRequest(www, callback));
			return www; 
		}
	
		internal System.Collections.IEnumerator WaitForRequest(UnityEngine.WWW www, System.Action<string> action)
		{
			yield return www;
			if(www.error == null)
			{
				UnityEngine.Debug.Log("WWW: "+www.text);
				if(action!=null)
				{
					action(www.text);
				}
			}
			else
			{
				UnityEngine.Debug.Log("WWW Error: "+ www.error);
				if (www != _wwwTmp) yield break;
				_tryCount++;
                // There are at most 10 tries in total, then connection error 109 is raised.
                // Only the most recent request is retried: it is sent again with the same url and
                // form, and its result goes to _callbackTmp.
                if (_tryCount < 10)
                {
                    // If failed, try again
                    _wwwTmp = _formTmp != null ? new UnityEngine.WWW(_wwwTmp.url, _formTmp) : new UnityEngine.WWW(_wwwTmp.url);
                    StartCoroutine(WaitForRequest(_wwwTmp, _callbackTmp));
                }
                else
                {
                    // Error: No connection
                    App.Errors.Error.ConnectionError(App.Localization.Lang.Transl("Connection error"), App.Errors.ErrorCode.KONG_CONNECTION);
                }
                
			}
		}
		
	}
