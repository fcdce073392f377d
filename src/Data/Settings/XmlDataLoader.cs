/*
 * Loads the templates file from Config.TemplatesPath and hands the root element's text to a
 * callback. The constructor creates a host GameObject under "EnterPoint", attaches an
 * XmlLoaderRequest component and starts the load. OnLoadComplete parses the returned text and
 * invokes the callback. Destruct destroys the host object and drops the references.
 */
using UnityEngine;
using App.Errors;
using System;
using System.Xml;
using App.Core.GameObjectManager;

namespace App.Data.Settings
{   
    public class XmlDataLoader
    {

        GameObject _createGameObject;

        XmlLoaderRequest _xmlLoaderRequest;

        Action<string> _onCompleteLoad;

        public XmlDataLoader(Action<string> onCompleteLoad)
        {
            _onCompleteLoad = onCompleteLoad;

            // A random value goes into the query string so each load asks for a different URL.
            string url = Config.TemplatesPath + "?cashe=" + UnityEngine.Random.value;

            _createGameObject = new GameObject("XmlTmplReader");
            GOManager.SetParent(GameObject.Find("EnterPoint"), _createGameObject, true);
            _xmlLoaderRequest = _createGameObject.AddComponent<XmlLoaderRequest>();
            _xmlLoaderRequest.Load(url, OnLoadComplete, null);
        }

        void OnLoadComplete(string text)
        {
            XmlElement root = null;

            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities that the
                // document refers to.
                doc.XmlResolver = null;

                doc.LoadXml(text);
                root = doc.DocumentElement;


            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            // Malformed XML is logged above and the callback receives null in that case.
            if (root == null)
            {
                if (_onCompleteLoad != null)
                {
                    _onCompleteLoad(null);
                }
                return;
            }

            if(_onCompleteLoad != null)
            {
                // InnerText joins every text node under the root, so the callback gets the text
                // with all markup removed.
                _onCompleteLoad(root.InnerText);
            }
        }

        /// <summary>
        /// Once the callback is cleared, any later OnLoadComplete call parses the text but invokes
        /// nothing.
        /// </summary>
        public void Destruct()
        {
            GOManager.Destroy(_createGameObject);
            _createGameObject = null;
            
            _xmlLoaderRequest = null;

 
            _onCompleteLoad = null;
        }
    }
}
