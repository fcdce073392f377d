/*
 * Loads a sprite collection and an XML asset from Resources and builds one root Symbol2D from
 * them. The XML holds JSON inside its animation element. IsInit is true only when that symbol was
 * built.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

using App.Core.GameObjectManager;

namespace App.View.Animation
{
    public class Assembly2D
    {
        private bool _isInit = false;

        private tk2dSpriteCollectionData _collection;

        private TextAsset _xml;

        private Symbol2D _mainSymbol;

        private string _pathXml = string.Empty;
        private string _pathCollection = string.Empty;

        public Assembly2D(string pathXml, string pathCollection)
        {
            _isInit = false;

            _pathXml = pathXml;
            _pathCollection = pathCollection;

            // If Animation2D is not initialized, nothing loads and IsInit stays false.
            if (!Animation2D.Instance.IsInit())
            {
                return;
            }

            _collection = Resources.Load(_pathCollection, typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
            _xml = Resources.Load(_pathXml, typeof(TextAsset)) as TextAsset;

            if (_collection != null && _xml != null)
            {
                InitMainSymbol();
            }

            if (_mainSymbol != null)
            {
                _isInit = true;
            }
        }

        private void InitMainSymbol()
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, no external DTD or entity is fetched while parsing.
            doc.XmlResolver = null;
		    doc.LoadXml(_xml.text);
		    XmlNode body = doc.DocumentElement;
		    if (body != null)
		    {
				// Takes the first animation element found at any depth under the root. If there is
				// none, the InnerXml access below throws NullReferenceException.
				XmlNode animationData = body.SelectSingleNode(".//animation");
				Dictionary<string, object> animation0 = MiniJSON.Json.Deserialize(animationData.InnerXml) as Dictionary<string, object>;

                // The entry keyed "0" describes the main symbol. If that key is missing, the
                // indexer throws KeyNotFoundException.
                Dictionary<string, object> symbol0 = animation0["0"] as Dictionary<string, object>;

                _mainSymbol = new Symbol2D(this, symbol0, false, 1d);
		    }
        }

        public bool IsInit()
        {
            return _isInit;
        }

        public tk2dSpriteCollectionData GetCollection()
        {
            return _collection;
        }

        public Symbol2D GetMainSymbol()
        {
            return _mainSymbol;
        }

        public Symbol2D CreateByClassName(string name)
        {
            return null;
        }

        public void Destruct()
        {
            _collection = null;
            _xml = null;

            // Destroys the symbol's GameObject before calling Destruct on the symbol. The null
            // check means a second call only clears the fields.
            if (_mainSymbol != null)
            {
                GOManager.Destroy(_mainSymbol.GetSymbol());
                _mainSymbol.Destruct();
                _mainSymbol = null;
            }
        }
    }
}
