using UnityEngine;
using App.Core.GameObjectManager;

namespace App.Server
{
    /// <summary>
    /// Reports the errors the client shows to the game server ("clientError" with the device and
    /// user ids), once, without retries: a report must not raise errors of its own.
    /// </summary>
    public static class ErrorServerRequest
    {
        static string _udid = string.Empty;

        static string _uid = string.Empty;

        static SenderRequest _sender = null;

        public static void Init(string udid)
        {
            _udid = udid;
            if (_sender == null)
            {
                GameObject sender = new GameObject("ErrorServerRequest");
                GOManager.SetParent(GameObject.Find("EnterPoint"), sender, true);
                _sender = sender.AddComponent<SenderRequest>();
            }
        }

        public static void InitUser(string uid)
        {
            _uid = uid;
        }

        /// <summary>
        /// Errors raised before Init are only logged.
        /// </summary>
        public static void Send(int code, string message)
        {
            if (_sender == null)
            {
                return;
            }
            WWWForm form = new WWWForm();
            form.AddField("method", "clientError");
            form.AddField("udid", _udid);
            form.AddField("uid", _uid);
            form.AddField("code", code.ToString());
            form.AddField("message", message);
            _sender.Send(new WWW(Config.ApplicationServer, form), null);
        }
    }
}
