/*
 * Turns a background bundle record into a tk2d sprite under its own GameObject. An already-open
 * bundle on the shared record is reused; otherwise it is downloaded once by path and version and
 * stored there. CreateImage then decodes the base64 bg_text_asset image into a texture and builds
 * a centred sprite at the SetSize dimensions. The callback gets the sprite, or null if the record
 * is missing, the download fails or the asset is absent.
 */
using System;
using App.Core.DisplayManager;
using App.Core.GameObjectManager;
using UnityEngine;
using System.Collections;

namespace AssetManager {
    public class LoadImageInBundlRequest : MonoBehaviour {
        private BgBundlData _bundl;
        private Action<GameObject> _onComplete;
        private bool _isStartLoad;

        private GameObject _object;
        
        private tk2dSprite _tkSprite;

        private int _height;
        private int _width;

        /// <summary>
        /// Selects the tk2d/SolidVertexColor shader for the created sprite.
        /// </summary>
        public bool SetSolid = true;

        public LoadImageInBundlRequest() {}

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

            // A repeated call or an inactive object starts no download, and then no callback runs.
            if (_isStartLoad || !gameObject.activeInHierarchy) {
                return;
            }

            _isStartLoad = true;
            WWW www = WWW.LoadFromCacheOrDownload(_bundl.Path, _bundl.Version);
            StartCoroutine(WaitForRequest(www));
        }

        /// <summary>
        /// Call before Load: when the bundle is already open, Load builds the image at once with
        /// these values.
        /// </summary>
        public void SetSize(int width, int height) {
            _width = width;
            _height = height;
        }

        private IEnumerator WaitForRequest(WWW www) {
            yield return www;

            Complete(www);
        }

        private void Complete(WWW www) {
            // Another request may have opened the same record's bundle while this one waited; that
            // bundle is reused.
            if (_bundl.Bundl != null) {
                CreateImage();
                return;
            }
            if (www.error == null) {
                _bundl.Bundl = www.assetBundle;
                CreateImage();
            } else {
                Error();
            }
        }

        /// <summary>
        /// Destroys the created sprite and its generated collection object.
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

            TextAsset textAsset = _bundl.Bundl.Load("bg_text_asset", typeof(TextAsset)) as TextAsset;
            if (textAsset == null) {
                Error();
                return;
            }

            int width = _width;
            int height = _height;

            byte[] bytes = Convert.FromBase64String(textAsset.text);
            Texture2D field = new Texture2D(width, height, TextureFormat.ARGB32, false);
            field.LoadImage(bytes);

            Texture2D texture = field;
            // Pivot example: 512x256 gives (256, 128); odd sizes floor, so 513 gives 256.
            Vector2 pivotPoint = new Vector2(Mathf.Floor(width/2f), Mathf.Floor(height/2f));
          
            Rect rectangle = new Rect(0f, 0f, width, height);

            tk2dSpriteCollectionSize tkScaleFactor = tk2dSpriteCollectionSize.ForTk2dCamera();
            _object = tk2dSprite.CreateFromTexture(texture, tkScaleFactor, rectangle, pivotPoint);
            _tkSprite = _object.GetComponent<tk2dSprite>();
            _object.name = "Image";

            // Local origin and unit scale place the sprite exactly on this object.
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
