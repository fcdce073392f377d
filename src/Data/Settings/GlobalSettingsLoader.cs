using System.Xml;
using UnityEngine;
using App.Core.GameObjectManager;

namespace App.Data.Settings
{
    /// <summary>
    /// Loads the global settings XML that SettingsXmlSelector chose (Config.SettingsPath), e.g.
    /// &lt;settings&gt;&lt;min_assembly_version&gt;1.0.0&lt;/min_assembly_version&gt;&lt;/settings&gt;.
    /// A failed download is tried again.
    /// </summary>
    public static class GlobalSettingsLoader
    {
        /// <summary>
        /// The oldest app version the server still serves; empty when the file names none.
        /// </summary>
        public static string MinAssemblyVersion = string.Empty;

        static GameObject _createGameObject = null;
        static XmlLoaderRequest _xmlLoaderRequest = null;
        static bool _isLoad = false;

        public static void Init()
        {
            _isLoad = false;

            _createGameObject = new GameObject("GlobalSettingsReader");
            GOManager.SetParent(GameObject.Find("EnterPoint"), _createGameObject);
            _xmlLoaderRequest = _createGameObject.AddComponent<XmlLoaderRequest>();

            Load();
        }

        static void Load()
        {
            _xmlLoaderRequest.Load(Config.SettingsPath + "?q=" + Random.value, OnLoad, Load);
        }

        static void OnLoad(string text)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);
            XmlNode node = doc.DocumentElement.SelectSingleNode("min_assembly_version");
            MinAssemblyVersion = node == null ? string.Empty : node.InnerText;
            _isLoad = true;
        }

        public static bool IsLoad()
        {
            return _isLoad;
        }

        public static void Destruct()
        {
            GOManager.Destroy(_createGameObject);
            _createGameObject = null;
            _xmlLoaderRequest = null;
        }
    }
}
