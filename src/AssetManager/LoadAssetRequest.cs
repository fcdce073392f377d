using System;
using UnityEngine;
using System.Collections;

namespace AssetManager {
    public class LoadAssetRequest : MonoBehaviour {
        private Action<AssetBundle> _onComplete;
        private Action<string> _onError;
        private Action<float> _loadProgress;
        private WWW _httpResponse;
        private bool _processLoad = false;

        private int _counter = 0;

        public LoadAssetRequest() {}

        public void Load(string path, int version, Action<AssetBundle> onComplete, Action<string> onError) {
            _onComplete = onComplete;
            _onError = onError;

            // A cached copy is used only if it was stored with this same version; otherwise the
            // file is downloaded.
            _httpResponse = WWW.LoadFromCacheOrDownload(path, version);
            StartCoroutine(WaitForRequest(_httpResponse));
            _processLoad = true;
        }

        void Update() {
            if (!_processLoad) {
                return;
            }
            _counter++;
            // With the reset at 10, progress is reported every tenth frame, e.g. frames 10, 20,
            // 30.
            if (_counter < 10) { return; }
            _counter = 0;

            if (_loadProgress != null) {
                _loadProgress(_httpResponse.progress);
            }
        }

        public void SetLoadProgress(Action<float> loadProgress) {
            _loadProgress = loadProgress;
        }

        private IEnumerator WaitForRequest(WWW www) {
            yield return www;

            Complete(www);
        }

        private void Complete(WWW www) {
            _processLoad = false;
            if (www.error == null) {
                if (_onComplete != null) {
                    _onComplete(www.assetBundle);
                }
            } else {
                _onError(www.error);
            }
        }

        public void OnDestroy() {
            _processLoad = false;
            _onComplete = null;
            _onError = null;
            _loadProgress = null;
            _httpResponse = null;
        }
    }
}
