// Stands in for Unity 4's WWW: a real HTTP GET, or POST of a WWWForm, run on a background task. Yielding it
// in a coroutine waits until it is done without blocking the frame loop (IWaitable). error is set on a
// network failure or an HTTP status of 400 and up.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IWaitable
    {
        private static readonly HttpClient Client = new HttpClient();

        private readonly string _url;
        private readonly int _version = -1;
        private volatile bool _isDone;
        private volatile float _progress;
        private byte[] _bytes = new byte[0];
        private string _error;
        private AssetBundle _assetBundle;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            _url = url;
            Start(form);
        }

        private WWW(string url, int version)
        {
            _url = url;
            _version = version;
        }

        /// <summary>
        /// The bundle at url from the cache when that version is there, else downloaded and then cached.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            WWW www = new WWW(url, version);
            byte[] bytes = Caching.Get(url, version);
            if (bytes == null)
            {
                www.Start(null);
            }
            else
            {
                www._bytes = bytes;
                www._progress = 1f;
                www._isDone = true;
            }
            return www;
        }

        public string url
        {
            get { return _url; }
        }

        public bool isDone
        {
            get { return _isDone; }
        }

        public float progress
        {
            get { return _progress; }
        }

        public string error
        {
            get { return _isDone ? _error : null; }
        }

        public byte[] bytes
        {
            get { return _isDone ? _bytes : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (_assetBundle == null && _isDone && _error == null)
                {
                    _assetBundle = AssetBundle.Read(_bytes);
                }
                return _assetBundle;
            }
        }

        bool IWaitable.KeepWaiting
        {
            get { return !_isDone; }
        }

        private void Start(WWWForm form)
        {
            // Nothing leaves the machine: an address off the loopback (an avatar on a social network's
            // host, say) fails as an unreachable host does.
            Uri uri;
            if (!Uri.TryCreate(_url, UriKind.Absolute, out uri) || !uri.IsLoopback)
            {
                _error = "Cannot resolve destination host";
                _progress = 1f;
                _isDone = true;
                return;
            }
            HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, _url);
            if (form != null)
            {
                request.Content = form.ToContent();
            }
            Task.Run(() => Send(request));
        }

        private async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                {
                    long length = response.Content.Headers.ContentLength ?? 0;
                    MemoryStream data = new MemoryStream();
                    Stream stream = await response.Content.ReadAsStreamAsync();
                    byte[] buffer = new byte[81920];
                    int read;
                    while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        data.Write(buffer, 0, read);
                        if (length > 0)
                        {
                            _progress = (float)data.Length / length;
                        }
                    }
                    _bytes = data.ToArray();
                    if ((int)response.StatusCode >= 400)
                    {
                        _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                    else if (_version >= 0)
                    {
                        Caching.Put(_url, _version, _bytes);
                    }
                }
            }
            catch (Exception e)
            {
                // A refused connection, a timeout or a broken transfer.
                _error = e.Message;
            }
            _progress = 1f;
            _isDone = true;
        }
    }
}
