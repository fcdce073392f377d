using System;
using System.Collections.Generic;
using App.Core.GameObjectManager;
using UnityEngine;

namespace AssetManager {
    /// <summary>
    /// Downloads a list of bundles one after another, each through its own LoadAssetRequest, and
    /// stores each bundle on its record. A bundle that fails is left unloaded and the next one
    /// goes on. Progress is the whole list's, in percent; completion comes after the last bundle,
    /// or at once for an empty list.
    /// </summary>
    public class TurnAssetLoader {
        private string _parentName = "EnterPoint";
        private string _objectName = "TurnAssetLoader";
        private GameObject _object;

        public TurnAssetLoader() {
            _object = new GameObject(_objectName);
            GOManager.SetParent(GameObject.Find(_parentName), _object, true);
        }

        public void Load(List<BundlData> list, Action onComplete, Action<float> onProgress) {
            LoadNext(list, 0, onComplete, onProgress);
        }

        private void LoadNext(List<BundlData> list, int index, Action onComplete, Action<float> onProgress) {
            if (index == list.Count) {
                if (onComplete != null) {
                    onComplete();
                }
                return;
            }

            BundlData data = list[index];
            LoadAssetRequest request = _object.AddComponent<LoadAssetRequest>();
            if (onProgress != null) {
                request.SetLoadProgress(progress => onProgress((index + progress) * 100f / list.Count));
            }
            Action next = () => {
                UnityEngine.Object.Destroy(request);
                LoadNext(list, index + 1, onComplete, onProgress);
            };
            request.Load(data.Path, data.Version, bundle => {
                data.Bundl = bundle;
                next();
            }, error => {
                Debug.Log("TurnAssetLoader error " + data.Path + " | " + error);
                next();
            });
        }
    }
}
