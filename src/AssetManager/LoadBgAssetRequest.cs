/*
 * Turns a background bundle record into a tk2d sprite under its own GameObject and reports the
 * sprite, or null on failure, through one callback. An already-open bundle is reused. Otherwise it
 * is downloaded by path and version and stored on the shared record, so later requests skip the
 * download. SetSize must come before Load, because the image can be built synchronously inside
 * Load.
 */
using System;
using App.Core.DisplayManager;
using App.Core.GameObjectManager;
using UnityEngine;
using System.Collections;

namespace AssetManager {
    public class LoadBgAssetRequest : MonoBehaviour {
        private BgBundlData _bundl;
        private Action<GameObject> _onComplete;
        private bool _isStartLoad;

        private GameObject _object;
        
        private tk2dSprite _tkSprite;

        private int _height;
        private int _width;

        /// <summary>
        /// When true, CreateImage switches the sprite material to the tk2d/SolidVertexColor shader.
        /// </summary>
        public bool SetSolid = true;

        public LoadBgAssetRequest() {}

        public void Load(BgBundlData bundl, Action<GameObject> onComplete) {
            _bundl = bundl;
            _onComplete = onComplete;
            if (_bundl == null) {
                Error();
                return;
            }
            StartLoad();
        }

        private void StartLoad() {
            if (_bundl == null) {
                return;
            }

            if (_bundl.Bundl != null) {
                CreateImage();
                return;
            }
            
            // StartCoroutine needs an active object, so an inactive one starts nothing and no
            // callback runs.
            if (_isStartLoad || !gameObject.activeInHierarchy) {
                return;
            }
            
            _isStartLoad = true;
            WWW www = WWW.LoadFromCacheOrDownload(_bundl.Path, _bundl.Version);
            StartCoroutine(WaitForRequest(www));
        }

        public void SetSize(int width, int height) {
            _width = width;
            _height = height;
        }

        private IEnumerator WaitForRequest(WWW www) {
            yield return www;

            Complete(www);
        }

        private void Complete(WWW www) {
            if (_bundl.Bundl != null) {
                // Another request for the same record has already loaded the bundle.
                CreateImage();
            } else if (www.error == null) {
                _bundl.Bundl = www.assetBundle;
                CreateImage();
            } else {
                Error();
            }
        }

        /// <summary>
        /// Destroys the sprite and the collection object CreateFromTexture made, and drops the
        /// record and callback.
        /// </summary>
        public void OnDestroy() {
            GOManager.Destroy(_object);
            if (_tkSprite != null && _tkSprite.Collection != null) {
                GOManager.Destroy(_tkSprite.Collection.gameObject);
            }
            _object = null;
            _tkSprite = null;

            _bundl = null;
            _onComplete = null;
            _isStartLoad = false;
        }

        private void CreateImage() {
            if (_bundl.Bundl == null) {
                return;
            }

            // The image is a base64 text asset named bg_text_asset; a bundle without it reports
            // null.
            TextAsset textAsset = _bundl.Bundl.Load("bg_text_asset", typeof(TextAsset)) as TextAsset;
            if (textAsset == null) {
                Error();
                return;
            }

            int width = _width;
            int height = _height;

            byte[] bytes = Convert.FromBase64String(textAsset.text);
            Texture2D field = new Texture2D(width, height, TextureFormat.ARGB32, false);
            // LoadImage replaces the texture's contents and size, but the SetSize values still
            // define the sprite rectangle and pivot.
            field.LoadImage(bytes);

            Texture2D texture = field;
            // Centre pivot, floored: 700x440 gives (350, 220); a width of 701 gives 350.
            Vector2 pivotPoint = new Vector2(Mathf.Floor(width/2f), Mathf.Floor(height/2f));
          
            Rect rectangle = new Rect(0f, 0f, width, height);

            tk2dSpriteCollectionSize tkScaleFactor = tk2dSpriteCollectionSize.ForTk2dCamera();
            _object = tk2dSprite.CreateFromTexture(texture, tkScaleFactor, rectangle, pivotPoint);
            _tkSprite = _object.GetComponent<tk2dSprite>();
            _object.name = "Image";

            _object.transform.parent = gameObject.transform;
            _object.transform.localPosition = new Vector3(0, 0, 0);
            _object.transform.localScale = new Vector3(1, 1, 1);

            if (_object != null && SetSolid) {
                Shader shader = Shader.Find("tk2d/SolidVertexColor");
                _object.renderer.sharedMaterial.shader = shader;
            }

            if (_onComplete != null) {
                _onComplete(_object);
            }
        }

        private void Error() {
            if (_onComplete != null) {
                _onComplete(null);
            }
        }
    }
}
