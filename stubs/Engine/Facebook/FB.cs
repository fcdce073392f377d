// Stands in for the Facebook SDK for Unity (5.x/6.x API): FB, FBResult and the Facebook namespace's
// delegates and enums. Nothing leaves the process: a small in-memory graph of its own holds the one
// account that Login signs in, its friends and two app requests sent to it (one friend sends energy, the
// other asks for it). Init and Login complete at once; API answers "me", friends and apprequests from the
// graph, DELETE removes a request; AppRequest, Feed and photo posts print what was sent and answer at once.
using System;
using System.Collections.Generic;
using System.Text.Json;
using Facebook;
using UnityEngine;

namespace Facebook
{
    public delegate void FacebookDelegate(FBResult result);

    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public enum OGActionType
    {
        Send,
        AskFor,
        Turn
    }
}

public class FBResult
{
    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }
    public string Error { get; private set; }
}

public static class FB
{
    private const string MeId = "100001";
    private static readonly Dictionary<string, object> Me = User(MeId, "Sam", "Pilot", true);
    private static readonly List<object> Friends = new List<object> { User("100002", "Alex", "Rivers", true), User("100003", "Kim", "Stone", false) };
    private static readonly List<object> Requests = new List<object>
    {
        Request("500001", "100002", "Alex Rivers", "send", "Give my energy!", "2014-05-01T10:00:00+0000"),
        Request("500002", "100003", "Kim Stone", "ask", "Give me energy!", "2014-05-02T10:00:00+0000")
    };
    private static bool _isLoggedIn;
    private static int _posts;

    public static bool IsLoggedIn
    {
        get { return _isLoggedIn; }
    }

    public static string UserId
    {
        get { return _isLoggedIn ? MeId : string.Empty; }
    }

    public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        onInitComplete();
    }

    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        _isLoggedIn = true;
        Console.WriteLine("[Facebook] signed in as " + Me["name"]);
        Answer(callback, new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", MeId }, { "access_token", "stand-in" } });
    }

    public static void Logout()
    {
        _isLoggedIn = false;
        Console.WriteLine("[Facebook] signed out");
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback)
    {
        string path = query.TrimStart('/');
        // Query parameters such as fields or limit are cut off here and take no part in the
        // answer, so each answer carries every field and the whole list, whereas the Graph API
        // honours them.
        int q = path.IndexOf('?');
        if (q >= 0)
        {
            path = path.Substring(0, q);
        }
        if (!_isLoggedIn)
        {
            callback(new FBResult(string.Empty, "An active access token must be used to query information about the current user."));
        }
        else if (method == HttpMethod.GET && path == "me")
        {
            Answer(callback, Me);
        }
        else if (method == HttpMethod.GET && (path == "me/friends" || path == MeId + "/friends"))
        {
            Answer(callback, new Dictionary<string, object> { { "data", Friends } });
        }
        else if (method == HttpMethod.GET && path == "me/apprequests")
        {
            Answer(callback, new Dictionary<string, object> { { "data", Requests } });
        }
        else if (method == HttpMethod.DELETE && Requests.RemoveAll(r => (string)((Dictionary<string, object>)r)["id"] == path) > 0)
        {
            Console.WriteLine("[Facebook] request " + path + " deleted");
            Answer(callback, true);
        }
        else
        {
            callback(new FBResult(string.Empty, "Unsupported " + method + " request: " + path));
        }
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
    {
        // The form data and the method are ignored, and every call succeeds with a new post id;
        // the Graph API receives the form, such as an uploaded photo.
        Console.WriteLine("[Facebook] posted to " + query);
        Answer(callback, new Dictionary<string, object> { { "id", "post" + ++_posts } });
    }

    public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to, string data = "", string title = "", FacebookDelegate callback = null)
    {
        Console.WriteLine("[Facebook] app request " + actionType + " " + objectId + " to " + (to == null ? "(chosen)" : string.Join(",", to)) + ": " + title + ": " + message + " " + data);
        // When to is null, the real SDK lets the player choose recipients and lists them under to
        // in its answer; here to comes back as an empty array.
        Answer(callback, new Dictionary<string, object> { { "request", "request" + ++_posts }, { "to", to ?? new string[0] } });
    }

    public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
    {
        Console.WriteLine("[Facebook] feed to " + (toId == string.Empty ? "own wall" : toId) + ": " + linkName + " " + link + " " + linkCaption + " " + linkDescription + " " + picture);
        Answer(callback, new Dictionary<string, object> { { "id", MeId + "_" + ++_posts } });
    }

    private static void Answer(FacebookDelegate callback, object json)
    {
        if (callback != null)
        {
            callback(new FBResult(JsonSerializer.Serialize(json)));
        }
    }

    private static Dictionary<string, object> Request(string id, string fromId, string fromName, string type, string message, string time)
    {
        return new Dictionary<string, object>
        {
            { "id", id + "_" + MeId },
            { "application", new Dictionary<string, object> { { "id", "700001" }, { "name", "Game" }, { "namespace", "game" } } },
            { "to", new Dictionary<string, object> { { "id", MeId }, { "name", Me["name"] } } },
            { "from", new Dictionary<string, object> { { "id", fromId }, { "name", fromName } } },
            { "data", "{\"type\":\"" + type + "\",\"item\":\"10007\"}" },
            { "message", message },
            { "created_time", time }
        };
    }

    private static Dictionary<string, object> User(string id, string firstName, string lastName, bool installed)
    {
        return new Dictionary<string, object>
        {
            { "id", id }, { "name", firstName + " " + lastName }, { "first_name", firstName }, { "last_name", lastName },
            { "link", "https://www.facebook.com/" + id }, { "installed", installed }
        };
    }
}
