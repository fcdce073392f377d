/*
 * Links this object to the hosting web page by running JavaScript that later calls this object's
 * methods by GameObject name, and passes each result to a callback that is used once.
 */
using UnityEngine;

public class KongReciever : MonoBehaviour {

	System.Action<string> _onRecieve;
	System.Action _onLogin;
	public static KongReciever instance;
	
	public void GetUserInfo(System.Action<string> onRecieve) 
	{ 
		_onRecieve = onRecieve;
		instance = this;
		// The page is asked to call OnKongregateAPILoaded on this GameObject; if
		// kongregateUnitySupport is undefined, nothing comes back and _onRecieve stays set.
		Application.ExternalEval(  
		    "if(typeof(kongregateUnitySupport) != 'undefined'){" +  
		    "kongregateUnitySupport.initAPI('" + gameObject.name + "', 'OnKongregateAPILoaded');" +  
		    "}"  
		); 
	}
	
	public void OnKongregateAPILoaded(string userInfoString)
	{
		DevTools.DebugConsole.DebugConsole.Log("Recieved:" + userInfoString);
		if(_onRecieve!=null)
		{
			_onRecieve(userInfoString);
			_onRecieve = null;
		}
		else
		{
			DevTools.DebugConsole.DebugConsole.Log("On Recieve is null");
		}
	}
	
	public void LoginAttempt(System.Action onLogin)
	{
		DevTools.DebugConsole.DebugConsole.Log("Loggin attempt");
		_onLogin = onLogin;
		Application.ExternalCall("kongregate.services.showRegistrationBox");
		// Each call adds another 'login' listener, which sends 'userId|username|token' to
		// OnKongregateUserSignedIn; that method does not read the string.
		Application.ExternalEval("kongregate.services.addEventListener('login', function(){"+"\tvar services = kongregate.services;"+"\tvar params=[services.getUserId(), services.getUsername(), services.getGameAuthToken()].join('|');"+"\tkongregateUnitySupport.getUnityObject().SendMessage('" + gameObject.name + "', 'OnKongregateUserSignedIn', params);});");
	}
	
	public void OnKongregateUserSignedIn( string userInfoString )
	{
		DevTools.DebugConsole.DebugConsole.Log("Succsefuly Logged:");
		if(_onLogin!=null)
		{
			_onLogin();
			_onLogin = null;
		}
	}
}
