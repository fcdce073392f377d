/*
 * Makes sure one image bundle record has its AssetBundle opened, then calls back with the request
 * data and that record. A record that already holds a bundle completes at once. Otherwise the
 * bundle is fetched through Unity's cache by path and version and stored on the shared record. The
 * callback runs even when the download fails, with Bundl still null, and the GameObject is
 * destroyed after it.
 */
using System;
using App.Core.GameObjectManager;
using App.Core.ImageManager;
using UnityEngine;
using System.Collections;

namespace AssetManager {
    public class LoadBundlRequest : MonoBehaviour {
        private ImageBundlLoadData _data;
        private BgBundlData _bundl;
        private Action<ImageBundlLoadData, BundlData> _onComplete;
        private bool _isStartLoad;

        public LoadBundlRequest() {}

        public void Load(ImageBundlLoadData data, BgBundlData bundl, Action<ImageBundlLoadData, BundlData> onComplete) {
            _bundl = bundl;
            _onComplete = onComplete;
            _data = data;
            // A null record ends here: no callback runs and the object stays.
            if (_bundl == null) {
                return;
            }
            StartLoad();
        }

        private void StartLoad() {
            if (_bundl == null) {
                return;
            }

            if (_bundl.Bundl != null) {
                CompleteLoad();
                return;
            }
            
            if (_isStartLoad || !gameObject.activeInHierarchy) {
                return;
            }

            _isStartLoad = true;
            WWW www = WWW.LoadFromCacheOrDownload(_bundl.Path, _bundl.Version);
            StartCoroutine(WaitForRequest(www));
        }

        private IEnumerator WaitForRequest(WWW www) {
            yield return www;

            Complete(www);
        }

        private void Complete(WWW www) {
            if (_bundl.Bundl == null) {
                if (www.error == null) {
                    _bundl.Bundl = www.assetBundle;
                } else {
                    Debug.Log("StartLoad------error " + _bundl.Path + " | " + _bundl.Name);
                    Debug.Log("StartLoad------5:: " + www.error);
                }
            }

            CompleteLoad();
        }

        public void OnDestroy() {
            _data = null;
            _bundl = null;
            _onComplete = null;
            _isStartLoad = false;
        }

        private void CompleteLoad() {
            if (_onComplete != null) {
                _onComplete(_data, _bundl);
            }
            // Destroying the host object also runs OnDestroy, which clears the references.
            Destroy(gameObject);
        }
    }
}
