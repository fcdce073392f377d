using UnityEngine;
using App.Core.GameObjectManager;

namespace App.Server
{
    /// <summary>
    /// Checks that the game server answers: a GET to Config.ApplicationServer, sent again until
    /// one succeeds. HasConnect is polled by the loader's task queue.
    /// </summary>
    public static class ConnectChecker
    {
        static bool _hasConnect = false;

        static GameObject _object = null;

        static SenderRequest _sender = null;

        public static void Check()
        {
            _hasConnect = false;
            if (_object == null)
            {
                _object = new GameObject("ConnectChecker");
                GOManager.SetParent(GameObject.Find("EnterPoint"), _object, true);
                _sender = _object.AddComponent<SenderRequest>();
            }
            _sender.Send(new WWW(Config.ApplicationServer), OnComplete);
        }

        static void OnComplete(WWW www)
        {
            if (www.error != null)
            {
                Debug.Log("No connection: " + www.error);
                _sender.Send(new WWW(Config.ApplicationServer), OnComplete);
                return;
            }
            _hasConnect = true;
        }

        public static bool HasConnect()
        {
            return _hasConnect;
        }
    }
}
