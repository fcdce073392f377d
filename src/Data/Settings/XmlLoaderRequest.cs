using System;
using System.Collections;
using UnityEngine;

namespace App.Data.Settings
{
    /// <summary>
    /// Downloads a text file with WWW and hands its text to onComplete, or calls onError (which
    /// may be null) when the download fails. One request may be reused for the next file.
    /// </summary>
    public class XmlLoaderRequest : MonoBehaviour
    {
        private Action<string> _onComplete;
        private Action _onError;

        public void Load(string url, Action<string> onComplete, Action onError)
        {
            _onComplete = onComplete;
            _onError = onError;

            StartCoroutine(WaitForRequest(url));
        }

        private IEnumerator WaitForRequest(string url)
        {
            WWW www = new WWW(url);
            yield return www;

            if (www.error == null)
            {
                if (_onComplete != null)
                {
                    _onComplete(www.text);
                }
            }
            else
            {
                Debug.Log("XmlLoaderRequest error " + url + " | " + www.error);
                if (_onError != null)
                {
                    _onError();
                }
            }
        }

        public void OnDestroy()
        {
            _onComplete = null;
            _onError = null;
        }
    }
}
